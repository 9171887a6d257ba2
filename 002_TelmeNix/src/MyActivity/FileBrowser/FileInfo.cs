/*
 * Holds one listing entry: name, path, size, modified time, folder flag and counts. It picks the
 * folder or file icon, and its natural order is newest first.
 */
using System;
using System.IO;
using Android.Graphics;
using Java.Lang;
using Exception = System.Exception;
using Math = System.Math;
using String = System.String;

namespace TelmeNix.MyActivity.FileBrowser
{
	/**
	 * 单个文件
	 */
	public class FileInfo:Java.Lang.Object,IComparable<FileInfo>
	{
		public string Name;
		public string Path;
		public long Size;
		public long modifiedTime;
		public bool IsDirectory;
		/// <summary>
		/// `FileUtil.CalcFileContent` adds to both counts for every nested entry in the subtree,
		/// not only direct children.
		/// </summary>
		public int FileCount;
		public int FolderCount;

       
        public int GetIconResourceId()
        {
            if (IsDirectory)
            {
                return Resource.Drawable.folderimage1;
            }
            else
            {
                return Resource.Drawable.file1;
            }
        }

       
        /// <summary>
        /// Newest first; equal times compare as equal.
        /// </summary>
        public int CompareTo(FileInfo another)
        {
            if (another.modifiedTime > modifiedTime)
                return 1;
            return another.modifiedTime < modifiedTime ? -1 : 0;
        }
    }
}
