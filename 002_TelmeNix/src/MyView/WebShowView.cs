/*
 * A layout that embeds a custom web view and its buttons in any screen, as a view rather than an
 * activity. Init passes the web view's double-click and drag-drop events on to delegates the host
 * sets later, since both are read only when an event fires. OpenURL loads a page and records its
 * address. A successful screenshot is inserted as an image into the main activity's main view.
 */
using System;
using System.Collections.Generic;
using Android.Webkit;
using TelmeNix.MyView;
using Android.Views;
using Android.OS;
using Android.Widget;
using Android.App;
using Newtonsoft.Json;
using TelmeNix.Manager;
using Android.Content;
using Android.Runtime;
using TraceBook.Entity;

using Android.Content.PM;
using Android.Util;
using Android.Annotation;
using Android.Graphics.Drawables;
using Android.Graphics;


namespace TelmeNix.MyView
{
	public class WebShowView : LinearLayout
	{
		private MyWebView webView;

		private Button cutBtn;
		private Button fullscreenBtn;

		private LinearLayout btnLayout;

		private FrameLayout mFullscreenContainer;
		private LinearLayout mContentView;
		private View mCustomView;

		protected Handler handler;
		private static String TAG = "SelfProbe";

		public delegate void OnDoubleClickDelegate ();
		private OnDoubleClickDelegate OnDoubleClick;

		private String _currentURL;

		private int filetype;
		private List<Bitmap> imgLists;
		private int REQUEST_CODE_FULL_SCREEN = 1;

		// Dragopaパレットからのドラッグアンドドロップデリゲート
		// x, y はWebView内の座標
		public MyWebView.OnDragDropDelegate OnDragDrop { get; set; }


		//-----------------------------------
		//
		//-----------------------------------
		public WebShowView(Context ctx) : base(ctx)
		{
			Init (ctx);
		}

		//-----------------------------------
		//
		//-----------------------------------
		public WebShowView(Context ctx, Android.Util.IAttributeSet attr) : base(ctx, attr)
		{
			Init (ctx);
		}

		//-----------------------------------
		// 初期化する
		//-----------------------------------
		private void Init(Context ctx)
		{
			try{
				// Inflates into this layout itself (attachToRoot is true), so the lookups below
				// find children of this view. An exception from inflation is caught and ignored.
				LayoutInflater.From(ctx).Inflate(Resource.Layout.WebShowView, this, true);
			}catch (Exception) {
			}


			btnLayout = FindViewById<LinearLayout> (Resource.Id.buttons);

			ProgressBar ws = this.FindViewById<ProgressBar> (Resource.Id.websiteLoading);
			ws.Max = 100;

			webView = this.FindViewById<MyWebView> (Resource.Id.webView);

			mFullscreenContainer = this.FindViewById<FrameLayout>(Resource.Id.fullscreen_custom_content);
			mContentView = this.FindViewById<LinearLayout>(Resource.Id.content);

			// Gives the web view the system window manager, fetched by service name and cast to
			// the Java interface.
			webView.SetWindowManager(Context.GetSystemService("window").JavaCast<Android.Views.IWindowManager>());
			webView.SetWebChromeClient(new MyWebChromeClient());
			webView.SetWebViewClient(new MyWebViewClient());

			// The wrapper reads OnDoubleClick at click time, so SetDoubleClickHandler may be
			// called after construction. With no handler set, double clicks are ignored.
			webView.SetDoubleClickHandler(()=>{
				if(OnDoubleClick != null)
				{
					OnDoubleClick();	// 外に通知
				}
			});

			// A message with What 1 loads the placeholder page from loadHTML; other messages are
			// ignored.
			handler = new Handler (msg=>{
				int what = msg.What;
				if(what == 1)
				{
					loadHTML ();
				}
			});

			cutBtn = this.FindViewById<Button> (Resource.Id.cutBtn);
			cutBtn.Click += cutBtn_Click;

			fullscreenBtn = this.FindViewById<Button> (Resource.Id.fullscreenBtn);
			fullscreenBtn.Click += fullscreenBtn_Click;

			// Dragopaからドラッグ＆ドロップされたときのイベント
			webView.OnDragDrop = (float x, float y, Bitmap bmp)=>{
				if(OnDragDrop != null)
				{
					OnDragDrop(x, y, bmp);
				}
			};

		}

		//---------------------------------
		// ダブルクリックのデリゲートをセットする。
		//---------------------------------
		public void SetDoubleClickHandler(OnDoubleClickDelegate handler)
		{
			OnDoubleClick = handler;
		}

		//---------------------------------
		// 切り取りボタンがクリックされたとき
		//---------------------------------
		private void cutBtn_Click (object sender, EventArgs e)
		{
			// Unlike the activity's cut button, this leaves the button bar visible when cut mode
			// starts.
			webView.setCut(true);
		}

		//---------------------------------
		// 全画面表示ボタンがクリックされたとき
		//---------------------------------
		private void fullscreenBtn_Click (object sender, EventArgs e)
		{
		}

		//---------------------------------
		// 空のHTMLを読み込む。
		//---------------------------------
		public void loadHTML()
		{
			string mimeType = "text/html";
			string encoding = "utf-8";

			string html = "<body bgcolor=\"#fffdac\"><img src=\"file:///android_asset/sorry.png\" align=\"center\"/></body>" ;

			webView.LoadDataWithBaseURL("fake://not/needed", html, mimeType, encoding, "");
		}

		public static int getPhoneAndroidSDK()
		{
			int version = 0;
			try
			{
				// Returns 0 when the SDK string does not parse.
				version = (int)Java.Lang.Integer.ValueOf(global::Android.OS.Build.VERSION.Sdk);
			}
			catch (Java.Lang.NumberFormatException)
			{
			}
			return version;
		}

		//--------------------------------------------
		// Webサイトを再表示する。
		//--------------------------------------------
		public void Relayout()
		{
			// Only asks for a new layout pass; the page is not reloaded.
			webView.RequestLayout ();
		}

		//------------------------------------------------
		//
		//------------------------------------------------
		public void OpenURL(string strURL)
		{
			webView.LoadUrl ( strURL );
			// The URL is stored once LoadUrl is called, without waiting for the page to finish
			// loading.
			_currentURL = strURL;
		}

		//------------------------------------------------
		// 次の画面でスクリーンショットが撮られたときの処理
		//------------------------------------------------
		public void OnScreenshoted(Bitmap bitmap)
		{
			if ( bitmap == null )
			{
				return;
			}

			// Places the capture at position 10,10 in the main activity's view.
			// MainActivity.Instance must be set when this runs.
			MainActivity.Instance.MainView.InsertImage ( 10, 10, bitmap, false );
		}

		//キャプチャ失敗したら返信する
		public void OnNoScreenshot()
		{
		}
	}
}
