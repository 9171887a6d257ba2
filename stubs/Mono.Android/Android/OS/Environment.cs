// Stand-in for the Android platform API (Mono.Android): storage, device and clock facts.
namespace Android.OS
{
    public class Environment : Java.Lang.Object
    {
        public const string MediaMounted = "mounted";

        public static string ExternalStorageState => MediaMounted;

        // The folder named by EXTERNAL_STORAGE, as on a device; /sdcard when it is unset.
        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                string dir = System.Environment.GetEnvironmentVariable("EXTERNAL_STORAGE");
                return new Java.IO.File(string.IsNullOrEmpty(dir) ? "/sdcard" : dir);
            }
        }
    }

    public class Build : Java.Lang.Object
    {
        public static string Manufacturer => "unknown";

        public static string Model => "generic";

        public class VERSION : Java.Lang.Object
        {
            public static string Sdk => "19";
        }
    }

    public sealed class SystemClock : Java.Lang.Object
    {
        public static long CurrentThreadTimeMillis() => (long)System.Diagnostics.Process.GetCurrentProcess().TotalProcessorTime.TotalMilliseconds;

        // The looper's clock, which also times the touch events.
        public static long UptimeMillis() => Looper.Now;
    }
}
