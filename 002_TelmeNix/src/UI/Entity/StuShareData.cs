/*
 * Holds one shared student item: id, name, upload time, content and a thumbnail bitmap. The
 * constructor derives the thumbnail on the caller's thread. It renders given content through
 * SvgManager, or, when the content is empty, reads it or an image from the thumbnail URL through
 * ReadFileHelper. GUID and thumbURL are plain properties with no checks.
 */
using Android.Graphics;
using TelmeNix.Utils;
using SvgLib;

namespace TelmeNix.UI.Entity
{
    public class StuShareData : Java.Lang.Object
    {
        private string studentId;
        private string studentName;
        private string uploadTime;
        private string shareContent;
        private Bitmap thumbnail;

        public string getStudentId()
        {
            return studentId;
        }

        public void setStudentId(string studentId)
        {
            this.studentId = studentId;
        }

        public string thumbURL { get; set; }

        public string getStudentName()
        {
            return studentName;
        }

        public void setStudentName(string studentName)
        {
            this.studentName = studentName;
        }

        public string getUploadTime()
        {
            return uploadTime;
        }

        public void setUploadTime(string uploadTime)
        {
            this.uploadTime = uploadTime;
        }

        public string getShareContent()
        {
            return shareContent;
        }

        public void setShareContent(string share)
        {
            shareContent = share;
        }

        public Bitmap getThumbnail()
        {
            return thumbnail;
        }

        public string GUID { get; set; }

        public StuShareData(string studentId, string studentName, string uploadTime,
                string shareContent, string thumbUrl = "")
        {
            this.studentId = studentId;
            this.studentName = studentName;
            this.uploadTime = uploadTime;
            this.shareContent = shareContent;
            // This is set before the checks below, which read it through the property.
            this.thumbURL = thumbUrl;

            // With empty content and a URL ending in xml, the text that is read becomes
            // shareContent and its rendering becomes the thumbnail. Any other URL is read as a
            // bitmap. When both content and URL are empty, the thumbnail stays null.
            if (string.IsNullOrEmpty (shareContent)) {
                if (!string.IsNullOrEmpty (thumbURL)) {
                    if (thumbURL.EndsWith ("xml")) {
                        this.shareContent = ReadFileHelper.GetNetFileContext (thumbURL);
                        LogUtil.Log2File (string.Format ("共享文件名Share_Url=【{0}】", thumbURL));
                        thumbnail = SvgManager.GetBitmapOfXmlString (this.shareContent);
                    } else {
                        thumbnail = ReadFileHelper.GetHttpBitmap (thumbURL);
                    }
                }
            } else {
                thumbnail = SvgManager.GetBitmapOfXmlString (shareContent);
            }
        }
    }
}
