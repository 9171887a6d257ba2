/*
 * Holds one grid item: a click-state flag, plus either a drawable resource id or a file path or
 * URL with its decoded bitmap. A local file is decoded at once. An http URL ending in .jpg or .png
 * is downloaded on a separate thread, and the bitmap appears when that finishes. Any other URL
 * keeps only the string. Errors are swallowed and leave the bitmap null.
 */
using System;

using Android.Graphics;

namespace TelmeNix.UI.Entity
{
    public class ListViewbg : Java.Lang.Object
    {
        private int typeClick;//点击背景
        private int sourceId;//内部资源
        private string stringFile;//特征文字
        private Bitmap bitmap;

        public int getTypeClick()
        {
            return typeClick;
        }

        public void setTypeClick(int typeClick)
        {
            this.typeClick = typeClick;
        }

        public int getSourceId()
        {
            return sourceId;
        }

        public Bitmap getSourceFileNameBitmap()
        {
            return bitmap;
        }

        public string getSourceFile()
        {
            return stringFile;
        }

        public void setSourceId(int sourceId)
        {
            this.sourceId = sourceId;
        }

        /// <summary>
        /// This is a resource-backed item. A sourceId of 0 or more sends a click in KJPicView down
        /// the drawable branch.
        /// </summary>
        public ListViewbg(int typeClick, int sourceId)
        {
            this.typeClick = typeClick;
            this.sourceId = sourceId;
        }

        public ListViewbg(int typeClick, string stringFile)
        {
            this.typeClick = typeClick;
            try
            {
                this.stringFile = stringFile;
                if (System.IO.File.Exists(stringFile))
                {
                    bitmap = BitmapFactory.DecodeFile(stringFile);
                }
                else if (stringFile.StartsWith("http"))
                {
                    if (stringFile.EndsWith(".jpg") || stringFile.EndsWith(".png"))
                    {
                        // The thread writes bitmap when its download ends, so
                        // getSourceFileNameBitmap returns null until then, and for good if the
                        // download fails.
                        new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                        {
                            try
                            {
                                var conn = (Java.Net.HttpURLConnection)new Java.Net.URL(stringFile).OpenConnection();
                                // The connect timeout is in milliseconds, so this is 6 s.
                                conn.ConnectTimeout = 6000;
                                conn.DoInput = true;
                                conn.UseCaches = true;
                                using (var input = conn.InputStream)
                                    bitmap = BitmapFactory.DecodeStream(input);
                            }
                            catch (Exception e)
                            {
                            }
                        })).Start();
                    }
                }
            }
            catch (Exception e)
            {

            }
            // -1 marks the item as file- or URL-backed, so that KJPicView skips its resource
            // branch and checks the bitmap and the URL instead.
            sourceId = -1;
        }
    }
}
