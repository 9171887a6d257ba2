/*
 * Full-screen landscape activity that loads a URL from its launching intent into a web view, with
 * a cut button and a cancel button. The intent's fileType decides whether the cut button shows.
 * Screenshot callbacks decide whether the button bar shows again, and for type 5 up to five
 * captured bitmaps are kept. A result returned by a child activity is copied into this activity's
 * own result before the activity is popped from ScreenManager.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Webkit;
using Android.Widget;
using Android.OS;
using Android.Runtime;
using Android.Views;
using TelmeNix.MyView;
using Android.Provider;
using Android.Graphics;
using System;
using TelmeNix.Manager;
using System.Collections.Generic;
using TraceBook.Entity;

namespace TelmeNix.MyActivity
{
    /// <summary>
    /// Orientation and keyboard-hidden changes are declared as handled, so they do not recreate the
    /// activity.
    /// </summary>
    [Activity(Label = "TelmeNix.MyActivity.WebShowActivity",
        Theme = "@android:style/Theme.NoTitleBar.Fullscreen",
        ScreenOrientation = ScreenOrientation.Landscape,
        ConfigurationChanges = ConfigChanges.KeyboardHidden |ConfigChanges.Orientation)]
	class WebShowActivity : Activity
	{
        private static String TAG = "SelfProbe";
		private MyWebView webView;

		private Button cutBtn;
        private Button cancelBtn;
		private LinearLayout btnLayout;

		private FrameLayout mFullscreenContainer;
		private FrameLayout mContentView;
		private View mCustomView;
		protected Handler handler;

		//ファイルパス
		private string filepath;

		//参照中のタスクID
		private string taskId;

		//ファイルタイプ 5、6
		private int filetype;
		private List<Bitmap> imgLists;

        protected override void OnCreate(Bundle savedInstanceState)
        {
			base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.WebShowActivity);
				
			btnLayout = FindViewById<LinearLayout> (Resource.Id.buttons);

			ProgressBar ws = FindViewById<ProgressBar> (Resource.Id.websiteLoading);
			ws.Max = 100;

			webView = FindViewById<MyWebView> (Resource.Id.webView);

			mFullscreenContainer = this.FindViewById<FrameLayout>(Resource.Id.fullscreen_custom_content);
			mContentView = this.FindViewById<FrameLayout>(Resource.Id.content);
			webView.ScrollBarStyle = ScrollbarStyles.InsideOverlay;

			webView.Settings.SetRenderPriority(WebSettings.RenderPriority.High);
			// While this is true, the page does not fetch images over the network.
			webView.Settings.BlockNetworkImage = true;

			webView.SetWebChromeClient(new MyWebChromeClient());
			webView.SetWebViewClient(new MyWebViewClient());

			cutBtn = FindViewById<Button> (Resource.Id.cutBtn);
			cutBtn.Click += (object obj, EventArgs ev) => {
				btnLayout.Visibility = ViewStates.Gone;
				webView.setCut(true);
			};

            // キャンセルボタン初期化
			cancelBtn = FindViewById<Button>(Resource.Id.cancelBtn);
			cancelBtn.Click += (object obj, EventArgs ev) =>
			{
                Finish();
			};

			this.Window.SetFlags(WindowManagerFlags.HardwareAccelerated, WindowManagerFlags.HardwareAccelerated);
			// Sends the launch intent through the same handling as later intents. This must follow
			// the lookup of cutBtn, whose visibility OnNewIntent sets.
			this.OnNewIntent(this.Intent);

			// handler初期化
			handler = new Handler (msg=>{
				int what = msg.What;
				if(what == 1)
				{
					loadHTML ();
				}
			});
        }


		// 空のHTMLを読み込む。
		public void loadHTML()
		{
			string mimeType = "text/html";
			string encoding = "utf-8";

			// Placeholder page made of a background colour and an image bundled in the app's
			// assets.
			string html = "<body bgcolor=\"#fffdac\"><img src=\"file:///android_asset/sorry.png\" align=\"center\"/></body>" ;

			webView.LoadDataWithBaseURL("fake://not/needed", html, mimeType, encoding, "");
		}


        //----------------------------------------
        // Webビューウィンドウのクローズ
        //----------------------------------------
        protected override void OnDestroy()
        {
            webView.ClearHistory();
			// Passing true also removes cached files on disk, not just those in memory.
			webView.ClearCache(true);	// クロスドメインアクセス防止のため
            base.OnDestroy();
        }

		public static int getPhoneAndroidSDK()
		{
			int version = 0;
			try
			{
				// Build.VERSION.Sdk is a string; if it does not parse, the result stays 0.
				version = (int)Java.Lang.Integer.ValueOf(global::Android.OS.Build.VERSION.Sdk);
			}
			catch (Java.Lang.NumberFormatException)
			{
			}
			return version;
		}

        //-----------------------------------------
        // 別のIntentから起動された
        //-----------------------------------------
        protected override void OnNewIntent(Intent intent)
        {
            // Reads the url, fileType, filepath and actionid extras. A missing fileType becomes -1
            // and falls to the last branch below.
            string url = intent.GetStringExtra("url");

			// リンク：ブック、学びのサイト、Web配布したブック、命令２：HTML；命令：OGGMOVファイル
			filetype = intent.GetIntExtra ("fileType", -1);
			filepath = intent.GetStringExtra ("filepath");

			taskId = intent.GetStringExtra ("actionid");

            webView.LoadUrl(url);

			// リンク（タスク、ブック、学びのサイトはキャンセルするだけ）
			if (filetype == 6) {
				// Only type 6 shows the cut button. Types 5, -1 and any other value make it
				// invisible, which keeps its space in the layout.
				cutBtn.Visibility = ViewStates.Visible;

				// 表示するだけのとき
			} else if (filetype == 5) {
				cutBtn.Visibility = ViewStates.Invisible;

			}
			// リンク：wikiなど
			else {
				cutBtn.Visibility = ViewStates.Invisible;
			}
        }

		//スクリーンショットが成功したら
		public void OnScreenshoted(Bitmap bitmap)
		{
			if (bitmap == null)
				return;

			// 命令：ブックのダウンロード
			if (filetype == 5) 
			{
				// The list is created on first use. Once it holds five bitmaps, further captures
				// are not stored.
				if(imgLists == null)
					imgLists = new List<Bitmap>();
				
				// キャプチャのイメージを５枚のみ貯める
				if(imgLists.Count < 5)
					imgLists.Add(bitmap);

			} 

			// 以下の場合、キャンセルボタンを表示
			if(filetype == 6 || filetype == 5)
				btnLayout.Visibility = ViewStates.Visible;
			else
				btnLayout.Visibility = ViewStates.Invisible;
		}

		//Activity終了の直前にインテントパラメータを渡す
		protected override void OnActivityResult(int requestCode, global::Android.App.Result resultCode, global::Android.Content.Intent data)
		{
			//ダウンロードで、bookパスを返す

			if (data != null) {
				// Copies only filepath and usetime, with usetime defaulting to 0, and returns them
				// under the child's result code. When data is null, no result is set here.
				string _path = data.GetStringExtra ("filepath");
				long usetime = data.GetLongExtra ("usetime", 0L);

				Intent intent = new Intent ();
				intent.PutExtra ("filepath", _path);
				intent.PutExtra ("usetime", usetime);

				SetResult (resultCode, intent);
			}
			// Runs whether or not data was present.
			ScreenManager.Instance.popActivity (this);
		}

		private void callHiddenWebViewMethod(string name)
		{
		}


		protected override void OnPause()
		{
			base.OnPause();
			// Forwarding the pause and resume calls lets the web view stop and restart its own
			// work along with the activity.
			webView.OnPause ();
		}

		protected override void OnResume()
		{
			base.OnResume();
			webView.OnResume();
		}


		//キャプチャ失敗したら返信する
		public void OnNoScreenshot()
		{
			//参照はキャンセルボタンしかないので、返信する必要はない

			if (filetype == 6 || filetype == 5) 
			{
				// Same visibility rule as OnScreenshoted, applied when no capture was produced.
				btnLayout.Visibility = ViewStates.Visible;
			} 
			// 上記に該当しないなら、キャンセルボタンを非表示
			else 
			{
				btnLayout.Visibility = ViewStates.Invisible;
			}

		}
           
	}
}
