// Stand-in for the Android platform API (Mono.Android): the input method service, holding whether the soft keyboard is shown and for which view.
using Android.OS;

namespace Android.Views.InputMethods
{
    public enum ShowFlags { Forced = 2 }

    public enum HideSoftInputFlags { None = 0 }

    public enum ImeAction { Send = 4 }

    public sealed class InputMethodManager : Java.Lang.Object
    {
        View mServed;

        public bool ShowSoftInput(View view, ShowFlags flags)
        {
            // As on Android, a view that is not (or no longer) on screen gets no keyboard, null included.
            if (view?.RootView == null) return false;
            mServed = view;
            return true;
        }

        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            if (mServed == null || mServed.WindowToken != windowToken) return false;
            mServed = null;
            return true;
        }
    }
}
