// Stand-in for the Android platform API (Mono.Android): WebView as a plain browser engine that keeps the address it is asked to load and calls back its clients in Android's order.
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using SkiaSharp;

namespace Android.Webkit
{
    public enum ClientError { FileNotFound = -14 }

    // The settings the app gives; the plain engine reads none of them.
    public class WebSettings : Java.Lang.Object
    {
        public enum PluginState { On = 0 }

        public enum RenderPriority { High = 1 }

        internal WebSettings() { }

        public virtual bool AllowFileAccess { get; set; } = true;
        public virtual bool BlockNetworkImage { get; set; }
        public virtual bool BuiltInZoomControls { get; set; }
        public virtual bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        public virtual bool JavaScriptEnabled { get; set; }
        public virtual bool LoadWithOverviewMode { get; set; }
        public virtual bool UseWideViewPort { get; set; }
        public virtual void SetPluginState(PluginState state) { }
        public virtual void SetRenderPriority(RenderPriority priority) { }
        public virtual void SetSupportZoom(bool support) { }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }

        public virtual void OnPageFinished(WebView view, string url) { }

        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;

        public virtual void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl) { }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public interface ICustomViewCallback : Runtime.IJavaObject { }

        public virtual void OnProgressChanged(WebView view, int newProgress) { }

        public virtual void OnShowCustomView(View view, ICustomViewCallback callback) { }

        public virtual void OnShowCustomView(View view, ScreenOrientation requestedOrientation, ICustomViewCallback callback) { }

        public virtual void OnHideCustomView() { }
    }

    public class WebView : AbsoluteLayout
    {
        readonly WebSettings mSettings = new WebSettings();
        WebViewClient mClient = new WebViewClient();
        WebChromeClient mChrome = new WebChromeClient();
        int mLoads;

        public WebView(Context context) : base(context) { }

        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public virtual WebSettings Settings => mSettings;

        public virtual ScrollbarStyles ScrollBarStyle { get; set; }

        public virtual string Url { get; private set; }

        public virtual void SetWebViewClient(WebViewClient client) => mClient = client;

        public virtual void SetWebChromeClient(WebChromeClient client) => mChrome = client;

        public virtual void LoadUrl(string url) => Load(url);

        /// <summary>
        /// The data is never shown here: the page loaded is the base address, or about:blank when
        /// it is null. Android renders the data instead.
        /// </summary>
        public virtual void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) => Load(baseUrl ?? "about:blank");

        // On the main looper: the page starts, a missing file is reported as an error, progress reaches 100 and the page finishes.
        void Load(string url)
        {
            Url = url;
            int load = ++mLoads;
            new Handler().Post(() =>
            {
                if (load != mLoads) return;
                mClient.OnPageStarted(this, url, null);
                if (url.StartsWith("file://") && !System.IO.File.Exists(System.Uri.UnescapeDataString(url.Substring(7))))
                    mClient.OnReceivedError(this, ClientError.FileNotFound, "net::ERR_FILE_NOT_FOUND", url);
                mChrome.OnProgressChanged(this, 100);
                mClient.OnPageFinished(this, url);
                Invalidate();
            });
        }

        public virtual void StopLoading() => mLoads++;

        public virtual void ClearView() => Invalidate();

        /// <summary>
        /// This does nothing here, while Android clears the back and forward list.
        /// </summary>
        public virtual void ClearHistory() { }

        public virtual void ClearCache(bool includeDiskFiles) { }

        // A web view takes each touch it gets, so the rest of a gesture comes to it too.
        public override bool OnTouchEvent(MotionEvent e)
        {
            base.OnTouchEvent(e);
            return true;
        }

        public virtual void OnPause() { }

        public virtual void OnResume() { }

        public virtual Picture CapturePicture()
        {
            using (var recorder = new SKPictureRecorder())
            {
                Draw(new Canvas(recorder.BeginRecording(new SKRect(0, 0, Width, Height))));
                return new Picture(Width, Height, recorder.EndRecording());
            }
        }
    }
}
