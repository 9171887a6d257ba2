// Stand-in for the Android platform API (Mono.Android): Android.Net.Uri, holding the parsed text.
namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
        public static Uri Parse(string uriString) => new StringUri(uriString);

        sealed class StringUri : Uri
        {
            readonly string m_text;

            internal StringUri(string text) { m_text = text; }

            public override string ToString() => m_text;
        }
    }
}
