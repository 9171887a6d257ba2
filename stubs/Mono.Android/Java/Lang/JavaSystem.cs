// Stand-in for the Android platform API (Mono.Android): java.lang.System (time, GC, process exit).
using System;

namespace Java.Lang
{
    public sealed class JavaSystem : Object
    {
        // Ends the process; a host that must outlive the app (a test) replaces it.
        public static Action<int> ExitHandler = status => System.Environment.Exit(status);

        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        public static void Gc() => GC.Collect();

        // From another thread the exit waits its turn on the main looper, after the work posted before it.
        public static void Exit(int status)
        {
            if (!Android.OS.Looper.OnMainThread) { new Android.OS.Handler().Post(() => Exit(status)); return; }
            Console.Out.Flush();
            ExitHandler(status);
        }
    }
}
