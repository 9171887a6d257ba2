/*
 * Resolves the root path of external storage, falling back to a fixed default path when storage is
 * not mounted.
 */
using System;
using System.IO;
using Android.OS;
namespace SvgLib
{
    public class LogUtil
    {
        static  object logobj = new object();
        public static void Log2File(String  loginfo)
        {
        }

        public static String GetSDPath()
        {
            String sRet = "/sdcard";            
            // Only the exact mounted state counts, so any other state, such as removed or
            // read-only, keeps the default.
            bool bExist = (Android.OS.Environment.ExternalStorageState == Android.OS.Environment.MediaMounted);
            if (bExist)
            {
                Java.IO.File SDPath = Android.OS.Environment.ExternalStorageDirectory;
                sRet = SDPath.Path;
            }
            return sRet;
        }
    }
}
