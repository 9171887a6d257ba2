/*
 * Chrome client that ignores load progress. When a page asks for a custom view, it calls an empty
 * hook before the default handling.
 */
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Android.Content;
using TelmeNix.MyActivity.FileBrowser;
using Android.Content.PM;

namespace TelmeNix.MyView
{
    public class MyWebChromeClient : WebChromeClient
    {
        private WebChromeClient.ICustomViewCallback mCustomViewCallback;

        public override void OnProgressChanged(WebView view, int newProgress)
        {
        }

        public override void OnShowCustomView(View view, ScreenOrientation requestedOrientation, ICustomViewCallback callback)
        {
            // The hook gets the stored portrait value rather than the requested orientation, and
            // the base call uses the overload without an orientation.
            _onShowCustomView(view, mOriginalOrientation, callback);

            base.OnShowCustomView(view, callback);
        }

        private int mOriginalOrientation = (int)ScreenOrientation.Portrait;
        public void _onShowCustomView(View view, int requestedOrientation, ICustomViewCallback callback)
        {
        }

        public override void OnHideCustomView()
        {
            base.OnHideCustomView();
        }
    }
}
