// Stand-in for the Android platform API (Mono.Android): manifest enums of Android.Content.PM.
using System;

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Keyboard = 16,
        KeyboardHidden = 32,
        Orientation = 128,
        ScreenSize = 1024,
    }

    public enum ScreenOrientation
    {
        Landscape = 0,
        Portrait = 1,
    }
}
