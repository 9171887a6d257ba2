// Stand-in for the Android platform API (Mono.Android): WebView as a plain browser engine that keeps what it is asked to load and calls back its clients in Android's order.
using System.Collections.Generic;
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

    public abstract class WebSettings : Java.Lang.Object
    {
        public enum PluginState { On = 0 }

        public enum RenderPriority { High = 1 }

        public abstract bool AllowFileAccess { get; set; }
        public abstract bool BlockNetworkImage { get; set; }
        public abstract bool BuiltInZoomControls { get; set; }
        public abstract bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        public abstract bool JavaScriptEnabled { get; set; }
        public abstract bool LoadWithOverviewMode { get; set; }
        public abstract bool UseWideViewPort { get; set; }
        public abstract void SetPluginState(PluginState state);
        public abstract void SetRenderPriority(RenderPriority priority);
        public abstract void SetSupportZoom(bool support);
    }

    sealed class Settings : WebSettings
    {
        public override bool AllowFileAccess { get; set; } = true;
        public override bool BlockNetworkImage { get; set; }
        public override bool BuiltInZoomControls { get; set; }
        public override bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        public override bool JavaScriptEnabled { get; set; }
        public override bool LoadWithOverviewMode { get; set; }
        public override bool UseWideViewPort { get; set; }
        public PluginState Plugins;
        public RenderPriority Priority;
        public bool SupportZoom = true;
        public override void SetPluginState(PluginState state) => Plugins = state;
        public override void SetRenderPriority(RenderPriority priority) => Priority = priority;
        public override void SetSupportZoom(bool support) => SupportZoom = support;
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
        readonly Settings mSettings = new Settings();
        readonly List<string> mHistory = new List<string>();
        WebViewClient mClient = new WebViewClient();
        WebChromeClient mChrome = new WebChromeClient();
        int mLoads;
        string mData;
        bool mPaused;

        public WebView(Context context) : base(context) { }

        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public virtual WebSettings Settings => mSettings;

        public virtual ScrollbarStyles ScrollBarStyle { get; set; }

        public virtual string Url { get; private set; }


        public virtual void SetWebViewClient(WebViewClient client) => mClient = client;

        public virtual void SetWebChromeClient(WebChromeClient client) => mChrome = client;

        public virtual void LoadUrl(string url)
        {
            mData = null;
            Load(url);
        }

        public virtual void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            mData = data;
            Load(baseUrl ?? "about:blank");
        }

        // On the main looper: the page starts, a missing file is reported as an error, progress reaches 100 and the page finishes.
        void Load(string url)
        {
            Url = url;
            mHistory.Add(url);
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

        public virtual void ClearView()
        {
            mData = null;
            Invalidate();
        }

        public virtual void ClearHistory() => mHistory.Clear();

        public virtual void ClearCache(bool includeDiskFiles) { }

        public virtual void OnPause() => mPaused = true;

        public virtual void OnResume() => mPaused = false;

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
