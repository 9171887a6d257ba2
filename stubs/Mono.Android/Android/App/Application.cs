// Stand-in for the Android platform API (Mono.Android): Application, ActivityManager and the manifest attributes.
using System;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        // The process's application: the last one created.
        internal static Application Current;

        public Application() { Current = this; }

        public Application(IntPtr javaReference, JniHandleOwnership transfer) : this() { }

        public override Context ApplicationContext => this;

        public virtual void OnCreate() { }
    }

    public class ActivityManager : Java.Lang.Object
    {
        internal ActivityManager() { }

        /// <summary>
        /// Only AvailMem is filled, and from the .NET GC's figures; Android fills more fields from
        /// the system.
        /// </summary>
        public virtual void GetMemoryInfo(MemoryInfo outInfo)
        {
            var gc = GC.GetGCMemoryInfo();
            outInfo.AvailMem = gc.TotalAvailableMemoryBytes - gc.MemoryLoadBytes;
        }

        public class MemoryInfo : Java.Lang.Object
        {
            public long AvailMem;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public string Name { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public bool HardwareAccelerated { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Name { get; set; }
        public bool LargeHeap { get; set; }
    }
}
