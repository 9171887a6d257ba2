// Stand-in for the Android platform API (Mono.Android): ContextThemeWrapper, the base of Activity.
namespace Android.Views
{
    public class ContextThemeWrapper : Content.ContextWrapper
    {
    }
}
