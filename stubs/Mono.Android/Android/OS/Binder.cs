// Stand-in for the Android platform API (Mono.Android): IBinder, the token of a window.
namespace Android.OS
{
    public interface IBinder : Runtime.IJavaObject { }
}
