// Stand-in for the Android platform API (Mono.Android): the Android.Annotation namespace, imported but unused.
namespace Android.Annotation
{
    internal static class Placeholder { }
}
