// Stand-in for the Android platform API (Mono.Android): the Java.Lang.Reflect namespace, which the project imports but does not use.
namespace Java.Lang.Reflect
{
    internal static class Placeholder { }
}
