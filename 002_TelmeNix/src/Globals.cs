using System;
using System.Collections.Generic;
using System.IO;
using SvgLib.Framework;
using TelmeNix.UI;

namespace TelmeNix
{
	public class Globals
	{
		private static bool IsWhiteBoardEnabled = false;
		private static bool IsPADEnabled = true;
		public static class DocumentEditState
		{
			// True if Tablet is receiving UI event from PC.
			public static bool Synchronized = false;
			// For operation log, identify a document
			public static string DocumentID = string.Empty;
			// For operation log, identify a operation of a document
			public static int OperationID = 0;
		}

		public static Dictionary<string, SvgElement> EleCatch = new Dictionary<string, SvgElement>();
		
		public static MainView View { get; set; }

		/// <summary>
		/// 通过流的方式保存文件
		/// </summary>
		/// <param name="filepath">文件保存的全路径（包括：文件夹路径和文件名）</param>
		/// <param name="buffer">文件内容，以数组保存成二进制</param>
		public static bool SaveFileByFileStream(string filepath, byte[] buffer)
		{
			FileStream fs = null;
			try
			{
				// FileMode.Create truncates an existing file, so a failed write can leave it
				// shorter than before; any failure is reported only as false.
				fs = new FileStream(filepath, FileMode.Create, FileAccess.ReadWrite);
				fs.Write(buffer, 0, buffer.Length);
				return true;
			}
			catch
			{
				return false;
			}
			finally
			{
				if (fs != null)
				{
					fs.Close();
					fs.Dispose();
					fs = null;
				}
			}
		}

		/// <summary>
		/// 读取文件
		/// </summary>
		/// <param name="filePath"></param>
		/// <returns></returns>
		public static byte[] ReadFileBuffer(string filePath)
		{
			FileStream fileStream = null;
			try
			{
				fileStream = File.OpenRead(filePath);
				// The buffer is sized from the stream length, so the whole file is held in memory
				// at once.
				byte[] b = new byte[fileStream.Length];
				// A single Read call fills the buffer; the returned count is not checked.
				fileStream.Read(b, 0, b.Length);
				return b;
			}
			catch (Exception e)
			{
				// Any failure, including a missing file, yields null rather than an exception, so
				// callers must test for null.
				return null;
			}
			finally
			{
				try
				{
					if (fileStream != null)
					{
						fileStream.Close();
						fileStream.Dispose();
						fileStream = null;
					}
				}
				catch { }
			}
		}

		/// <summary>
		/// Editing permission follows only the PAD flag; the whiteboard flag is not consulted here.
		/// </summary>
		public static bool CanEdit { get { return Globals.IsPADEnabled; } }
	}
}
