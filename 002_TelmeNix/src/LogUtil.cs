using System;
using Android.Util;
using Java.IO;

namespace TelmeNix
{
    public class LogUtil
    {
        private static object logobj = new object();

        public static void Log2File(string loginfo)
        {
            //开启线程，写log
            new System.Threading.Thread(() =>
            {
                // Each call starts its own thread; the lock keeps appends to the same file from
                // interleaving, though their order is not guaranteed.
                lock (logobj)
                {
                    loginfo = DateTime.Now.ToString("HH:mm:ss.fff") + "----" + loginfo + "\r\n";
                    // The file name rounds to the hour, giving one log file per hour.
                    System.IO.File.AppendAllText(MainView.LogPath + File.Separator + DateTime.Now.ToString("yyyy年MM月dd日 HH-00-00") + ".log", loginfo);
                }
            }).Start();
        }
    }
}
