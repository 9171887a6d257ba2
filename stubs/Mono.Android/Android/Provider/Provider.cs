// Stand-in for the Android platform API (Mono.Android): the Android.Provider namespace, imported but unused.
namespace Android.Provider
{
    internal static class Placeholder { }
}
