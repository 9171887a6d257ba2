/*
 * Writes an uncaught Java exception and each of its causes as text into a file named log under
 * MainView.LogPath, creating the folder first.
 */
using System;
using System.IO;
using Android.Util;
using Java.Lang;

namespace TelmeNix
{
	public class CrashHandler : Java.Lang.Object, Java.Lang.Thread.IUncaughtExceptionHandler
	{
		public void UncaughtException(Thread thread, Java.Lang.Throwable ex)
		{
			// ロギングの場所
			if(!Directory.Exists(MainView.LogPath)){
				Directory.CreateDirectory(MainView.LogPath);
			}
			
			// データ化
			Java.IO.Writer writer = new Java.IO.StringWriter();
			Java.IO.PrintWriter printWriter = new Java.IO.PrintWriter(writer);
			ex.PrintStackTrace(printWriter);
			Java.Lang.Throwable cause = ex.Cause;
			// The full trace of each cause is printed in turn until Cause is null.
			while (cause != null)
			{
				cause.PrintStackTrace(printWriter);
				cause = cause.Cause;
			}
			printWriter.Close();
		
			// ロギングファイルの生成
			StreamWriter sw = File.CreateText(MainView.LogPath + Java.IO.File.Separator + "log");
			sw.Write(writer.ToString());
			sw.Write(ex.StackTrace);
			sw.Write(ex.Source);
			
			writer.Close();
			sw.Close();
		}
	}
}
