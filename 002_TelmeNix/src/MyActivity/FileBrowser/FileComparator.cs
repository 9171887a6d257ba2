/*
 * Orders `FileInfo` objects with folders first, then by `Name` using string `CompareTo`. Only the
 * sign of 1000 or -1000 matters to callers.
 */
using System;
using Java.Lang;
using Math = System.Math;

namespace TelmeNix.MyActivity.FileBrowser
{
	class FileComparator:Java.Lang.Object,Java.Util.IComparator
	{
		public int Compare(Java.Lang.Object obj1, Java.Lang.Object obj2)
		{
		    var file1=(FileInfo) obj1;
            var file2 = (FileInfo)obj2;

            if (file1.IsDirectory && !file2.IsDirectory)
            {
                return -1000;
            }
            if (!file1.IsDirectory && file2.IsDirectory)
            {
                return 1000;
            }
		    return file1.Name.CompareTo(file2.Name);
		}

       
	}
}
