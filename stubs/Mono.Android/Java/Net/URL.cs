// Stand-in for the Android platform API (Mono.Android): Java.Net URL and HttpURLConnection over System.Net.Http.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace Java.Net
{
    public sealed class URL : Java.Lang.Object
    {
        readonly Uri m_uri;

        public URL(string spec)
        {
            if (!Uri.TryCreate(spec, UriKind.Absolute, out m_uri)) throw new Java.IO.IOException("no protocol: " + spec);
        }

        public URLConnection OpenConnection() => new HttpURLConnection(m_uri);
    }

    public abstract class URLConnection : Java.Lang.Object
    {
        public virtual int ConnectTimeout { get; set; }
        public virtual bool DoInput { get; set; } = true;
        public virtual bool UseCaches { get; set; } = true;

        public abstract Stream InputStream { get; }
    }

    public class HttpURLConnection : URLConnection
    {
        readonly Uri m_uri;

        internal HttpURLConnection(Uri uri) { m_uri = uri; }

        public override Stream InputStream
        {
            get
            {
                using (var client = new HttpClient())
                {
                    // Caps the whole request; Java's ConnectTimeout covers only connecting.
                    if (ConnectTimeout > 0) client.Timeout = TimeSpan.FromMilliseconds(ConnectTimeout);
                    if (!UseCaches) client.DefaultRequestHeaders.CacheControl = new System.Net.Http.Headers.CacheControlHeaderValue { NoCache = true };
                    try
                    {
                        HttpResponseMessage response = client.GetAsync(m_uri).GetAwaiter().GetResult();
                        // Every failing status throws this; Java only for 404 and 410.
                        if (!response.IsSuccessStatusCode) throw new Java.IO.FileNotFoundException(m_uri.ToString());
                        return new MemoryStream(response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult());
                    }
                    catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is InvalidOperationException)
                    {
                        throw new Java.IO.IOException(e.Message);
                    }
                }
            }
        }
    }
}
