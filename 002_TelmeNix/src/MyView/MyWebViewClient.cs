using Android.Runtime;
using Android.Webkit;
using TelmeNix.MyActivity.FileBrowser;

namespace TelmeNix.MyView
{
    public class MyWebViewClient : WebViewClient
    {

        public MyWebViewClient()
        {
        }

        /// <summary>
        /// On a load error the view stops loading and is cleared, so no error page is shown.
        /// </summary>
        public override void OnReceivedError(WebView view, [GeneratedEnum] ClientError errorCode, string description, string failingUrl)
        {
            view.StopLoading();
            view.ClearView();
        }

        public override void OnPageFinished(WebView view, string url)
        {
            // Images blocked during loading in MyWebView are allowed again once the page has
            // loaded.
            view.Settings.BlockNetworkImage = false;
            view.Settings.JavaScriptEnabled = true;
            base.OnPageFinished(view, url);
        }

        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            // Every link is loaded in this view itself, once: true tells the view not to load it too.
            view.LoadUrl(url);
            return true;
        }
    }
}
