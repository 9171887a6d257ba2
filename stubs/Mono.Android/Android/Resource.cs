// Stand-in for the Android platform API (Mono.Android): the platform's own resource ids (android.R).
namespace Android
{
    public sealed class Resource
    {
        public sealed class Style
        {
            public const int AnimationDialog = 16973826;
        }
    }
}
