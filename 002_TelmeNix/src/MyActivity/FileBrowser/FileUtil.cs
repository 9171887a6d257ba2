/*
 * Static helpers that pick the storage root, build a `FileInfo` with recursive size and counts,
 * format byte sizes, and join paths. They also copy, move and delete recursively, and map file
 * extensions to wildcard MIME types.
 */
using Android.OS;
using Java.Lang;

namespace TelmeNix.MyActivity.FileBrowser
{
	class FileUtil
	{
        public static string GetSDPath()
        {
            // When external storage is not mounted, the fixed path "/sdcard" is returned instead.
            if (Android.OS.Environment.ExternalStorageState == Android.OS.Environment.MediaMounted)
                return Environment.ExternalStorageDirectory.Path;
            else
                return "/sdcard";
        }

		public static FileInfo GetFileInfo(Java.IO.File f)
		{
			// `Path` and `modifiedTime` are not set here; callers must fill them.
			var fileInfo = new FileInfo {Name = f.Name, IsDirectory = f.IsDirectory};
            CalcFileContent(fileInfo, f);
			return fileInfo;
		}

        /// <summary>
        /// Adds every file length in the subtree to `Size` and counts every nested file and folder.
        /// Once the combined count reaches 10000, each loop stops before descending into its next
        /// item, so very large trees give partial totals.
        /// </summary>
        private static void CalcFileContent(FileInfo info,Java.IO.File f)
        {
            if (f.IsFile)
            {
                info.Size += f.Length();
            }
            if (f.IsDirectory)
            {
                var files = f.ListFiles();
                if (files != null && files.Length > 0)
                {
                    for (var i = 0; i < files.Length; i++)
                    {
                        var item = files[i];
                        if (item.IsDirectory)
                        {
                            info.FolderCount++;
                        }
                        else if (item.IsFile)
                        {
                            info.FileCount++;
                        }
                        if (info.FileCount + info.FolderCount >= 10000)
                            break;
                        CalcFileContent(info, item);
                    }
                }
                
            }
        }

        /**
         * 文件大小格式化显示
         */
        public static string FormatFileSize(long fileS)
        {
            // Thresholds are powers of 1024, and "#.00" keeps two decimals: 1536 becomes 1.5,
            // shown as "1.50 K".
            var df = new Java.Text.DecimalFormat("#.00");
            var fileSizeString = "";
            if (fileS < 1024)
            {
                fileSizeString = fileS + " B";
            }
            else if (fileS < 1048576)
            {
                fileSizeString = df.Format((double)fileS / 1024) + " K";
            }
            else if (fileS < 1073741824)
            {
                fileSizeString = df.Format((double)fileS / 1048576) + " M";
            }
            else
            {
                fileSizeString = df.Format((double)fileS / 1073741824) + " G";
            }
            return fileSizeString;
        }


		public static string CombinePath (string path, string fileName)
		{
			// Adds a separator only when one is missing: "/sdcard" and "/sdcard/" both join with
			// "a.txt" to "/sdcard/a.txt".
			return path + (path.EndsWith (Java.IO.File.Separator) ? "" : Java.IO.File.Separator) + fileName;
		}
        
        /// <summary>
        /// Files are overwritten at the target. A folder gets a single-level `Mkdir`, so its parent
        /// must exist, and an existing target folder is merged into. The method returns true unless
        /// something throws.
        /// </summary>
        public static bool CopyFile(Java.IO.File src,Java.IO.File tar)
        {
            if (src.IsFile)
            {
                System.IO.File.Copy(src.AbsolutePath,tar.AbsolutePath,true);
            }
            if (src.IsDirectory)
            {
                // As in the other recursive helpers, a null list from an unreadable folder counts
                // as empty.
                var list = src.ListFiles();
                tar.Mkdir();
                for (var i = 0; list != null && i < list.Length; i++)
                {
                    CopyFile(list[i].AbsoluteFile, new Java.IO.File(tar.AbsoluteFile + Java.IO.File.Separator + list[i].Name));
                }
            }

            return true;
        }

        /// <summary>
        /// The source is deleted only when the copy did not throw, because `CopyFile` otherwise
        /// returns true.
        /// </summary>
        public static bool MoveFile(Java.IO.File src,Java.IO.File tar)
        {
            if(CopyFile(src,tar))
            {
                DeleteFile(src);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Children are removed first because Java's `File.delete` fails on a non-empty folder; the
        /// result of each delete is ignored.
        /// </summary>
        public static void DeleteFile(Java.IO.File f)
        {
            if(f.IsDirectory)
            {
                var sonFiles = f.ListFiles();
                if(sonFiles!=null&&sonFiles.Length>0)
                {
                    for(var i=0;i<sonFiles.Length;i++)
                    {
                        DeleteFile(sonFiles[i]);
                    }
                }
                
            }
            f.Delete();
        }

        

        public static string GetMIMEType(string name)
        {
            var type = "";
            var end = name.Substring(name.LastIndexOf(".") + 1).ToLower();

            if (end.Equals("apk"))
            {
                return "application/vnd.android.package-archive";
            }

            if (end.Equals("mp4") || end.Equals("avi") || end.Equals("3gp") || end.Equals("rmvb"))
            {
                type = "video";
            }
            else if (end.Equals("m4a") || end.Equals("mp3") || end.Equals("mid") || end.Equals("xmf") || end.Equals("ogg") || end.Equals("wav"))
            {
                type = "audio";
            }
            else if (end.Equals("jpg") || end.Equals("gif") || end.Equals("png") || end.Equals("jpeg") || end.Equals("bmp"))
            {
                type = "image";
            }
            else if (end.Equals("txt") || end.Equals("log"))
            {
                type = "text";
            }
            else
            {
                type = "*";
            }
            type += "/*";
            return type;
        }
	}
}
