/*
 * Holds one background image decoded from a "data:;base64," string, along with a draw style, and
 * paints that image onto an Android canvas. The constructor sets the style before decoding the
 * image. PaintSelf and ToString both do nothing when the bitmap is missing or recycled. ToString
 * writes the image and style back out in the same string forms the constructor reads.
 */
using System;
using System.Drawing;
using Android.Graphics;
using IO = System.IO;

namespace SvgLib.Framework
{
    public class BKHolder
    {
        public Bitmap imgElement;

        public DrawStyle DrawStyle { get; set; }

        public bool IsEmpty
        {
            get { return imgElement == null || imgElement.IsRecycled; }
        }

        public BKHolder(string imgBase64, string type)
            : this()
        {
            // An empty input leaves the default Stretch style and no bitmap, so IsEmpty stays
            // true.
            if (string.IsNullOrEmpty(imgBase64))
                return;

            this.SetDrawType(type);
            this.ParseImg(imgBase64);
        }

        public void SetDrawType(string type)
        {
            // Any code other than "0", "1" or "2" leaves the current style unchanged.
            if (type.Equals("0")) // 拉伸
            {
                this.DrawStyle = DrawStyle.Stretch;
            }
            else if (type.Equals("1")) // 平铺
            {
                this.DrawStyle = DrawStyle.Tile;
            }
            else if (type.Equals("2"))  // 居中
            {
                this.DrawStyle = DrawStyle.Center;
            }
        }
        public BKHolder()
        {
            this.DrawStyle = DrawStyle.Stretch;
        }

        public void ParseImg(string content)
        {
            // Strings without this exact prefix are ignored and the existing bitmap is kept;
            // Substring(13) skips the 13-character prefix.
            if (!content.StartsWith("data:;base64,"))
                return;
            //data:;base64,
            IO.MemoryStream input = new IO.MemoryStream(Convert.FromBase64String(content.Substring(13)));
            // The previous bitmap is recycled before it is replaced.
            if (imgElement != null && !imgElement.IsRecycled)
                imgElement.Recycle();

            imgElement = BitmapFactory.DecodeStream(input);
        }

        public void PaintSelf(Canvas g, Paint painter, Rectangle bounds)
        {
            if (this.IsEmpty)
                return;

            var g1 = new Rect(0, 0, imgElement.Width, imgElement.Height);
            // The destination is anchored at 0,0, so bounds.X and bounds.Y are not used.
            var g2 = new Rect(0, 0, bounds.Width, bounds.Height);

            switch (DrawStyle)
            {
                case DrawStyle.Stretch:
                    g.DrawBitmap(imgElement, g1, g2, painter);
                    break;
                case DrawStyle.Tile:

                    int itemW = imgElement.Width;
                    int itemH = imgElement.Height;
                    int roundx = 0;
                    int roundy = 0;
                    for (; roundx < bounds.Width; roundx += itemW)
                    {
                        // roundy is declared outside this loop, so it is reset after each column.
                        // For example, with bounds 100x50 and a 40x30 image, columns start at x 0,
                        // 40 and 80 and rows at y 0 and 30, giving six draws.
                        for (; roundy < bounds.Height; roundy += itemH)
                        {
                            g.DrawBitmap(imgElement, roundx, roundy, painter);
                        }
                        roundy = 0;
                    }

                    break;

                case DrawStyle.Center:

                    int imgW = imgElement.Width;
                    int imgH = imgElement.Height;
                    // With a width of 100 and an image 40 wide, the image is drawn at x 30; the
                    // offset goes negative when the image is larger than the bounds.
                    int roundX = (bounds.Width - imgW) / 2;
                    int roundY = (bounds.Height - imgH) / 2;
                    g.DrawBitmap(imgElement, roundX, roundY, painter);

                    break;
            }
        }

        public override string ToString()
        {
            if (this.IsEmpty)
                return String.Empty;

            // The enum ordinal (Stretch 0, Tile 1, Center 2) matches the codes SetDrawType
            // accepts.
            return string.Format("img=\"{0}\" drawstyle=\"{1}\"", this.ImageToBase64String(), ((int)DrawStyle).ToString());
        }

        private string ImageToBase64String()
        {
            var img = imgElement;
            if (img == null)
                return string.Empty;

            IO.MemoryStream output = new IO.MemoryStream();
            AndroidBitmapInfo abi = img.GetBitmapInfo();


            try
            {
                // If the format is neither of these two, nothing is compressed and the result is
                // the bare prefix.
                if (abi.Format == Android.Graphics.Format.Jpeg)
                    img.Compress(Bitmap.CompressFormat.Jpeg, 99, output);
                if (abi.Format == Android.Graphics.Format.Rgba8888)
                    img.Compress(Bitmap.CompressFormat.Png, 99, output);

                var base64 = "data:;base64," + Convert.ToBase64String(output.ToArray(), 0, (int)output.Length);

                return base64;
            }
            catch (Exception ee)
            {
                // Any failure is logged and produces an empty string.
                System.Diagnostics.Debug.WriteLine(ee.Message, ee.StackTrace);
                return string.Empty;
            }
            finally
            {
                output.Close();
                output.Dispose();
                output = null;
            }
        }


    }
}
