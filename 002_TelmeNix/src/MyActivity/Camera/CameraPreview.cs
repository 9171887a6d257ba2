/*
 * A full-screen landscape capture screen that works in one of two modes, set by the intent's type
 * extra: taking a photo through CameraManager or recording video with a MediaRecorder. In photo
 * mode, the surface callback opens the camera driver and starts the preview, and a tap focuses at
 * the touch point. The capture button then requests one preview frame, whose Bitmap is passed to
 * MainActivity.Instance before the screen returns Ok. In video mode, OnCreate configures the
 * recorder with the file path from the intent, the surface callback prepares it on the preview
 * surface, and the capture button starts and then stops recording. OnPause releases whichever
 * resource is in use.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Hardware;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using System;
using System.Text;
using TelmeNix;

namespace TelmeNix.MyActivity.Camera
{
	[Activity (Label = "TelmeNix.MyActivity.Camera.CameraPreview", 
		Theme="@android:style/Theme.NoTitleBar.Fullscreen",
		ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation,
		ScreenOrientation = ScreenOrientation.Landscape)]
	public class CameraPreview : Activity, ISurfaceHolderCallback, View.IOnClickListener
	{
		
		/// <summary>
		/// Screen size in pixels, first taken from the display metrics and then replaced by the
		/// surface size on every change.
		/// </summary>
		public static int ScrrenWidth;
		public static int ScrrenHeight;
		
		private Button backPic;
		private Button getPic;
		
		
		private bool bRecording = false;
		/// <summary>
		/// Mode from the intent: TYPE_TAKE_PHOTO selects photo, and any other value selects video.
		/// </summary>
		private int type;

		/// <summary>
		/// Message code shared by the one-frame request and the handler that receives the frame.
		/// </summary>
		private const int saveid = 1;

		protected override void OnCreate (Android.OS.Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			Window.AddFlags (WindowManagerFlags.KeepScreenOn);
			RequestWindowFeature(WindowFeatures.NoTitle); 
			Window.SetFlags(WindowManagerFlags.Fullscreen,  
			                WindowManagerFlags.Fullscreen);
			SetContentView (Resource.Layout.camera_preview);
			backPic = FindViewById<Button> (Resource.Id.back_pic);
			getPic = FindViewById<Button> (Resource.Id.get_pic);
			type = Intent.Extras.GetInt("type");
			if( type == TYPE_TAKE_PHOTO){
				CameraManager.init (Application);
				
			}else{
				getPic.Text = Application.GetString(Resource.String.videostart);
				// Sources are set before the output format and the encoders after it, the order
				// MediaRecorder setup requires. Output is 320×240 at 3 frames per second.
				mMediaRecorder.Reset();
	        // 设置录影声音
				mMediaRecorder.SetAudioSource(AudioSource.Mic);
	        // 设置录影图像
				mMediaRecorder.SetVideoSource(Android.Media.VideoSource.Camera);
	        // -- 设置音视频输出格式为 THREE GPP
				mMediaRecorder.SetOutputFormat(Android.Media.OutputFormat.ThreeGpp);
		
				mMediaRecorder.SetVideoSize(320, 240);    // 设置视频大小
				mMediaRecorder.SetVideoFrameRate(3);          // 设置视频帧频率
						   // 设定音效编码为 AMR_NB 编码（手机预设）
				mMediaRecorder.SetAudioEncoder(Android.Media.AudioEncoder.AmrNb);
					  // 设定影像编码为 H.263
				mMediaRecorder.SetVideoEncoder(Android.Media.VideoEncoder.H263);
				string filepath = Intent.Extras.GetString("file");
				mMediaRecorder.SetOutputFile(filepath);

			}
			DisplayMetrics localDisplayMetrics = new DisplayMetrics(); 
			WindowManager.DefaultDisplay.GetMetrics(localDisplayMetrics); 
			ScrrenWidth = localDisplayMetrics.WidthPixels; 
			ScrrenHeight = localDisplayMetrics.HeightPixels;
			SurfaceView lsfv = FindViewById<SurfaceView> (Resource.Id.sfView);
			ISurfaceHolder lholder = lsfv.Holder;
			lholder.AddCallback (this);
			lholder.SetSizeFromLayout ();
			backPic.SetOnClickListener (this);
			getPic.SetOnClickListener (this);
			
			// Reset each time the screen is created, so one capture is allowed per run.
			PicPhotoCount = 0;
			

		}
		public void OnClick(View v){
			
			if (v == backPic) {
				Finish ();
			} else if (v == getPic) {
				if(type == TYPE_TAKE_PHOTO){
					// The count lets only the first press request a frame; later presses do
					// nothing.
					if (PicPhotoCount == 0) {
	
						
						PicPhotoCount++;
						// The handler is bound to the UI thread's looper. A message with code
						// saveid carries the frame Bitmap in Obj; it is stored for MainActivity,
						// and the screen returns Ok with the intent it was started with.
						CameraManager.get().RequestPreviewFrame(new Handler(delegate(Message message){
					
							int what = message.What;
					
							if (what == saveid) 
							{
							
								Bitmap bitmaptemp = (Bitmap) message.Obj;
								
								MainActivity.Instance.CameraBitmap = bitmaptemp;
								
								this.SetResult (Result.Ok, this.Intent);
								Finish();
								
							}
				
						}),saveid);
					}
				}else{
					// Second press: stops and releases the recorder, then closes the screen.
					if(bRecording)
					{
						bRecording = false;
						mMediaRecorder.Stop();
            // 释放资源
						mMediaRecorder.Release();
						Finish();
					}
					else
					{
						// If Start throws, the press is dropped and the button stays ready to
						// start.
						try{
							mMediaRecorder.Start();
						}catch(Java.Lang.Exception){
							return;
						}
						bRecording = true;
						getPic.Text = Application.GetString(Resource.String.videoend);
					}
				
				}
			}
		}
		
		protected override void OnPause ()
		{
			base.OnPause ();
			// The camera driver is released whenever the screen leaves the foreground. The
			// recorder is stopped only if it was started; the recording then ends, as after the
			// second press.
			if(type == TYPE_TAKE_PHOTO){
				// Preview is stopped before the driver is closed.
				CameraManager.get().StopPreview ();
				CameraManager.get().CloseDriver ();
				
			}else{
				if(bRecording == true )
				{
					mMediaRecorder.Stop();
						// 释放资源
					mMediaRecorder.Release();
					bRecording = false;
				}
			}
		}
		
		
		
		protected override void OnResume ()
		{
			base.OnResume ();
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();
			mMediaRecorder.Release();
		}
		
		
		
		private MediaRecorder mMediaRecorder = new MediaRecorder();
		private bool bPrepared = false;
		
		
		

		public void SurfaceChanged (ISurfaceHolder holder, Android.Graphics.Format format, int width, int height)
		{
			ScrrenWidth = width;
			ScrrenHeight = height;
			
		}

		public void SurfaceCreated (ISurfaceHolder holder)
		{
			if(type == TYPE_TAKE_PHOTO){
				try{
					// A non-null string from OpenDriver is an error message. It is shown, and the
					// screen closes before any preview starts.
					string error = CameraManager.get().OpenDriver (holder);
					if (error != null) {
						Toast.MakeText (this, error, ToastLength.Short).Show ();
						Finish ();
						return;
					}
					CameraManager.get().StartPreview (WindowManager.DefaultDisplay.Rotation);
					
				}catch (Java.IO.IOException e) {
					throw new Java.Lang.RuntimeException (e);
				}
				
			}else if(!bPrepared){
				// Prepared once: a surface made again after a pause must not prepare it twice.
				mMediaRecorder.SetPreviewDisplay(holder.Surface);
				mMediaRecorder.Prepare();
				bPrepared = true;
			}

		}
		

		public void SurfaceDestroyed (ISurfaceHolder holder)
		{
		}
		
		public override bool OnTouchEvent (MotionEvent e)
		{
			MotionEventActions act = e.ActionMasked;
			// Only in photo mode, a finger lifted from the screen asks for autofocus at that
			// point.
			if(act == MotionEventActions.Up && type == TYPE_TAKE_PHOTO){
				CameraManager.get().RequestAutoFocus(new Point((int)e.GetX(), (int)e.GetY()));
				
			}
			return base.OnTouchEvent (e);
		}
		
		/// <summary>
		/// Static, so the value outlives a single instance of the screen.
		/// </summary>
		private static int PicPhotoCount = -1;
		public static int TYPE_TAKE_PHOTO = 1;
		public static int TYPE_RECORD_VIDEO = 2;
	
	}
}
