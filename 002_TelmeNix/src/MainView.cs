/*
 * Hosts a drawing canvas for multi-page SVG notes held by the SvgManager singleton, and turns
 * touches into selection, pen, eraser, text and shape edits according to the manager's
 * CurrentOperationState. Touches arrive either from OnTouchEvent on the UI thread or from the
 * AsyncAndWait methods on another thread; those post a message to MainHandler and block on a
 * semaphore until the handler-side method releases it. Edits finish with SyncSurface, which marks
 * the offscreen cache stale and invalidates the view, and OnDraw then rebuilds the cache and draws
 * the selection rectangle and the stroke in progress on top of it. Floating windows added through
 * the window manager hold the micro-control panel, the text editor and drag previews, and the
 * system clipboard serves as a command channel keyed by clip label. Opening and saving go through
 * file-browser activities and popups whose outcome depends on MainActivity.IntentType.
 */
using System;
using System.IO;

using System.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

using Java.Util.Concurrent;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Views;
using Android.Views.InputMethods;

using SvgLib;
using SvgLib.Framework;
using SvgLib.Framework.Enum;
using static SvgLib.Framework.SvgAttribute;
using SvgLib.Elements;

using TraceBook.Entity;

using TelmeNix.MyActivity;
using TelmeNix.Utils;
using TelmeNix.Popup;
using TelmeNix.UI;
using static TelmeNix.UI.DragGridView;
using TelmeNix.UI.Entity;
using TelmeNix.MyActivity.FileBrowser;
using TelmeNix.MyActivity.Camera;
using Newtonsoft.Json;

using Bitmap = Android.Graphics.Bitmap;
using OperationState = SvgLib.Framework.Enum.OperationState;
using Color = Android.Graphics.Color;
using Point = System.Drawing.Point;
using PointF = System.Drawing.PointF;

namespace TelmeNix
{
	public partial class MainView : View, View.IOnDragListener,StopDragListenter
	{
		/// <summary>
		/// Label of the plain-text clip that Open's completion callback puts on the clipboard once
		/// a document has loaded.
		/// </summary>
		public const String Intent_StartOK_Key= "TB_StartOK";
		/// <summary>
		/// UpdateTextEdit is the only place in this class that reads this property; everything else
		/// goes through SvgManager.Instance. It must therefore be assigned before a text-mode touch
		/// reaches UpdateTextEdit.
		/// </summary>
		public SvgLib.SvgManager SvgManagerInstance{ get; set;} 
		/// <summary>
		/// ShowVideoView sets this and HideVideoView clears it. While it is true, the next
		/// touch-down in mouse mode only closes the video and does nothing else.
		/// </summary>
		private bool mPlayingVideo = false;

		/// <summary>
		/// Floating micro-control panel. InitMicroControl inflates it once, createControlWindow
		/// adds it to the window manager and HideMiniControlLayout removes it.
		/// </summary>
		private RelativeLayout controlLayout;
		/// <summary>
		/// Raw screen coordinates of the latest touch on the panel's close button. The panel drag
		/// handler reads them to place the window.
		/// </summary>
		private float controlLayoutX;
		private float controlLayoutY;
		/// <summary>
		/// Touch offset inside the close button, recorded on Down and cleared to zero on Up.
		/// </summary>
		private float controlLayoutStartX;
		private float controlLayoutStartY;
		/// <summary>
		/// Window parameters for the micro-control panel. createControlWindow creates them on first
		/// use, and the close-button drag handler rewrites X and Y.
		/// </summary>
		private WindowManagerLayoutParams wmControlParams;
		/// <summary>
		/// The save dialog is held in a field so that its OK and Cancel handlers can dismiss it.
		/// </summary>
		private PopupWindow popupWindow;
		
		private bool bAudioRecording = false;
		/// <summary>
		/// Floating text editor window. It is null whenever no text edit is open: ShowTextEdit
		/// creates it and CloseAndUpdateText removes it and resets it to null.
		/// </summary>
		private EditText m_EditText = null;
		/// <summary>
		/// Existing text element being edited. When it is null, UpdateText creates a new text
		/// element at the editor's position.
		/// </summary>
		private SvgText mCurrentSvgText = null;
		
		InputMethodManager inputMethodManager;
		
		/// <summary>
		/// Used to add, move and remove every floating window this view owns.
		/// </summary>
		public IWindowManager windowManager;
		/// <summary>
		/// Window parameters for the text editor. X and Y are screen positions, and UpdateText
		/// subtracts the view offsets to turn them back into view coordinates.
		/// </summary>
		public WindowManagerLayoutParams wmEditParams;
		
		/// <summary>
		/// Window parameters and image view for the bitmap shown by ShowDragView and moved by
		/// MoveDragView.
		/// </summary>
		private WindowManagerLayoutParams windowParamsForDrag; 
		ImageView viewToDrag;
		Bitmap bmpToDraw;
		/// <summary>
		/// Request codes passed to StartActivityForResult and matched again in OnActivityResult to
		/// decide how each result is handled.
		/// </summary>
		public const int REQUEST_CODE_CAMERA = 1;
		public const int REQUEST_CODE_LOCAL_IMAGE = 2;
		public const int REQUEST_CODE_LOCAL_TBK = 3;
		public const int REQUEST_CODE_RECORD = 4;
		public const int REQUEST_CODE_SCANNER = 200;

		/// <summary>
		/// mLongPressRunnable fires 1600 ms after a mouse-mode touch-down unless a move or a
		/// touch-up cancels it. mPolylineGroupRunnable fires SvgPolyline.INTERVAL after a pen-up
		/// unless the next pen-down cancels it.
		/// </summary>
		Java.Lang.IRunnable mLongPressRunnable; 
		Java.Lang.IRunnable mPolylineGroupRunnable;
		
		/// <summary>
		/// Message codes handled by the MainHandler callback built in Init.
		/// </summary>
		const int WHAT_RedrawSurface_VIEW = 1;
		const int WHAT_OnTouchDown = 2;
		const int WHAT_OnTouchMove = 3;
		const int WHAT_OnTouchUp = 4;
		const int WHAT_OnPagePrevious = 5;
		const int WHAT_OnPageNext = 6;
		const int WHAT_ShowMessage = 7;
		const int WHAT_OpenFile = 8;
		const int WHAT_ResetOperationState = 9;
		const int WHAT_UpdatePageNumber = 10;

		/// <summary>
		/// Created in Init with a callback, so it runs on the looper of the thread that constructs
		/// the view. The AsyncAndWait methods rely on this to move work onto that thread.
		/// </summary>
		private Handler MainHandler;
		private AudioManager mAudioManager;
		public ClipboardManager ClipboardManager;
		/// <summary>
		/// Offscreen bitmap the size of the view that holds the rendered page. Redraw recreates it
		/// whenever it is null or recycled, which happens after OnSave and OnSizeChanged recycle
		/// it.
		/// </summary>
		private Bitmap cacheBitmap;
		private Canvas cacheCanvas;
		/// <summary>
		/// True from an eraser touch-down until the matching touch-up. Moves are only erased while
		/// it is set.
		/// </summary>
		private bool m_bErasing;
		/// <summary>
		/// Point of the last touch-down. It anchors the rubber-band selection, the long-press move
		/// threshold and the paste position.
		/// </summary>
		private PointF m_ptMouseDown;
		/// <summary>
		/// m_ptPrev is the last accepted move point and m_ptPPrev is the one before it. Pan and
		/// rotate take the delta from m_ptPrev.
		/// </summary>
		private PointF m_ptPPrev;
		private PointF m_ptPrev;
		/// <summary>
		/// Counts pending cross-thread touch requests under objlock. It is 0 when idle and 1 while
		/// one AsyncAndWait call is waiting, and a second caller throws instead of queuing.
		/// </summary>
		private int nTouchEvent;
		/// <summary>
		/// Serialized selection being dragged in share mode. It is reset to null after the drop.
		/// </summary>
		private string m_strCurrentShare;

		/// <summary>
		/// Values for modeTouch. Down sets DRAG, a second finger sets GESTURE, and a GESTURE move
		/// promotes the mode to ZOOM or ROTATE.
		/// </summary>
		private const int NONE = 0;
		private const int DRAG = 1;
		private const int GESTURE = 2;
		private const int ZOOM = 3;
		private const int ROTATE = 4;
		private int modeTouch;
		/// <summary>
		/// Finger angle and finger distance recorded when the second finger lands. Later moves are
		/// measured against them.
		/// </summary>
		private float oldRotation;
		private float oldDist = 1f;
		/// <summary>
		/// Last stretch factor applied in ZOOM mode. It is reset to 1 whenever a finger lifts.
		/// </summary>
		private float prevScale = 1f;
		private bool flag;

		/// <summary>
		/// Which part of the selected element the touch-down hit, as reported by
		/// SelectObjectOnMouseDown. OnTouchMove and OnTouchUp branch on it.
		/// </summary>
		private SvgElement.PointPosition ppCurrent = SvgElement.PointPosition.ppUndefined;
		/// <summary>
		/// Last shape tool chosen through OnLine, OnRect and the other shape methods.
		/// </summary>
		public OperationState LastShapeState = OperationState.STATE_LINE;
		/// <summary>
		/// Single Paint shared by all drawing code. Each method sets color, width, style and path
		/// effect before using it, because an earlier caller may have changed them.
		/// </summary>
		private Paint painter = new Paint() { AntiAlias = true, Dither = true, Flags = PaintFlags.AntiAlias };
		/// <summary>
		/// When true, the next Redraw repaints the whole cache bitmap. When false, only the
		/// overlays are redrawn on top of the old cache.
		/// </summary>
		private bool isNeedRedrawCatcheMap = true;
		/// <summary>
		/// Points of the current eraser stroke. It is cleared on touch-down, and accepted moves and
		/// the touch-up append to it.
		/// </summary>
		private ArrayList m_ptEraser = new ArrayList();
		private SvgFreeWriteCatch SvgFreeWriteCatchInstance = new SvgFreeWriteCatch();
		private SvgElementCreateCatch SvgElementCreateCatchInstance = new SvgElementCreateCatch();
		/// <summary>
		/// Guards nTouchEvent between the calling thread and the handler thread.
		/// </summary>
		private object objlock = new object();
		
		/// <summary>
		/// Storage folders under the SD card root, computed once when the type is initialized. Init
		/// creates the first five if they are missing.
		/// </summary>
		public static String NotePath = TelmeNix.MyActivity.FileBrowser.FileUtil.GetSDPath() + "/TelmeNix/Notes";
		public static String ProbePath = TelmeNix.MyActivity.FileBrowser.FileUtil.GetSDPath() + "/TelmeNix/Probes";
		public static String ExercisePath = TelmeNix.MyActivity.FileBrowser.FileUtil.GetSDPath() + "/TelmeNix/Exercises";
		public static String TempPath = TelmeNix.MyActivity.FileBrowser.FileUtil.GetSDPath() + "/TelmeNix/Temp";
		public static String LogPath = TelmeNix.MyActivity.FileBrowser.FileUtil.GetSDPath() + "/TelmeNix/Log";

		public static String ShareDataPath = TelmeNix.MyActivity.FileBrowser.FileUtil.GetSDPath() + "/TelmeNix/ShareData";
		/// <summary>
		/// File that StartShareDrag writes the serialized selection to. OnShareDragDrop passes its
		/// path to the drop listener.
		/// </summary>
		private static String CurrentShareFile = TelmeNix.MyActivity.FileBrowser.FileUtil.GetSDPath() + "/TelmeNix/currentShare.xml";

		/// <summary>
		/// Repeats one micro-control step while a button is held: it runs the step for the recorded
		/// button and then reposts itself on the same handler 200 ms later.
		/// </summary>
		private class TouchRunnable : Java.Lang.Object, Java.Lang.IRunnable
	     {
	    	protected View view;
			private MainView _this;
	    	/// <summary>
	    	/// Must be called before the runnable is posted, because Run uses both view and _this.
	    	/// </summary>
	    	public void setView(View view,MainView mv)
	         {
	             this.view = view;
				_this = mv;
	         }
	         public void Run()
	         {
				
	    	     _this.excuteListener(view);
	             _this.handler.PostDelayed(this,200);
	         }
	     } 
	 
	/// <summary>
	/// Drives hold-to-repeat on the micro-control buttons. Down starts the 200 ms repeat cycle and
	/// Up cancels it.
	/// </summary>
	private class microControlTouchListener : Java.Lang.Object,View.IOnTouchListener
	{
		private MainView _this;
		
		public microControlTouchListener(MainView mv)
		{
			_this = mv;
		}
		
		public bool OnTouch (View v, MotionEvent e)
		{

			switch(e.Action)
			{
				case MotionEventActions.Down:
				// One runnable is shared by all buttons, so setView switches it to whichever
				// button was pressed last.
				_this.runnable.setView(v,_this);
				_this.handler.PostDelayed(_this.runnable,200);

				break;				
			 		
				case MotionEventActions.Up:
				_this.handler.RemoveCallbacks(_this.runnable);
					break;				
			 		
				case MotionEventActions.Move:
				break;				
			}
			

			// Returning false leaves the event unconsumed, so the click listener still runs once
			// for a short tap.
			return false;
		}
	 
	}

	/// <summary>
	/// Init sets up the handler, windows and manager callbacks before the panel is built.
	/// </summary>
	public MainView (Context ctx)
	: base (ctx)
	{
		Init (ctx);	
		InitMicroControl();
	}
	
	public MainView (Context ctx, IAttributeSet attr)
	: base (ctx, attr)
	{

		Init (ctx);
		InitMicroControl();

	}
	/// <summary>
	/// Shared repeat runnable for every micro-control button.
	/// </summary>
	TouchRunnable runnable = new TouchRunnable();
	
	/// <summary>
	/// Builds the panel only once. Each action button gets a click listener for a single step
	/// followed by a redraw, and a touch listener for repeating while held. The close button only
	/// drags the panel, because the ctrl_close case in excuteListener does nothing.
	/// </summary>
	private void InitMicroControl()
	{
		if(controlLayout ==null)
		{
			 LayoutInflater inflater = LayoutInflater.From(this.Context);
             controlLayout = (RelativeLayout) inflater.Inflate(Resource.Layout.microcontrol, null);
             ImageButton ibClose = (ImageButton) controlLayout.FindViewById(Resource.Id.ctrl_close);   
             
             OnClickListener mOnClickListener =new OnClickListener(MicroControlClick);
            
             microControlTouchListener _mControlTouchListener =new microControlTouchListener(this);
			
			View controlLeft  =  (ImageButton) controlLayout.FindViewById(Resource.Id.ctrl_direction_left);
			ImageButton controlRight = (ImageButton) controlLayout.FindViewById(Resource.Id.ctrl_direction_right);
			ImageButton controlTop = (ImageButton) controlLayout.FindViewById(Resource.Id.ctrl_direction_top);
			ImageButton controlBottom = (ImageButton) controlLayout.FindViewById(Resource.Id.ctrl_direction_bottom);
				
			ImageButton controlZoomUp = (ImageButton) controlLayout.FindViewById(Resource.Id.ctrl_graph_size_up);
			ImageButton controlZoomDown = (ImageButton) controlLayout.FindViewById(Resource.Id.ctrl_graph_size_down);
			
			ImageButton controlRotateLeft = (ImageButton) controlLayout.FindViewById(Resource.Id.ctrl_graph_rotate_left);
			ImageButton controlRotateRight = (ImageButton) controlLayout.FindViewById(Resource.Id.ctrl_graph_rotate_right);
			ImageButton controlMoveFirst = (ImageButton) controlLayout.FindViewById(Resource.Id.ctrl_graph_move_first);
			ImageButton controlMoveBack = (ImageButton) controlLayout.FindViewById(Resource.Id.ctrl_graph_move_back);
			ImageButton controlCopy = (ImageButton) controlLayout.FindViewById(Resource.Id.ctrl_edit_copy);
			
		
			
			controlLeft.SetOnClickListener(mOnClickListener);
			controlLeft.SetOnTouchListener(_mControlTouchListener);			

			controlRight.SetOnClickListener(mOnClickListener);
			controlRight.SetOnTouchListener(_mControlTouchListener);
			
			controlTop.SetOnClickListener(mOnClickListener);
			controlTop.SetOnTouchListener(_mControlTouchListener);
		
			controlBottom.SetOnClickListener(mOnClickListener);
			controlBottom.SetOnTouchListener(_mControlTouchListener);
		
			controlZoomUp.SetOnClickListener(mOnClickListener);
			controlZoomUp.SetOnTouchListener(_mControlTouchListener);
			
			controlZoomDown.SetOnClickListener(mOnClickListener);
			controlZoomDown.SetOnTouchListener(_mControlTouchListener);					    
	
			controlRotateLeft.SetOnClickListener(mOnClickListener);
			controlRotateLeft.SetOnTouchListener(_mControlTouchListener);
			
			controlRotateRight.SetOnClickListener(mOnClickListener);
			controlRotateRight.SetOnTouchListener(_mControlTouchListener);  	
			    	
			controlMoveFirst.SetOnClickListener(mOnClickListener);
			controlMoveFirst.SetOnTouchListener(_mControlTouchListener);
			
			
			controlMoveBack.SetOnClickListener(mOnClickListener);
			controlMoveBack.SetOnTouchListener(_mControlTouchListener);
			    			    
		    controlCopy.SetOnClickListener(mOnClickListener);
		    controlCopy.SetOnTouchListener(_mControlTouchListener);

		    // Moves the panel window with the finger. On Move the window origin becomes the raw
		    // finger position minus twice the offset recorded on Down; for example, a Down at
		    // local x 10 followed by a raw x of 300 gives X = 280.
		    ibClose.Touch += (o, e) => {
				
				controlLayoutX = e.Event.RawX;
				controlLayoutY = e.Event.RawY;
				MotionEventActions m = e.Event.Action;
				switch(m)
				{
					case MotionEventActions.Down :
					controlLayoutStartX = e.Event.GetX();
					controlLayoutStartY = e.Event.GetY();
				

					
					break;				
			 		
					case MotionEventActions.Move:

				// wmControlParams is already set here, since the panel can only be touched after
				// createControlWindow has added it.
				wmControlParams.X = (int)(controlLayoutX - 2*controlLayoutStartX);
				wmControlParams.Y = (int)(controlLayoutY - 2*controlLayoutStartY);		
				windowManager.UpdateViewLayout( controlLayout, wmControlParams); //刷新显示	
				break;				
			 		
					case MotionEventActions.Up:

					controlLayoutStartX = controlLayoutStartY = 0;
					break;				
				}
			
			};
		}
			
	}


	/// <summary>
	/// Shows the micro-control panel at the view's right edge, at the top of the screen, and not
	/// focusable so it does not take keyboard focus.
	/// </summary>
	public void createControlWindow()
	{
		if (windowManager==null)
		{
			windowManager = (IWindowManager)Context.GetSystemService("window");
		}	
		if(wmControlParams == null)
		{
				wmControlParams = new WindowManagerLayoutParams();
                wmControlParams.Type = WindowManagerTypes.SystemAlert;
                wmControlParams.Format = Format.Rgba8888;
                wmControlParams.Gravity = GravityFlags.Left|GravityFlags.Top;
                wmControlParams.Flags = WindowManagerFlags.NotFocusable;
                wmControlParams.X = Width;
                wmControlParams.Y = 0;
                wmControlParams.Width = WindowManagerLayoutParams.WrapContent;
				wmControlParams.Height = WindowManagerLayoutParams.WrapContent;
		}
		
		// isOpenControl stops the same panel view from being added to the window manager a second
		// time.
		if(!isOpenControl)
		{
			windowManager.AddView(controlLayout, wmControlParams); 
			isOpenControl =true;
		}
		
		
	}
	
	/// <summary>
	/// Maps a panel button id to one fixed step: a 5 px pan, a 1.05 or 0.95 stretch, a 0.2 rotation
	/// either way, a z-order change or a copy. It is called once per click and once per repeat
	/// tick.
	/// </summary>
	public void excuteListener(View v)
	{
		switch (v.Id)
		{
			case Resource.Id.ctrl_direction_left:
				moveGraphic(-5,0);
			break;
			case Resource.Id.ctrl_direction_right:
				moveGraphic(5,0);
			break;
			case Resource.Id.ctrl_direction_top:
				moveGraphic(0,-5);
			break;
			case Resource.Id.ctrl_direction_bottom:
				moveGraphic(0,5);
			break;
			case Resource.Id.ctrl_graph_size_up:
				modifyGraphic(1.05f);
			break;
			case Resource.Id.ctrl_graph_size_down:
				modifyGraphic(0.95f);
			break;
			case Resource.Id.ctrl_graph_rotate_left:
				modifyGraphicRotate(-0.2);
			break;
			case Resource.Id.ctrl_graph_rotate_right:
				modifyGraphicRotate(0.2);
			break;
			case Resource.Id.ctrl_graph_move_first:
				Element_MoveUpLevel();
			break;
			case Resource.Id.ctrl_graph_move_back:
				Element_MoveDownLevel();
			break;
			case Resource.Id.ctrl_edit_copy:
				Element_Copy();
			break;
			case Resource.Id.ctrl_close:
			break;
		}
	}
	
	/// <summary>
	/// Clones each selected element into its own parent inside the current document.
	/// </summary>
	void Element_Copy()
	{
		foreach (int iElement in SvgManager.Instance.CurrentListIdOfSelectedObjects)
		{
			SvgElement svgElement = SvgManager.Instance.CurrentSvgDocument.GetSvgElement(iElement);
			SvgManager.Instance.CurrentSvgDocument.CloneElement(svgElement.Parent, svgElement);
		}
	}
	
	/// <summary>
	/// Applies the document's ElementPositionUp to each selected element in list order. The
	/// ctrl_graph_move_back button calls this.
	/// </summary>
	void Element_MoveDownLevel()
	{
		foreach (int iElement in SvgManager.Instance.CurrentListIdOfSelectedObjects)
		{
			SvgElement svgElement = SvgManager.Instance.CurrentSvgDocument.GetSvgElement(iElement);
			SvgManager.Instance.CurrentSvgDocument.ElementPositionUp(svgElement);
		}
	}
	
	/// <summary>
	/// Applies the document's ElementPositionDown to each selected element. The
	/// ctrl_graph_move_first button calls this.
	/// </summary>
	void Element_MoveUpLevel()
	{
		foreach (int iElement in SvgManager.Instance.CurrentListIdOfSelectedObjects)
		{
			SvgElement svgElement = SvgManager.Instance.CurrentSvgDocument.GetSvgElement(iElement);
			SvgManager.Instance.CurrentSvgDocument.ElementPositionDown(svgElement);
		}
	}
	void modifyGraphicRotate(double v)
	{
		SvgManager.Instance.ProcessRotate0((float)v);

	}
	
	void modifyGraphic(float v)
	{
		SvgManager.Instance.ProcessStretch0(v,v);

	}
	
	void moveGraphic(int v1,int v2)
	{
		SvgManager.Instance.ProcessPan(v1,v2);
	}
	/// <summary>
	/// Click path for a panel button: one step, then a full redraw.
	/// </summary>
	void MicroControlClick (View v)
	{
		excuteListener(v);
		SyncSurface();	
	}

	/// <summary>
	/// Opens the file browser for note files under NotePath. The chosen path comes back in
	/// OnActivityResult under REQUEST_CODE_LOCAL_TBK, which calls Open.
	/// </summary>
	private void _Open()
	{
		Intent intent = new Intent(this.Context,typeof(FileBrowser));
		intent.PutExtra("_fileAllSize", 2000000L);
		intent.PutExtra("_filePath", NotePath);
		intent.PutExtra("_fileType", FileBrowser.FILE_BROWSER_FILE_TYPE_TBK);
		MainActivity.Instance.StartActivityForResult(intent,REQUEST_CODE_LOCAL_TBK);
	}
	
	/// <summary>
	/// Starts with zero permits, so Acquire blocks until Open's completion callback releases it.
	/// </summary>
	Semaphore semaOpen = new Semaphore (0);
	/// <summary>
	/// Blocks the caller until the handler thread has opened the file. It must not run on the
	/// handler's own thread, because that thread would then wait for a message it can never
	/// process.
	/// </summary>
	public void OpenAsyncAndWait (String strFile)
	{
		
		MainHandler.SendMessage (MainHandler.ObtainMessage (WHAT_OpenFile,strFile));
		semaOpen.Acquire();
	}

	/// <summary>
	/// Installs the completion callback before starting the load, so it is in place whichever
	/// thread completes the open.
	/// </summary>
	public void Open(String strFile, bool bFromSyncEdit = false)
	{		
		SvgManager.Instance.OnOpenComplete = () => {
			SyncSurface();
			MainHandler.SendMessage(MainHandler.ObtainMessage(WHAT_UpdatePageNumber));
			// Only the handler path passes true, and that path is the only one with a thread
			// waiting in OpenAsyncAndWait.
			if (bFromSyncEdit)
				semaOpen.Release();
			
			// Setting this clip also triggers the clipboard listener from Init. No label branch
			// matches, so the listener ignores it.
			ClipboardManager.PrimaryClip = ClipData.NewPlainText(Intent_StartOK_Key,"OK");
			LogUtil.Log2File("OpenDocument Sent OK Message");
			
		};
		// Screen size is stored before Open so the manager can use it while loading.
		SvgManager.ScreenWidth = MainActivity.getScreenWidth(MainActivity.Instance.ApplicationContext);
		SvgManager.ScreenHeight = MainActivity.getScreenHeight(MainActivity.Instance.ApplicationContext);
		SvgManager.Instance.Open(strFile);
	}

	/// <summary>
	/// Hides the panel, then opens the file browser. If the document has unsaved changes it first
	/// asks whether to save or discard; choosing save passes _Open as the save callback, so the
	/// browser opens after saving finishes.
	/// </summary>
	public void OnOpen()
	{
		HideMiniControlLayout ();
		if (SvgManager.Instance.IsDirty == true)
		{
		AlertDialog.Builder dialog = new AlertDialog.Builder(this.Context);
		dialog.SetTitle(Resource.String.tile_save);
		dialog.SetMessage(this.Context.GetString(Resource.String.tip_is_save));
		dialog.SetPositiveButton(this.Context.GetString(Resource.String.tip_btn_save), (o, e) => {
			OnSave (false, _Open);
		});
		dialog.SetNegativeButton(this.Context.GetString(Resource.String.tip_btn_discard), (o, e) => {
			_Open();
		});
		dialog.Show ();
		}
		else
		{
			_Open();
		}
	


	}

	/// <summary>
	/// Confirmation popup one third of the screen in each dimension. For exitType 0 OK finishes the
	/// activity, for 1 it runs the save callback, and for 2 it deletes the target and saves over
	/// it. Cancel runs the save callback as well, so a pending open or exit still continues.
	/// </summary>
	public void ShowPopupWindowExit(int exitType,String targetFilePath)
	{
		//获取屏幕高度和宽度
		DisplayMetrics metrics = new DisplayMetrics(); 
		windowManager.DefaultDisplay.GetMetrics(metrics); 
		int width = metrics.WidthPixels / 3; 
		int height = metrics.HeightPixels /3;
		//加载布局
		View layout = LayoutInflater.From(this.Context).Inflate(Resource.Layout.exitpopcfm, null); 

		PopupWindow exitPopupWindow = new TRACEPopupWindow(this.Context,layout, width, height); 
		exitPopupWindow.AnimationStyle = Resource.Style.PopupAnimation;  					
				
		TextView txtMessage = layout.FindViewById<TextView>(Resource.Id.txt_popup_title);
		Button btnOk = layout.FindViewById<Button>(Resource.Id.btn_yes);
		// Any other exitType leaves the layout's default title, and OK then only dismisses the
		// popup.
		switch (exitType)
		{
		case 0:
			txtMessage.Text = Resources.GetString(Resource.String.exit_nosave_tip);
			break;
		case 1:
			txtMessage.Text = Resources.GetString(Resource.String.exit_save_tip);
			break;
		case 2:
			txtMessage.Text = Resources.GetString(Resource.String.exit_overwrite_tip);
			break;
		}
		btnOk.SetOnClickListener (new OnClickListener ((v) =>
		{
			if (exitPopupWindow != null) {
				exitPopupWindow.Dismiss ();
			}
			switch (exitType)
			{
			case 0:
					MainActivity.Instance.Finish();
			break;
			case 1:
				if (SvgManager.Instance.OnSaveComplete != null) {
					SvgManager.Instance.OnSaveComplete ();
				}
			break;
			case 2:
					// The old file is deleted first, so an existing file does not stop the save
					// from writing the target path.
					System.IO.File.Delete(targetFilePath);
					SvgManager.Instance.Save(targetFilePath);
			break;
			}
			
		}
		));	

		Button btnCancel = layout.FindViewById<Button>(Resource.Id.btn_no);		
		btnCancel.SetOnClickListener (new OnClickListener ((v) =>
			{
			    exitPopupWindow.Dismiss(); 
				
				if (SvgManager.Instance.OnSaveComplete != null) {
					SvgManager.Instance.OnSaveComplete ();
				}
			}
		));			
		exitPopupWindow.ShowAtLocation(layout, GravityFlags.Center , 0, 0);	
	}

	/// <summary>
	/// Asks for a note name. The default is the notes string followed by the number of existing
	/// note files plus one; for example, three existing files give index 4.
	/// </summary>
	public void ShowSavePopupWindow()
	{
		//获取屏幕高度和宽度
		DisplayMetrics metrics = new DisplayMetrics(); 
		windowManager.DefaultDisplay.GetMetrics(metrics); 
		int width = metrics.WidthPixels / 3; 
		int height = metrics.HeightPixels /3;
		//加载布局
		View layout = LayoutInflater.From(this.Context).Inflate(Resource.Layout.saveconfirm, null); 

		popupWindow = new TRACEPopupWindow(this.Context,layout, width, height); 
		popupWindow.AnimationStyle = Resource.Style.PopupAnimation;  					
				
		TextView txtMessage = layout.FindViewById<TextView>(Resource.Id.txt_popup_title);
		txtMessage.Text = Resources.GetString(Resource.String.save_file_dlg);		
		
		EditText etFileName = layout.FindViewById<EditText>(Resource.Id.dirNameEdit);
		List<TelmeNix.MyActivity.FileBrowser.FileInfo> fileLists = FileActivityHelper.GetFiles(MainActivity.Instance,MainView.NotePath, FileBrowser.FILE_BROWSER_FILE_TYPE_TBK);
		int index = 1;
		if (fileLists!=null &&  fileLists.Count > 0)
		{
			index = fileLists.Count +1;
		}
		String fileName = Resources.GetString(Resource.String.notes) + index;
		etFileName.Text = fileName;		

		Button btnOk = layout.FindViewById<Button>(Resource.Id.btn_yes);
		Button btnCancel = layout.FindViewById<Button>(Resource.Id.btn_no);		
		btnOk.SetOnClickListener (new OnClickListener ((v) =>
		{
			string key = etFileName.Text;
			// An empty name does nothing, and the dialog stays open.
			if (key != null && key.Length >0) 
			{
				if (popupWindow != null) {
					popupWindow.Dismiss ();
				}				
				
				// Names are saved under NotePath with the .tbk extension. An existing file is not
				// overwritten until the overwrite popup is confirmed.
				String targetFilePath = MainView.NotePath + Java.IO.File.Separator + key + ".tbk";
				if (System.IO.File.Exists(targetFilePath))
				{
					ShowPopupWindowExit(2, targetFilePath);
				}else{
					
					SvgManager.Instance.Save(targetFilePath);
				}
				
			}
		}
		));	
		// Cancel still runs the save callback, so a caller waiting to open another file proceeds
		// without saving.
		btnCancel.SetOnClickListener (new OnClickListener ((v) =>
			{
				popupWindow.Dismiss(); 
				if (SvgManager.Instance.OnSaveComplete != null) {
					SvgManager.Instance.OnSaveComplete ();
				}
			}
		));	
			

		popupWindow.ShowAtLocation(layout, GravityFlags.Center , 0, 0); 
	}	

		

		/// <summary>
		/// Default save callback. For probe, resource and exercise launches it returns the saved
		/// path to the caller as the result and then ends the process. For default launches it does
		/// nothing.
		/// </summary>
		public void OnSaveComplete()
		{
			if (MainActivity.Instance.IntentType ==MainActivity.IntentType_Probe || MainActivity.Instance.IntentType ==MainActivity.IntentType_Resource || MainActivity.Instance.IntentType == MainActivity.IntentType_Exercise)
			{
				Intent resultIntent = new Intent();
				resultIntent.PutExtra("TB_IntentProbe_Result_File", SvgManager.Instance.FileOfDocument);
				LogUtil.Log2File(String.Format("finish Intent filename [{0}]", SvgManager.Instance.FileOfDocument));
				MainActivity.Instance.SetResult(Result.Ok, resultIntent);
				MainActivity.Instance.Finish();
				
				Java.Lang.JavaSystem.Exit(0);
				
			}
		}
		/// <summary>
		/// Chooses the save target by context. A document that already has a file on disk is saved
		/// in place; default launches show the name dialog; probe and exercise launches take the
		/// first unused numbered file; resource launches write to the path passed in. Each save
		/// branch recycles the cache bitmap, and Redraw rebuilds it on the next frame.
		/// </summary>
		public void OnSave(bool bSubmit = false, Action onSaved = null)
		{
			HideMiniControlLayout ();
			// The completion callback is set before any save starts, so the type-specific result
			// and exit (or the caller's onSaved) run after the file is written.
			SvgManager.Instance.OnSaveComplete = onSaved ?? OnSaveComplete;
			// The size is filled in only when it is still unset, so values already set by Open are
			// kept.
			if (SvgManager.ScreenWidth == 0)
				SvgManager.ScreenWidth = MainActivity.getScreenWidth(MainActivity.Instance.ApplicationContext);
			if (SvgManager.ScreenHeight == 0)
				SvgManager.ScreenHeight = MainActivity.getScreenHeight(MainActivity.Instance.ApplicationContext);
			
			if (SvgManager.Instance.FileOfDocument != null && System.IO.File.Exists(SvgManager.Instance.FileOfDocument) )
			{
				// Resource launches that ask for a thumbnail get a PNG of the first page saved
				// next to the document, before the document itself is saved.
				if (MainActivity.Instance.IntentType == MainActivity.IntentType_Resource && MainActivity.Instance.IntentResource_Argument_Thumb) {
					SaveSvgDocThumb (SvgManager.Instance.GetPageSvgDoc (0), SvgManager.Instance.FileOfDocument + ".Png");
				}
				SvgManager.Instance.Save(SvgManager.Instance.FileOfDocument);
				LogUtil.Log2File(String.Format("Save To File {0}" , SvgManager.Instance.FileOfDocument));
				LogUtil.Log2File("saved  "+SvgManager.Instance.FileOfDocument);
				cacheBitmap.Recycle ();
				return;
			}
			if(MainActivity.Instance.IntentType == MainActivity.IntentType_Default)
			{
				ShowSavePopupWindow();
				return;
			}
			if(MainActivity.Instance.IntentType == MainActivity.IntentType_Probe)
			{
				// Probes the numbered names in order. For example, if Probe0.tbk and Probe1.tbk
				// exist, the save goes to Probe2.tbk.
				int i = 0;
				String strFile = ProbePath + "/Probe"+i+".tbk";
				while (System.IO.File.Exists(strFile)) 
				{
					i++;
					strFile = ProbePath + "/Probe"+i+".tbk";
				}
				SvgManager.Instance.Save(strFile);
				
				LogUtil.Log2File(String.Format("Save To File {0}" , strFile));
				cacheBitmap.Recycle ();
				return;
			}
			if(MainActivity.Instance.IntentType == MainActivity.IntentType_Resource)
			{
				if (MainActivity.Instance.IntentResource_Argument_Thumb) {
					SaveSvgDocThumb (SvgManager.Instance.GetPageSvgDoc (0), MainActivity.Instance.IntentResource_Argument_Document + ".Png");
				}
				SvgManager.Instance.Save (MainActivity.Instance.IntentResource_Argument_Document);
				LogUtil.Log2File(String.Format("SvgManager.Instance.FileOfDocument Thumb= {0} ",MainActivity.Instance.IntentResource_Argument_Document));
				cacheBitmap.Recycle ();
				return;
			}
			if(MainActivity.Instance.IntentType == MainActivity.IntentType_Exercise)
			{
				// Same numbering as the probe branch: the first ExerciseN.tbk that does not exist
				// is used.
				int i = 0;
				String strFile = ExercisePath + "/Exercise"+i+".tbk";
				while (System.IO.File.Exists(strFile)) 
				{
					i++;
					strFile = ExercisePath + "/Exercise"+i+".tbk";
				}
				LogUtil.Log2File(String.Format("Save To File {0}" , strFile));
				SvgManager.Instance.Save(strFile);
				cacheBitmap.Recycle ();
				return;
			}
		}
		
		/// <summary>
		/// Removes the panel only if it was added, then clears the flag either way so
		/// createControlWindow can add it again.
		/// </summary>
		private		void  HideMiniControlLayout()
		{
				if (isOpenControl)
				{

					windowManager.RemoveView(controlLayout);
				}
				isOpenControl =false;


		}

		/// <summary>
		/// Posts the reset so it runs on the handler thread. There the activity state is reset and
		/// the view returns to mouse mode.
		/// </summary>
		public void ResetOpeartionStateAsync()
		{
			MainHandler.SendMessage (MainHandler.ObtainMessage (WHAT_ResetOperationState));
		}
		/// <summary>
		/// Collapses the previous points onto the last touch-down, so DrawSelectRect has a
		/// zero-size rectangle to draw rather than an old one.
		/// </summary>
		public void OnMouse()
		{
				SvgManager.Instance.CurrentOperationState = OperationState.STATE_MOUSE;
			
				m_ptPrev = m_ptPPrev = m_ptMouseDown;

		}
		
		/// <summary>
		/// The regular pen uses the brush-line state. OnTouchDown, OnTouchMove and OnTouchUp treat
		/// that state the same way as the polyline state.
		/// </summary>
		public void OnPen(bool bFromSyncEdit = false)
		{
				SvgManager.Instance.CurrentOperationState = OperationState.STATE_BRUSH_LINE;
				SvgManager.Instance.CurrentPenType = PenType.PenType_Regular;
		}
		
		/// <summary>
		/// The painter settings made here only last until DrawCurrentPolylines or the next pen
		/// touch-down sets color and style again.
		/// </summary>
		public void OnBrushPen()
		{
			
			SvgManager.Instance.CurrentOperationState = OperationState.STATE_MODEPOLYLINE;
			SvgManager.Instance.CurrentPenType = PenType.PenType_Brush;
			
				painter.Color = Color.Red;
				painter.StrokeCap = Paint.Cap.Round;
				painter.StrokeJoin = Paint.Join.Round;
				painter.SetStyle(Paint.Style.Stroke);
		}
		
		
		public void OnLinePen()
		{
				SvgManager.Instance.CurrentOperationState = OperationState.STATE_MODEPOLYLINE;
				SvgManager.Instance.CurrentPenType = PenType.PenType_Line;
		}
		
		public void OnEraser(bool bFromSyncEdit = false)
		{
				SvgManager.Instance.CurrentOperationState = OperationState.STATE_ERASER;
		}
		
	
		
		/// <summary>
		/// Shape tools record LastShapeState. Their touches fall through to AddElementToOperate in
		/// OnTouchDown and to the stretch and end calls in the final branches of OnTouchMove and
		/// OnTouchUp.
		/// </summary>
		public void OnLine()
		{
				SvgManager.Instance.CurrentOperationState = OperationState.STATE_LINE;
			LastShapeState = SvgManager.Instance.CurrentOperationState;
		}
		
		public void OnTriangle()
		{
				SvgManager.Instance.CurrentOperationState = OperationState.STATE_TRIANGLE;
			LastShapeState = SvgManager.Instance.CurrentOperationState;

		}
				
		public void OnTrapezia()
		{
				SvgManager.Instance.CurrentOperationState = OperationState.STATE_TRAPEZIA;
			LastShapeState = SvgManager.Instance.CurrentOperationState;

		}
				
		public void OnRightAngledTriangle()
		{
				SvgManager.Instance.CurrentOperationState = OperationState.STATE_RIGHT_ANGLED_TRIANGLE;
			LastShapeState = SvgManager.Instance.CurrentOperationState;

		}
				
		public void OnEllipse()
		{
				SvgManager.Instance.CurrentOperationState = OperationState.STATE_ELLIPSE;
			LastShapeState = SvgManager.Instance.CurrentOperationState;

		}
				
		public void OnRect()
		{
				SvgManager.Instance.CurrentOperationState = OperationState.STATE_RECT;
			LastShapeState = SvgManager.Instance.CurrentOperationState;

		}
		
		/// <summary>
		/// Launches the photo browser. The chosen path is inserted in OnActivityResult under
		/// REQUEST_CODE_LOCAL_IMAGE, and the tool switches to mouse mode straight away without
		/// waiting for the result.
		/// </summary>
		public void OnInsertImage()
		{
			Intent intent = new Intent(this.Context,typeof(FileBrowser));
			intent.PutExtra("_fileAllSize", 2000000L);
			intent.PutExtra("_fileType", FileBrowser.FILE_BROWSER_FILE_TYPE_PHOTO);
			MainActivity.Instance.StartActivityForResult(intent,REQUEST_CODE_LOCAL_IMAGE);
			
			SvgManager.Instance.CurrentOperationState = OperationState.STATE_MOUSE;
		}
		
		/// <summary>
		/// Launches the camera activity. OnActivityResult reads the photo from
		/// MainActivity.CameraBitmap rather than from the result intent.
		/// </summary>
		public void OnCamera()
		{
			Intent intent = new Intent(this.Context,Java.Lang.Class.FromType(typeof(CameraPreview)));
			intent.PutExtra("type", CameraPreview.TYPE_TAKE_PHOTO);
			MainActivity.Instance.StartActivityForResult(intent,REQUEST_CODE_CAMERA);
			LogUtil.Log2File("StartCamera");
			SvgManager.Instance.CurrentOperationState = OperationState.STATE_MOUSE;
		}
		
		public void OnVideo()
		{

		}
		
		/// <summary>
		/// Places the activity's video view over the element's bounds. The rectangle is in view
		/// coordinates, so the view's Left and Top are added to get margins inside the parent.
		/// </summary>
		private void ShowVideoView(RectangleF rect, string strPath)
		{
			MainActivity.Instance.VideoView.Visibility = ViewStates.Visible;
			ViewGroup.MarginLayoutParams layout = (ViewGroup.MarginLayoutParams)MainActivity.Instance.VideoView.LayoutParameters;
			
			
			layout.LeftMargin = (int)(Left+rect.Left);
			layout.TopMargin = (int)(Top+ rect.Top);
			layout.Width = (int)rect.Width;
			layout.Height = (int)rect.Height;
			
			MainActivity.Instance.VideoView.RequestLayout();
			MainActivity.Instance.VideoView.BringToFront();
			
			MainActivity.Instance.VideoView.Play(strPath);
			mPlayingVideo = true;
		}
		
		/// <summary>
		/// Stops playback and hides the player, then brings this view to the front again, followed
		/// by the toolbar and the page number so they stay above it.
		/// </summary>
		private void HideVideoView()
		{
			MainActivity.Instance.VideoView.Stop();
			mPlayingVideo = false;
			MainActivity.Instance.VideoView.Visibility = ViewStates.Gone;
			BringToFront();
			MainActivity.Instance.ToolbarViewer.BringToFront();
			MainActivity.Instance.PageNoViewer.BringToFront();
		}
		
		/// <summary>
		/// Opens the floating text editor. On the first call it creates and adds the window; on
		/// later calls it only moves it. For an existing element it copies the size, color, style
		/// and text into the editor and hides the element, so the canvas does not show the text
		/// twice while it is being edited.
		/// </summary>
		private void ShowTextEdit(SvgText svgText = null)
		{
			SvgManager.Instance.CurrentOperationState = OperationState.STATE_TEXT;
			if (m_EditText == null)
			{
				LayoutInflater inflater = LayoutInflater.From(this.Context);
				m_EditText = (EditText)inflater.Inflate(Resource.Layout.wrapper_gpp_edittext, null);
				
				m_EditText.SetPadding(MainActivity.Instance.leftPanel.Width + 2, 0,0,0);
				
				if (svgText != null)
				{
					// The new window starts at the element's horizontal center, shifted right by
					// the left panel width plus 2 px. Y is the element's top edge offset by the
					// view's Top.
					wmEditParams.X = (int)(MainActivity.Instance.leftPanel.Width + 2 + svgText.XCenter);
					wmEditParams.Y = (int)(Top + svgText.YCenter - svgText.HeightValue / 2);
					m_EditText.TextSize = SvgDoc.ParseFloat(svgText.FontSize);
				}
				else
				{
					wmEditParams.X = MainActivity.Instance.leftPanel.Width + 2;
					wmEditParams.Y = Top + 100;
				}

				// The window stretches from its origin to the view's right and bottom edges.
				wmEditParams.Width = Width - wmEditParams.X;
				wmEditParams.Height = Height - wmEditParams.Y;

				m_EditText.SetOnEditorActionListener (new EditorActionListener());
				m_EditText.AddTextChangedListener(new EditTextListener(this,m_EditText));
				m_EditText.SetOnTouchListener(new EditTextListener(this,m_EditText));
		    	
				windowManager.AddView(m_EditText, wmEditParams);
			}
			else
			{
				if (svgText != null)
				{
					// When the window is reused, its X is the element's right edge rather than its
					// center.
					wmEditParams.X = (int)(MainActivity.Instance.leftPanel.Width + 2 + svgText.XCenter + svgText.WidthValue / 2);
					wmEditParams.Y = (int)(Top + svgText.YCenter - svgText.HeightValue / 2);
				}
				else
				{
					wmEditParams.X = Left + 100;
					wmEditParams.Y = Top + 100;
				}
				wmEditParams.Width = Width - wmEditParams.X;
				wmEditParams.Height = Height - wmEditParams.Y;
				windowManager.UpdateViewLayout(m_EditText, wmEditParams);
			}
			
			
			if (svgText!=null)
			{
				String pt="pt";
				// TrimEnd with the characters of "pt" strips any trailing p or t characters, so a
				// size of "24pt" parses as 24.
				float fontsize = SvgDoc.ParseFloat(svgText.FontSize.TrimEnd(pt.ToCharArray()));
				m_EditText.SetTextSize(ComplexUnitType.Pt, fontsize);
				m_EditText.SetTextColor(Color.Argb(255, svgText.Fill.R, svgText.Fill.G, svgText.Fill.B));

				if(svgText.FontStyle ==SvgFontStyle.Italic && svgText.FontWeight == SvgFontWeight.Bold)
				{
					m_EditText.Typeface = Typeface.Create(svgText.FontFamily,TypefaceStyle.BoldItalic);
				}else if(svgText.FontStyle ==SvgFontStyle.Italic){
					m_EditText.Typeface = Typeface.Create(svgText.FontFamily,TypefaceStyle.Italic);
				}else if(svgText.FontWeight == SvgFontWeight.Bold){
					m_EditText.Typeface = Typeface.Create(svgText.FontFamily,TypefaceStyle.Bold);
				}else{
					m_EditText.Typeface = Typeface.Create(svgText.FontFamily,TypefaceStyle.Normal);
				}

				// Rebuilds multi-line text by appending each tspan's value. A newline is added
				// when the next span sits lower and the current one does not already end in a
				// newline.
				for (SvgElement child = svgText.Child; child != null; child = child.Next)
				{
					// yPre is declared inside the loop, so each check compares the next span's
					// yPos with 1.
					float yPre = 0;
					if (child.ElementType == SvgElement.SvgElementType.typeTSpan)
					{
						SvgTSpan tSpan= (SvgTSpan)child;
						String sStr = tSpan.ElementValue;
						SvgTSpan tSpanNext = (SvgTSpan)child.Next;
						if (tSpanNext!=null && tSpanNext.yPos > yPre + 1 && !(tSpan.ElementValue.EndsWith("\n")) )
						{
							sStr+="\n";
							yPre = tSpan.yPos;
						}
						m_EditText.Append(sStr);
					}
				}
			}
			else
			{
				// New text takes the manager's current text size, stroke color and font.
				m_EditText.SetTextSize(ComplexUnitType.Pt, SvgManager.Instance.TextSize);
				m_EditText.SetTextColor(Color.Argb(255, SvgManager.Instance.StrokeColor.R, SvgManager.Instance.StrokeColor.G, SvgManager.Instance.StrokeColor.B));
				m_EditText.SetTypeface(Typeface.Create(SvgManager.Instance.TextFamily,SvgManager.Instance.TextTypeface), SvgManager.Instance.TextTypeface);
			}
			
			m_EditText.RequestFocus();
			OpenInputKeyboard( true);
		
			// The element is remembered so that UpdateText can replace its children when editing
			// closes.
			if (svgText!=null)
			{
				mCurrentSvgText = svgText;
				svgText.Visible = false;
			}
		}
		
		/// <summary>
		/// Moves the editor to the tapped point, which is converted to screen position by adding
		/// the view's Left and Top. It shrinks the window to the remaining area, reopens the
		/// keyboard and marks the document dirty.
		/// </summary>
		private void UpdateTextEdit(int x, int y)
		{
			wmEditParams.X = Left + x;  
            wmEditParams.Y = Top + y;  
                         
            wmEditParams.Width = Width - x;  
            wmEditParams.Height = Height - y;  
            windowManager.UpdateViewLayout(m_EditText, wmEditParams);
            OpenInputKeyboard( true);
            
			SvgManagerInstance.IsDirty = true;
		}
		
		/// <summary>
		/// Commits the edited text and closes the editor. The keyboard is hidden while the editor
		/// is still attached, because hiding it needs the editor's window token. The field is then
		/// reset to null so the next text tap creates a new editor.
		/// </summary>
		private void CloseAndUpdateText()
		{
			if (m_EditText == null)
			{
				return ;
			}
			UpdateText();
			mCurrentSvgText = null;
			OpenInputKeyboard( false);
			windowManager.RemoveView(m_EditText);
			
			m_EditText = null;
			SyncSurface();
		}
		
		/// <summary>
		/// Writes the editor content into an SVG text element. An edited element first loses all
		/// its tspans; otherwise a new element is created at the editor position converted back to
		/// view coordinates. Each line of input becomes one tspan, and the bounds are recomputed
		/// from the children.
		/// </summary>
		private SvgText UpdateText()
		{
			SvgText svgText = mCurrentSvgText;
			if (svgText != null)
			{
				SvgElement child = svgText.Child;
				while (child != null)
				{
					// Next is saved before the delete because DeleteElement unlinks the child.
					SvgElement backup = child.Next;
					SvgManager.Instance.CurrentSvgDocument.DeleteElement(child);
					child = backup;
				}
			}
			else
			{
				svgText = SvgManager.Instance.AddText( new Point(wmEditParams.X - MainActivity.LeftOffset, wmEditParams.Y - Top), null);
			}
			
			// Split always returns at least one element, so empty input still produces one empty
			// tspan.
			String[] lines = m_EditText.Text.Split('\n');
			if (lines != null && lines.Length > 0)
			{
				for (int i = 0; i < lines.Length; i++)
				{
		    		SvgTSpan svgTSpan =	SvgManager.Instance.CurrentSvgDocument.AddTSpan(svgText);
		    		svgTSpan.FontFamily = svgText.FontFamily;
		    		svgTSpan.FontSize = SvgDoc.ParseFloat(svgText.FontSize).ToString();
		    		svgTSpan.FontStyle = svgText.FontStyle;
		    		svgTSpan.FontWeight = svgText.FontWeight;
		    		svgTSpan.Underline = svgText.Underline;
		    		svgTSpan.Fill = svgText.Fill;
		    		svgTSpan.X = "0";
		    		svgTSpan.Y = ((m_EditText.LineHeight*(i+1) -(m_EditText.LineHeight-20))).ToString();
		    		svgTSpan.ElementValue = lines[i];
		    		svgTSpan.FinishEleAttr();
				}
				svgText.UpdateBoundingFromChildren();
				svgText.Visible = true;
			}
			return svgText;
		}
		
		public void OnText()
		{
			SvgManager.Instance.CurrentOperationState = OperationState.STATE_TEXT;
		}
		
		private void UpdatePage()
		{
			GUIDCollection guidc = new GUIDCollection();
			guidc.GUIDList = SvgManager.Instance.GuidListOfDocuments;
			guidc.GUIDExtra = SvgManager.Instance.CurrentSvgDocument.GUID.ToString();

		}
						
		/// <summary>
		/// Blocks the caller until the handler thread has switched to the previous page. The
		/// handler also sets CanShot after the switch.
		/// </summary>
		public void OnPrevPageAsyncAndWait()
		{
			MainHandler.SendMessage(MainHandler.ObtainMessage(WHAT_OnPagePrevious));
			semaPageChanged.Acquire();
		}

		/// <summary>
		/// Changes page, refreshes the page number and redraws. It releases semaPageChanged only
		/// when called from the handler, where a caller is waiting.
		/// </summary>
		public void OnPrevPage(bool bFromSyncEdit = false)
		{
			    Int32 nIndex = SvgManager.Instance.CurrentSvgDocumentIndex;
				SvgManager.Instance.OnPrevPage();
				UpdatePageNumber();
			    SyncSurface();
				if (bFromSyncEdit)
					semaPageChanged.Release();
		}

		/// <summary>
		/// Skips posting if an update is already queued, so bursts of requests collapse into one
		/// refresh.
		/// </summary>
		public void UpdatePageNumberAsync()
		{
			if (MainHandler.HasMessages(WHAT_UpdatePageNumber) == false) {
				MainHandler.SendMessage (MainHandler.ObtainMessage (WHAT_UpdatePageNumber)); 
			}
		}

		public void UpdatePageNumber()
		{
			MainActivity.Instance.UpdatePageNumber ();
		}

		/// <summary>
		/// A single zero-permit semaphore serves both page directions. Each AsyncAndWait call waits
		/// for exactly one Release from the handler side.
		/// </summary>
		Semaphore semaPageChanged = new Semaphore (0);
		public void OnNextPageAsyncAndWait()
		{
			MainHandler.SendMessage(MainHandler.ObtainMessage(WHAT_OnPageNext));
			semaPageChanged.Acquire();
		}
		
				
		public void OnNextPage(bool bFromSyncEdit = false)
		{
				Int32 nIndex = SvgManager.Instance.CurrentSvgDocumentIndex;
				SvgManager.Instance.OnNextPage();
				UpdatePageNumber();
				SyncSurface();
				if (bFromSyncEdit)
					semaPageChanged.Release();
		}
		
		public void OnInsertPage()
		{
			SvgManager.Instance.OnInsertPage( -1, null);
			SyncSurface();
		}
		
		
		public void OnShare(string id,string share)
		{
		}
		
		private		ImageView mGroupShareDragImageView;
		private WindowManagerLayoutParams windowParams;
		private IGroupShareDragDropListenter stopDragListenter;
		/// <summary>
		/// Builds the drag preview window. It is neither touchable nor focusable, so touches pass
		/// through to the views below while it follows the finger.
		/// </summary>
		private void InitDragView()
		{
			viewToDrag = new ImageView(this.Context);
	        windowParamsForDrag = new WindowManagerLayoutParams();
	        windowParamsForDrag.Gravity = GravityFlags.Left | GravityFlags.Top;
	        windowParamsForDrag.Height = WindowManagerLayoutParams.WrapContent;
	        windowParamsForDrag.Width = WindowManagerLayoutParams.WrapContent;
	        windowParamsForDrag.Flags = 
	                        WindowManagerFlags.NotFocusable 
	                        | WindowManagerFlags.NotTouchable 
	                        | WindowManagerFlags.KeepScreenOn
	                        | WindowManagerFlags.LayoutInScreen;
	        windowParamsForDrag.Format = Format.Translucent;
	        windowParamsForDrag.WindowAnimations = 0;
	        windowParamsForDrag.Type = WindowManagerTypes.SystemAlert;
			viewToDrag.Visibility = ViewStates.Gone;
		}
		
		private void addDragView()
		{
			 windowManager.AddView( viewToDrag, windowParamsForDrag);
		}
		
		 private void removeDragView()
         {
             windowManager.RemoveViewImmediate( viewToDrag);
         }
	
		/// <summary>
		/// Adds the preview window on every call, so each ShowDragView must be matched by a
		/// HideDragView before the next one.
		/// </summary>
		public void ShowDragView(Bitmap bmp, int x, int y,int w, int h)
		{
			windowParamsForDrag.X = x;
			windowParamsForDrag.Y = y;
			windowParamsForDrag.Width = w;
			windowParamsForDrag.Height = h;
			viewToDrag.SetImageBitmap(bmp);
			viewToDrag.Visibility = ViewStates.Visible;
			addDragView();
		
			 windowManager.UpdateViewLayout( viewToDrag, windowParamsForDrag);
		}
		
		public void MoveDragView(int x, int y)
		{
			windowParamsForDrag.X = x;
			windowParamsForDrag.Y = y;
			 windowManager.UpdateViewLayout( viewToDrag, windowParamsForDrag);
		}
		
		/// <summary>
		/// Removes the window immediately instead of waiting for the next layout pass.
		/// </summary>
		public void HideDragView()
		{
			viewToDrag.Visibility = ViewStates.Invisible;
            	removeDragView();
		}
		/// <summary>
		/// MediaRecorder needs this order: source, output format, encoder, output file, then
		/// prepare and start.
		/// </summary>
		public void  StartAudioRecord(String strAudioFile)
		{
			
			mMediaRecorder.SetAudioSource(AudioSource.Mic);
			mMediaRecorder.SetOutputFormat(OutputFormat.ThreeGpp);
			mMediaRecorder.SetAudioEncoder(AudioEncoder.AmrNb);
			mMediaRecorder.SetOutputFile(strAudioFile);
			mMediaRecorder.Prepare();
			mMediaRecorder.Start();
		}
		
		/// <summary>
		/// Release frees the recorder. The same field cannot be configured again afterwards.
		/// </summary>
		public void  StopAudioRecord()
		{
			mMediaRecorder.Stop();
			mMediaRecorder.Release();
		
		}
		
		/// <summary>
		/// A single recorder and a single player are created with the view. OnTouchUp reuses the
		/// player for voice elements.
		/// </summary>
		MediaRecorder mMediaRecorder = new MediaRecorder();
        MediaPlayer mMediaPlayer = new MediaPlayer();
		
		/// <summary>
		/// The current element is cleared after undo or redo so that no handler keeps acting on an
		/// element the change may have removed.
		/// </summary>
		public void OnUndo()
		{
			SvgManager.Instance.UndoOper();
			SvgManager.Instance.CurrentSvgElement = null;
			UpdatePageNumber();
			SyncSurface();
		}
		
		public void OnRedo()
		{
			SvgManager.Instance.RedoOper();
			SvgManager.Instance.CurrentSvgElement = null;
			UpdatePageNumber();
			SyncSurface();
		}
		
		public void OnCut()
		{
			SvgManager.Instance.Cut();
			SyncSurface();
		}
		
		public void OnCopy()
		{
			SvgManager.Instance.Copy();
		}
		
		/// <summary>
		/// Pastes at the last touch-down point.
		/// </summary>
		public void OnPaste()
		{
			SvgManager.Paste(new Point((int)m_ptMouseDown.X, (int)m_ptMouseDown.Y), null, null);
			SyncSurface();
		}
		
		public void OnDeletePageAsync(int pageIndex)
		{
				SvgManager.Instance.DeleteSvg(pageIndex);
			SyncSurface();
		}
		
		/// <summary>
		/// Collects the GUIDs of the selected elements and the page, deletes the selection, then
		/// redraws right away and also queues a coalesced redraw through the handler.
		/// </summary>
		public void OnDeleteAsync() {
			GUIDCollection guidc =  new GUIDCollection();
			foreach (int index in SvgManager.Instance.CurrentListIdOfSelectedObjects) {
				SvgElement child = SvgManager.Instance.CurrentSvgDocument.GetSvgElement(index);
				if (child!=null)
				{
					guidc.Add (child.GUID.ToString());
				}
			}
			
			guidc.GUIDExtra = SvgManager.Instance.CurrentSvgDocument.GUID.ToString();
			
			
			SvgManager.Instance.DeleteSelectedElements();
			SvgManager.Instance.CurrentSvgElement = null;
			SyncSurface();
			UpdateViewAsync();
		}
		
		public void OnDelete()
		{
			SvgManager.Instance.DeleteSelectedElements();
			SvgManager.Instance.CurrentSvgElement = null;
			SyncSurface();
		}
		
		public void OnSelectAll()
		{
			SvgManager.Instance.SetSvgRangeSelectAll();
			SvgManager.Instance.CurrentSvgElement = null;
			SyncSurface();
		}
				
		public void OnGroup()
		{
			SvgManager.Instance.Group();
			SyncSurface();
		}
		
		public void OnUnGroup()
		{
			SvgManager.Instance.UnGroup();
			SyncSurface();
		}
			
		/// <summary>
		/// Handler for the micro-control repeat runnable. It is bound to the looper of the thread
		/// that constructs the view.
		/// </summary>
		Handler handler = new Handler ();
		
		
		/// <summary>
		/// Accepts a drag only when its clip label is TRACEBoard or TB_Probe_Bitmap. Returning
		/// false on Started means the view receives no further events for that drag.
		/// </summary>
		public bool OnDrag (View v, DragEvent e)
		{
			switch (e.Action) {
					case DragAction.Started:
						if(e.ClipDescription.Label.Equals("TRACEBoard") || e.ClipDescription.Label.Equals("TB_Probe_Bitmap"))
						{
						return true;
						}
						
						return false;
					case DragAction.Entered:
					
						return true;
					case DragAction.Location:
						return true;
					case DragAction.Exited:
						return true;
					case DragAction.Drop:
						// The first clip item's text is either SVG markup to paste or an encoded
						// image string, depending on the label.
						String strXml = e.ClipData.GetItemAt(0).Text;
				
						if(e.ClipDescription.Label.Equals("TRACEBoard"))
						{
							// Pastes the dropped markup with the drop point as its anchor.
							SvgLib.SvgManager.Paste(new Point((int)e.GetX(),(int)e.GetY()),strXml,null);
							SyncSurface();
						}
						else if(e.ClipDescription.Label.Equals("TB_Probe_Bitmap"))
						{
							// A probe bitmap becomes a new image element in the top group, placed
							// at the drop point.
							SvgImage image = SvgManager.Instance.CurrentSvgDocument.AddImage(SvgManager.Instance.CurrentSvgDocument.GetSvgTopGroup());
							

						    image.EncodeWithString(strXml);
    
             				image.X = e.GetX().ToString();
             				image.Y = e.GetY().ToString();
             				image.Width = image.Width.ToString();
             				image.Height = image.Height.ToString();
             				image.FinishEleAttr();
						
							SyncSurface();
						}
						return true;
					case DragAction.Ended:
						return true;
					default:
						return true;
				}	
	}
		/// <summary>
		/// Only drops in the left two-thirds of the screen are accepted; for example, on a 1200 px
		/// wide screen x must be below 800. Screen coordinates are turned into view coordinates by
		/// subtracting the view's location on screen.
		/// </summary>
		public void OnDropPosition(int x,int y,int position)
	
	{

		if(x<WindowManagerUtils.GetScreen (this.Context).WidthPixels*2/3)
			{

				String strXml = MainActivity.Instance.GetStudentShareFromPosition(position);
				if(strXml!=null && strXml.Length>0)
				{
					int[] location = new int[2];
					GetLocationOnScreen(location);
					
					SvgLib.SvgManager.Paste(new Point(x- location[0],y-location[1]),strXml,null);
					SyncSurface();						
				}	
			}

	}
		
		/// <summary>
		/// Both directions use m_EditText, so it must be non-null when this is called.
		/// </summary>
		private void OpenInputKeyboard(bool bWillOpen)
		{
			if (bWillOpen)
			{
				inputMethodManager.ShowSoftInput(m_EditText, ShowFlags.Forced);
			}
			else
			{
				inputMethodManager.HideSoftInputFromWindow(m_EditText.WindowToken, HideSoftInputFlags.None);
			}
		}
		
		/// <summary>
		/// One-time setup. It creates the storage folders, connects the SvgManager callbacks for
		/// clipboard, modal work, messages and text closing, registers a clipboard listener that
		/// acts on commands by label, builds MainHandler and the floating-window parameters, and
		/// starts a new document in mouse mode.
		/// </summary>
		private void Init (Context ctx)
		{
			if(!System.IO.Directory.Exists(MainView.NotePath))
			{
				System.IO.Directory.CreateDirectory(MainView.NotePath);
			}
			if (!System.IO.Directory.Exists(MainView.ProbePath))
			{
				System.IO.Directory.CreateDirectory(MainView.ProbePath);
			}
			if (!System.IO.Directory.Exists(MainView.ExercisePath))
			{
				System.IO.Directory.CreateDirectory(MainView.ExercisePath);
			}
			if (!System.IO.Directory.Exists(MainView.TempPath))
			{
				System.IO.Directory.CreateDirectory(MainView.TempPath);
			}
			if (!System.IO.Directory.Exists(MainView.LogPath))
			{
				System.IO.Directory.CreateDirectory(MainView.LogPath);
			}
			this.SetOnDragListener (this);
			SvgDoc.ImageLinkTarget = BitmapFactory.DecodeResource(ctx.Resources, Resource.Drawable.ICOevent2);
                
            SvgDoc.ImageVoice = BitmapFactory.DecodeResource(ctx.Resources, Resource.Drawable.ICOOK);

			ClipboardManager = ctx.GetSystemService("clipboard").JavaCast<ClipboardManager>();
			
			// Copy puts the data into an Intent extra inside a clip labelled TRACEBoard, and
			// GetClipboard reads it back. GetClipboard returns null when there is no clip or the
			// clip carries no Intent.
			SvgManager.Instance.SetClipboard = (type, data) =>
			{
				Intent intent = new Intent();
				intent.PutExtra(type,data);
				ClipboardManager.PrimaryClip = ClipData.NewIntent("TRACEBoard",intent);
			};
			SvgManager.Instance.GetClipboard = (type) =>
			{
				if(!ClipboardManager.HasPrimaryClip)
					return null;
				Intent intent = ClipboardManager.PrimaryClip.GetItemAt(0).Intent;
				if(intent == null) return null;
				return intent.Extras.GetString(type);
			};
			// Acts on command clips by label. Each branch first replaces the clip with an empty
			// plain-text clip, so that a command is not handled again; that replacement fires this
			// listener once more, and it matches no branch.
			ClipboardManager.AddPrimaryClipChangedListener(new ClipboardListner(() =>{
				if (ClipboardManager.HasPrimaryClip && ClipboardManager.PrimaryClip.Description.Label !=null)
				{
					if (ClipboardManager.PrimaryClip.Description.Label.Equals( MainActivity.ClipboardLabel_Share_Url))
					{
						string Share_Url = ClipboardManager.PrimaryClip.GetItemAt(0).Text;
						ClipboardManager.PrimaryClip = ClipData.NewPlainText("","");


						if (!String.IsNullOrEmpty(Share_Url))
						{
							LogUtil.Log2File(String.Format("同步共享列表地址Share_Url=【{0}】",Share_Url));
							// Fetching the list may block, so it runs on a background task. The
							// content is split on commas, and each entry is split on underscores;
							// only entries with exactly three parts are looked up, by the middle
							// part as the student ID. For example, "a_17_b" looks up ID 17.
							Task.Factory.StartNew (()=>{
								String strGroup = ReadFileHelper.GetNetFileContext(Share_Url);
								string[] donelist = strGroup.Split(',');
								foreach(String groupelement in donelist)
								{
									string studentID="" ;
									string studentIP = "";
									StudentInfo stuInfo = null;
									String[] studentinfoArray = groupelement.Split('_');	
									if(studentinfoArray!=null && studentinfoArray.Length ==3)
									{
										studentID =studentinfoArray[1];
										stuInfo = MainActivity.Instance.StudentGroup.Find (s => s.StudentID == studentID);
									}
									if(stuInfo!=null)
									{
										(MainActivity.Instance.groupShareData as GroupShareDataView).OnShare(stuInfo.StudentID,
										                                                                     stuInfo.StudentName,
										                                                                     "",
										                                                                     studentIP,
										                                                                     groupelement);
									}
								}
							});
						}	
					}else if (ClipboardManager.PrimaryClip.Description.Label.Equals(MainActivity.ClipboardLabel_Share_Receive))
					{
							LogUtil.Log2File("Receive ClipboardLabel_Share_Receive Message ");
							string strShare = ClipboardManager.PrimaryClip.GetItemAt(0).Text;
							ClipboardManager.PrimaryClip = ClipData.NewPlainText("","");
							LogUtil.Log2File(String.Format("收到分发的路径strShare=【{0}】",strShare));

							string studentID="" ;
							string studentIP = "";
							StudentInfo stuInfo = null;
							// A received share uses the same three-part underscore format as each
							// entry of the share list.
							String[] studentinfoArray = strShare.Split('_');	
							if(studentinfoArray!=null && studentinfoArray.Length ==3)
							{
								studentID =studentinfoArray[1];
								stuInfo = MainActivity.Instance.StudentGroup.Find (s => s.StudentID == studentID);
							}
							if(stuInfo!=null)
							{
								(MainActivity.Instance.groupShareData as GroupShareDataView).OnShare(stuInfo.StudentID,
								                                                                     stuInfo.StudentName,
								                                                                     "",
								                                                                     studentIP,
								                                                                     strShare);
							}
							Java.Lang.JavaSystem.Gc();	
					}else if (ClipboardManager.PrimaryClip.Description.Label.Equals(MainActivity.ClipboardLabel_SaveAndExit))
					{
						LogUtil.Log2File("Receive ClipboardLabel_SaveAndExit Message ");
						ClipboardManager.PrimaryClip = ClipData.NewPlainText("","");
						// Non-default launches save with the submit flag. Exceptions from saving
						// are swallowed, so a failed save does not bring down the listener.
						try{
						if(MainActivity.Instance.IntentType !=MainActivity.IntentType_Default)
						{
							OnSave (true);
							
						}else{
							OnSave (false);
						}
						}catch{}
						
					}else if (ClipboardManager.PrimaryClip.Description.Label.Equals(MainActivity.ClipboardLabel_ShotStart))
					{
						LogUtil.Log2File("Receive ClipboardLabel_ShotStart Message ");
						ClipboardManager.PrimaryClip = ClipData.NewPlainText("","");
						MainActivity.Instance.StartShotScreen();
						
					}else if (ClipboardManager.PrimaryClip.Description.Label.Equals(MainActivity.ClipboardLabel_ShotStop))
					{
						LogUtil.Log2File("Receive ClipboardLabel_ShotStop Message ");
						ClipboardManager.PrimaryClip = ClipData.NewPlainText("","");
						MainActivity.Instance.StopShotScreen();
						
					}else if (ClipboardManager.PrimaryClip.Description.Label.Equals(MainActivity.ClipboardLabel_NoSave))
					{
						LogUtil.Log2File("Receive ClipboardLabel_NoSave Message ");
						ClipboardManager.PrimaryClip = ClipData.NewPlainText("","");
							// Finishes the activity without saving.
							MainActivity.Instance.Finish();
					}
				
					
				}

			}));

			inputMethodManager = (InputMethodManager)ctx.GetSystemService(Context.InputMethodService);
			ProgressDialog pd = new ProgressDialog(ctx);
			// Shows a progress dialog and a toast, then runs the work on a new thread. A redraw
			// request goes back through MainHandler because the work thread cannot invalidate the
			// view itself. The same dialog instance serves every call.
			SvgManager.Instance.DoModal = (act, strTitle, strHint, bRedrawSurface) =>
			{
				pd.SetCanceledOnTouchOutside (false);
				pd.SetTitle(strTitle);
				pd.SetMessage(strHint);
				pd.Show();
				
				Toast.MakeText(ctx, strHint, ToastLength.Long).Show();
				new System.Threading.Thread (new System.Threading.ParameterizedThreadStart ((object o) =>
				{
					act();
					pd.Dismiss();
					if (bRedrawSurface)
					{
						MainHandler.SendMessage(MainHandler.ObtainMessage(WHAT_RedrawSurface_VIEW));
					}
				}
				)).Start ();
			};
			SvgManager.Instance.ShowMessage = (strTitle, strMessage) =>
			{
				Toast.MakeText(ctx, strMessage, ToastLength.Long).Show();
			};

			SvgManager.Instance.CloseTextEdit = () =>
			{
				CloseAndUpdateText();
			};
			
			// Commits the pending strokes as a polyline element once SvgPolyline.INTERVAL has
			// passed since the last pen-up. A new pen-down cancels it, so quick successive strokes
			// are committed together.
			mPolylineGroupRunnable = new Java.Lang.Runnable (() => { 
				if (SvgManager.Instance.CreatePolylineElement())
					SyncSurface();
			});
			
			// Long press on a text element opens it in the editor. On any other element it appends
			// " longpressed" to the element's value.
			mLongPressRunnable = new Java.Lang.Runnable (() => { 
				if (SvgManager.Instance.CurrentSvgElement!=null && SvgManager.Instance.CurrentSvgElement.ElementType == SvgElement.SvgElementType.typeText)
				{
					SvgText svgText = SvgManager.Instance.CurrentSvgElement as SvgText;
					ShowTextEdit(svgText);
					
				}else
				{
					if(SvgManager.Instance.CurrentSvgElement!=null)
						SvgManager.Instance.CurrentSvgElement.ElementValue+=" longpressed";
				}
			});
			
			// Handler-thread side of the cross-thread calls. Touch and page cases pass true for
			// bFromSyncEdit, and with that flag the called method releases the semaphore its
			// caller is blocked on.
			MainHandler = new Handler((m) =>
			{
				switch (m.What)
				{
				case WHAT_RedrawSurface_VIEW:
					SyncSurface();
					break;
				case WHAT_OnTouchDown:
					// Arg1 and Arg2 carry whole-pixel coordinates, so the fractional part was
					// already dropped when the message was built.
					OnTouchDown(new PointF(m.Arg1, m.Arg2), true);
					break;
				case WHAT_OnTouchMove:
					OnTouchMove(new PointF(m.Arg1, m.Arg2), true);
					break;
				case WHAT_OnTouchUp:
					OnTouchUp(new PointF(m.Arg1, m.Arg2), true);
					break;
				case WHAT_OnPagePrevious:
					OnPrevPage(true);
					CanShot = true;
					break;
				case WHAT_OnPageNext:
					OnNextPage(true);
					CanShot = true;
					break;
				case WHAT_ShowMessage:
					Toast.MakeText(MainActivity.Instance, (string)m.Obj, ToastLength.Short).Show();
					break;
				case WHAT_OpenFile:
					Open((string)m.Obj, true);
				break;
				case WHAT_ResetOperationState:
					MainActivity.Instance.ResetState();
					OnMouse();
				break;
				case WHAT_UpdatePageNumber:
					MainActivity.Instance.UpdatePageNumber();
				break;

				}
				
				
			});
			
			
			Focusable = true;
			FocusableInTouchMode = true;
		
			windowManager = ctx.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
			mAudioManager = ctx.GetSystemService(Context.AudioService).JavaCast<AudioManager>();
			
			InitDragView();
			
			wmEditParams = new WindowManagerLayoutParams();
			wmEditParams.Type = WindowManagerTypes.SystemAlert;
			wmEditParams.Format = Format.Rgba8888;
			wmEditParams.Gravity = GravityFlags.Left|GravityFlags.Top;
			// NotTouchModal lets touches outside the editor window reach the windows behind it.
			wmEditParams.Flags = WindowManagerFlags.NotTouchModal;
			
			// Default drawing style: black stroke, full opacity, width 4, transparent fill.
			SvgManager.Instance.StrokeColor = System.Drawing.Color.Black;
			SvgManager.Instance.StrokeOpacity = 255;
			SvgManager.Instance.StrokeWidth = 4;
			SvgManager.Instance.FillColor = System.Drawing.Color.Transparent;
			SvgManager.Instance.FillOpacity = 255;
			SvgManager.Instance.New();
			SvgManager.Instance.CurrentOperationState = OperationState.STATE_MOUSE;
		
			Globals.View = this;
		}
		
		private string GetShareContext( string strShare)
		{
			 return System.IO.File.ReadAllText(strShare);
		}
		private static object lock_message = new Object ();
		/// <summary>
		/// Posts the toast through the handler so it can be called from any thread.
		/// </summary>
		public void ShowMessage(String strMsg)
		{
			MainHandler.SendMessage(MainHandler.ObtainMessage(WHAT_ShowMessage, strMsg));
		}
	
		/// <summary>
		/// Background bitmaps are decoded on first use and then kept in static fields, so they are
		/// shared by all instances.
		/// </summary>
		private static Bitmap bitmapBackground_Tian = null;
		private static Bitmap bitmapBackground_Mizi = null;

		/// <summary>
		/// A sync-edit insert passes the file path and GUID straight to the manager. A local insert
		/// decodes the file as RGB565 and scales it down to a width of 1024 when it is wider. For
		/// example, a 2048 px image gets factor 0.5, while a 1040 px image gets 0.985 and is kept
		/// unscaled because only factors below 0.98 trigger the resize.
		/// </summary>
		public void InsertImage(int x, int y, String strFileName, bool bFromSyncEdit = false, String strGuid = null)
		{
			if (bFromSyncEdit)
			{
				SvgManager.Instance.AddImage(x, y, strFileName, strGuid);
				UpdateViewAsync();
			}
			else
			{
				Android.Graphics.BitmapFactory.Options options = new Android.Graphics.BitmapFactory.Options();
        		options.InPreferredConfig = Bitmap.Config.Rgb565;
        		options.InPurgeable = true;
        		options.InInputShareable = true;
        		
				Bitmap tmpBitmap = BitmapFactory.DecodeFile(strFileName, options);
                float dim = 1024f / tmpBitmap.Width;
				Matrix resizeMatrix = new  Matrix();
				resizeMatrix.PostScale(dim, dim);
				if (dim < 0.98)
				{
					// The original bitmap is recycled once the scaled copy exists, so only one of
					// them is kept.
					Bitmap _tmpBitmap = Bitmap.CreateBitmap(tmpBitmap, 0, 0, tmpBitmap.Width, tmpBitmap.Height, resizeMatrix, true);
					tmpBitmap.Recycle();
					options.Dispose();
					resizeMatrix.Dispose();
					InsertImage(x,y,_tmpBitmap,bFromSyncEdit);
				}else{
					InsertImage(x,y,tmpBitmap,bFromSyncEdit);
				}
				
			}
		}

		/// <summary>
		/// Adds the bitmap at the given position, redraws and flags that a capture may be taken.
		/// </summary>
		public void InsertImage(int x, int y, Bitmap bmp, bool bFromSyncEdit)
		{
			SvgManager.Instance.AddImage(x, y, bmp);
			SyncSurface();
			CanShot=true;
		}
		
		/// <summary>
		/// Dispatches activity results by request code. A camera result copies the shared camera
		/// bitmap and then disposes the original; running out of memory is logged instead of
		/// crashing. Image and note results go through their path checks before insert or open, and
		/// a scanner result is parsed as JSON with a toast on failure.
		/// </summary>
		public void OnActivityResult(int requestCode, Result resultCode, Intent data)
		   {
				if (requestCode == REQUEST_CODE_CAMERA)
				{
				
					if (resultCode == Result.Ok && data != null)
					{	
						try
						{
							
							SvgManager.Instance.AddImage( 
							0,0, Bitmap.CreateBitmap(MainActivity.Instance.CameraBitmap));
						    MainActivity.Instance.CameraBitmap.Dispose();
						    MainActivity.Instance.CameraBitmap = null;
							SyncSurface();
							CanShot=true;
						   }catch(Java.Lang.OutOfMemoryError e)
							{
								e.PrintStackTrace();
								LogUtil.Log2File(e.Message);
							}
					}
					
				}
				else if (requestCode == REQUEST_CODE_LOCAL_IMAGE)
	            {
	                if (resultCode == Result.Ok)
	                {
	                	string image_Path = data.Extras.GetString("filepath");

	                	// A missing or deleted file is skipped silently, though CanShot is still
	                	// set.
	                	if(image_Path !=null && System.IO.File.Exists(image_Path))
	                	{
	                    	InsertImage(0,0,image_Path);
									                		
	                	}
	                	CanShot=true;
	                }
	            
	            }else if (requestCode == REQUEST_CODE_LOCAL_TBK)
	            {
	                if (resultCode == Result.Ok)
	                {
	                	string tbk_Path = data.Extras.GetString("filepath");
	                	if(tbk_Path !=null && System.IO.File.Exists(tbk_Path))
	                	{
	              			LogUtil.Log2File("opening"+tbk_Path);
							Open(tbk_Path);
	                		
	                	}
	                }
				}else if (requestCode == REQUEST_CODE_SCANNER )
				{
				  if( data != null)
	              {
					  string strScanner = data.GetStringExtra ("jsonData");
					  try {
					  
					  	GuideInfo g = Newtonsoft.Json.JsonConvert.DeserializeObject<GuideInfo>(strScanner);
					  }catch(System.Exception) {
						  Toast.MakeText(MainActivity.Instance, this.Context.GetString(Resource.String.scanner_qrcode_error),ToastLength.Long).Show();
						  System.Console.WriteLine(strScanner);
					  }
				  }
				}
			
		   }
		/// <summary>
		/// Returns the cached tile bitmap for the two grid backgrounds and decodes it on first
		/// request. Any other type returns null.
		/// </summary>
		private Bitmap GetBackgroundImage(SvgBackgroundImage type)
		{
			switch (type)
			{
			case SvgBackgroundImage.TianGe:
				if (bitmapBackground_Tian!=null)
				{
					return bitmapBackground_Tian;
				}
				bitmapBackground_Tian = BitmapFactory.DecodeResource(Context.Resources, Resource.Drawable.cao_liu);
				return bitmapBackground_Tian;
			case SvgBackgroundImage.MiZi:
				if (bitmapBackground_Mizi!= null)
				{
					return bitmapBackground_Mizi;
				}
				bitmapBackground_Mizi = BitmapFactory.DecodeResource(Context.Resources, Resource.Drawable.cao_mi);
				return bitmapBackground_Mizi;
				default:
				return null;
			}
		}
		
		/// <summary>
		/// Renders a page into an offscreen bitmap of the view's size, drawing the layers in the
		/// same order as the screen, and writes it as PNG. Each layer is drawn inside its own try
		/// block, so one failing layer does not stop the others. The current element is cleared
		/// first so it is not drawn as a separate top layer.
		/// </summary>
		public void SaveSvgDocThumb(SvgDoc page,String outfileName){
			
			Bitmap canvasBitmap =  Bitmap.CreateBitmap(this.Width,this.Height,Bitmap.Config.Argb8888);
			Canvas worker  = new Canvas(canvasBitmap);
			SvgManager.Instance.CurrentSvgElement = null;

			try
			{
				DrawBackground(worker,page);
			}catch(System.Exception){}
			try
			{
				DrawBackLevel(worker,page);
			}catch(System.Exception){}
			
			try
			{
				DrawFrontShape(worker,page);
			}catch(System.Exception){}
			

			worker.Save(SaveFlags.All);
		    worker.Restore();
		    
		    // Any existing file is deleted first, and FileMode.Create writes the new image from
		    // scratch.
		    if(System.IO.File.Exists(outfileName)) 
		    	System.IO.File.Delete(outfileName);
		    
		    using (Stream stream = new FileStream(outfileName, System.IO.FileMode.Create)){
		    	canvasBitmap.Compress(Bitmap.CompressFormat.Png, 100 , stream);
			}
		    canvasBitmap.Recycle();
			
		}
		
		/// <summary>
		/// Public static lock that serializes OnDraw across all instances of this view.
		/// </summary>
		public static object LockObj = new Object ();
		
		/// <summary>
		/// Repaints the frame. The cache is recreated after a recycle and refilled only when
		/// flagged stale, then copied to the screen. The selection rectangle and the stroke in
		/// progress are drawn straight onto the screen canvas each frame, so they never stay in the
		/// cache. If the cache cannot be created, the frame is logged and skipped.
		/// </summary>
		public void Redraw (Canvas canvas)
		{
			try{
			if ((cacheBitmap == null)||(cacheBitmap.IsRecycled)) {
				cacheBitmap = null;
				cacheBitmap = Bitmap.CreateBitmap (Width, Height, Bitmap.Config.Argb8888);
				LogUtil.Log2File ("creat CacheBitmap");
				cacheCanvas = new Canvas (cacheBitmap);
				LogUtil.Log2File("creat CacheCanvas");
			}
			}catch(System.Exception fe) {  LogUtil.Log2File ("creat CacheCanvas "+(cacheBitmap == null ? "null" : cacheBitmap.IsRecycled.ToString())+ "  " + fe.Message +"\r\n" +  fe.StackTrace); return ;}
			{
				try{

			
		        
				Canvas worker = cacheCanvas;
				if (isNeedRedrawCatcheMap)
				{
					DrawCacheBitmap(worker);
					
				}
				canvas.DrawBitmap(cacheBitmap, 0,0, painter);
				
				
				try
					{
                        DrawSelectRect(canvas);
					}catch(System.Exception){}

                        // Passing true draws only the stroke still being drawn; finished strokes
                        // are already in the cache.
                        DrawCurrentPolylines(canvas,true);

				}catch(System.Exception exc){
					LogUtil.Log2File("Draw Exception"+cacheBitmap.IsRecycled.ToString()+ "  " + exc.Message +"\r\n" +  exc.StackTrace); 
				}
			}
		}
		
		
		/// <summary>
		/// Paints the cache in layer order: background, bottom group, top group, then finished
		/// strokes. The stale flag is cleared only when a document exists, so an empty view keeps
		/// asking to be redrawn.
		/// </summary>
		private void DrawCacheBitmap(Canvas worker)
		{
			if( SvgManager.Instance.CurrentSvgDocument != null)
			{
				try
				{
				DrawBackground(worker,SvgManager.Instance.CurrentSvgDocument);
				}catch(System.Exception){}
				try
				{
				DrawBackLevel(worker,SvgManager.Instance.CurrentSvgDocument);

                }catch(System.Exception){}
				
				try
				{
				DrawFrontShape(worker,SvgManager.Instance.CurrentSvgDocument);
				}catch(System.Exception){}
				
				try
				{
                        DrawCurrentPolylines(worker);
                }catch(System.Exception){}

				isNeedRedrawCatcheMap = false;
			}
		
			
		}

		/// <summary>
		/// Paints the page background. A page with no background image gets its back color plus the
		/// manager's background object; the two grid types paint the background objects and then
		/// place the grid bitmap according to the document's alignment.
		/// </summary>
		private void DrawBackground(Canvas canvas ,SvgDoc page)
		{
			Bitmap bmpBk = null;
			Action act = () =>
			{
				if (bmpBk != null)
				{
					

					SvgManager.Instance.BackGround.PaintSelf(canvas,painter, new Rectangle(0,0,Width,Height));
					SvgManager.Instance.CurrentSvgDocument.pageGroundImg.PaintSelf(canvas, painter, new Rectangle(0, 0, Width, Height));
					if (SvgManager.Instance.CurrentSvgDocument.BackgroundImageAlign == ImageAlign.Source)
					{
						canvas.DrawBitmap(bmpBk,0,0, painter);
					}
					else if (SvgManager.Instance.CurrentSvgDocument.BackgroundImageAlign == ImageAlign.Center)
					{
						int iw = bmpBk.Width;
						int ih = bmpBk.Height;
						// Centers the bitmap. For example, a 600 px wide bitmap in an 800 px view
						// starts at x 100.
						int w = (Width - iw)/2;
						int h = (Height - ih)/2;
						canvas.DrawBitmap(bmpBk,w,h, painter);
					}
					else if (SvgManager.Instance.CurrentSvgDocument.BackgroundImageAlign == ImageAlign.Stretch)
					{
						int iw = bmpBk.Width;
						int ih = bmpBk.Height;
						// Scales the bitmap to the view on each axis separately, so the aspect
						// ratio is not kept. Save and Restore keep the scale from affecting later
						// drawing.
						float xs = (float)Width / iw;
						float ys = (float)Height / ih;
						canvas.Save();
						canvas.Scale(xs,ys);
						canvas.DrawBitmap(bmpBk,0,0, painter);
						 canvas.Restore();
					}
					else if (SvgManager.Instance.CurrentSvgDocument.BackgroundImageAlign == ImageAlign.Tile)
					{
						int iw = bmpBk.Width;
						int ih = bmpBk.Height;
						// Tiles from the top-left corner in steps of the bitmap size; tiles that
						// run past the right or bottom edge are clipped.
						for (int i = 0; i < Width; i += iw)
						{
							for (int j = 0; j < Height; j += ih)
							{
								canvas.DrawBitmap(bmpBk,i,j, painter);
							}
						}
					}
				}
				
			};
			{
				switch (page.BackgroundImage)
				{
				case SvgBackgroundImage.None:
					{
						canvas.DrawColor(new Color(page.BackColor.ToArgb()));
					
						SvgManager.Instance.BackGround.PaintSelf(canvas,painter, new Rectangle(0,0,Width,Height));
					}
					break;
				case SvgBackgroundImage.TianGe:
					
				case SvgBackgroundImage.MiZi:
					bmpBk = GetBackgroundImage(page.BackgroundImage);
					
					act();
					break;
					default:
					break;
				}
	
				
			}
			
			
		}
		
		/// <summary>
		/// Draws each bottom-group child inside Save and Restore, so that a transform one shape
		/// applies does not carry over to the next.
		/// </summary>
		private void DrawBackLevel(Canvas canvas,SvgDoc page)
		{
			for (SvgElement child = page.GetSvgBottomGroup().Child; child != null; child = child.Next)
			{
				canvas.Save();
				child.DrawShape(canvas);
				canvas.Restore();
			
			}
		}
		
		/// <summary>
		/// Draws the current element of the current page first and then every top-group child, each
		/// inside its own Save and Restore. When onlynew is true nothing is drawn.
		/// </summary>
		private void DrawFrontShape(Canvas canvas,SvgDoc page,bool onlynew = false)
		{
			if (!onlynew )
			{
				if (SvgManager.Instance.CurrentSvgDocument == page && SvgManager.Instance.CurrentSvgElement != null)
				{
					canvas.Save();
					SvgManager.Instance.CurrentSvgElement.DrawShape(canvas);
					canvas.Restore();
				}

				for (SvgElement child = page.GetSvgTopGroup().Child; child != null; child = child.Next)
				{
					canvas.Save();
					child.DrawShape(canvas);
					canvas.Restore();
					
				}	
			}
		}
		
		bool Selecting = false;
		/// <summary>
		/// Overlay drawn only while Selecting is set; mouse moves set it, and pen and eraser moves
		/// clear it. In mouse mode with nothing grabbed it draws a dashed rubber band from the
		/// touch-down point to the last move. In eraser mode it draws a circle of the eraser width
		/// at the erase rectangle's corner.
		/// </summary>
		private void DrawSelectRect(Canvas canvas)
		{
			if (!Selecting)
			{
				return;
			}
			painter.Color = Color.Red;
			painter.StrokeCap = Paint.Cap.Round;
			painter.StrokeJoin = Paint.Join.Round;
			painter.SetStyle(Paint.Style.Stroke);
			if (SvgManager.Instance.CurrentOperationState == OperationState.STATE_MOUSE)
			{
				if (SvgManager.Instance.CurrentSvgElement == null)
				{
					painter.StrokeWidth =1;
					// The dash effect stays on the shared painter until DrawCurrentPolylines
					// resets it to null.
					painter.SetPathEffect( new DashPathEffect(new float[]{2,2} , 1));
					canvas.DrawRect(m_ptMouseDown.X, m_ptMouseDown.Y,
					                m_ptPrev.X, m_ptPrev.Y , painter);
				}
			}
			else if (SvgManager.Instance.CurrentOperationState == OperationState.STATE_ERASER)
			{
				painter.StrokeWidth = 2;
				canvas.DrawOval(new RectF( EraserRect.Left,EraserRect.Top,EraserRect.Left + SvgManager.Instance.EraserWidth, EraserRect.Top + SvgManager.Instance.EraserWidth), painter);
			}
		}
		
		/// <summary>
		/// Sets the painter from the current stroke style, then draws either the stroke being
		/// drawn, when it has more than two points, or every finished stroke.
		/// </summary>
		private void DrawCurrentPolylines(Canvas canvas,bool only_drawing_new = false)
		{
			painter.Color = Color.Argb(255, SvgManager.Instance.StrokeColor.R,
			                           SvgManager.Instance.StrokeColor.G,
			                           SvgManager.Instance.StrokeColor.B);
			painter.StrokeWidth = SvgManager.Instance.StrokeWidth;
			painter.SetStyle(Paint.Style.Stroke);
			painter.SetPathEffect( null);
                    
            if(only_drawing_new)
            {
                    if (SvgManager.Instance.PolylinePoints != null && SvgManager.Instance.PolylinePoints.Count > 2)
                    {
                        DrawLines(canvas, painter, SvgManager.Instance.PolylinePoints);
                    }
                }
                else
                {
                    
                    foreach (ArrayList points in SvgManager.Instance.Polylines)
                    {

                        DrawLines(canvas, painter, points);
                        
                    }

                }
		}
          /// <summary>
          /// Draws a point list in which marker entries, with X greater than
          /// SvgModePolyline.NodeMark, separate segments, and each marker's Y gives the width of
          /// the segment before it. Take [p0,p1,p2,M,q0,q1]: at M the points p0 to p2 are drawn,
          /// the q0 slot is overwritten with p2 and skipped, and the tail then draws p2 to q1, so
          /// the segments stay joined. The tail keeps the width of the last marker.
          /// </summary>
          private void DrawLines(Canvas canvas,Paint painter, ArrayList list)
          {
                        int iR = 0;
						int iLast = 0;
                        System.Drawing.PointF[] points = new System.Drawing.PointF[list.Count];
                        for (; iR < list.Count; iR++)
                        {
                            points[iR] = (System.Drawing.PointF)list[iR];
                            if (points[iR].X > SvgModePolyline.NodeMark)
                            {
                                if (iR - iLast >= 2)
                                {
                                    painter.StrokeWidth = points[iR].Y;
                                    SvgPolyline.DrawLines(canvas, painter, points, iLast, iR - iLast);
                                 
                                }

                                // The slot after the marker receives the last point before it, and
                                // iR++ skips that slot, so its original value is never copied from
                                // the list.
                                if (iR>0)
								points[iR + 1] = points[iR - 1];
                                iLast = iR + 1;
                                iR++;
                            }
                        }
                        if (iR - iLast >= 2)
                        {
                           SvgPolyline.DrawLines(canvas, painter, points, iLast, iR - iLast);
                        }
                    
          }
              
		/// <summary>
		/// Recycling the cache makes Redraw build a new bitmap at the new size. Nothing is done
		/// before the first cache exists.
		/// </summary>
		protected override void OnSizeChanged (int w, int h, int oldw, int oldh)
		{				
			base.OnSizeChanged (w, h, oldw, oldh);
			
			if(cacheBitmap!=null) 
            {
				cacheBitmap.Recycle();
				// We have a new size, so we need a new offscreen bitmap
				SyncSurface();
			}
	
		}
		
		protected override void OnDraw (Canvas canvas)
		{			
			lock (LockObj) {
				Redraw (canvas);
		}
	}	

		/// <summary>
		/// Can be called from any thread, because the invalidate is marshalled to the UI thread.
		/// Passing false redraws only the overlays on top of the existing cache.
		/// </summary>
		public void SyncSurface(bool redrawCacheBitmap = true)
		{
			isNeedRedrawCatcheMap = redrawCacheBitmap;
				MainActivity.Instance.RunOnUiThread ( ()=> {
					Invalidate();
				});
		}
		/// <summary>
		/// Queues a redraw unless one is already pending, so repeated calls cost at most one
		/// redraw.
		/// </summary>
		public void UpdateViewAsync()
		{
			if (MainHandler.HasMessages(WHAT_RedrawSurface_VIEW) == false)
				MainHandler.SendMessage(MainHandler.ObtainMessage(WHAT_RedrawSurface_VIEW));
		}
		/// <summary>
		/// Area erased by the last eraser step. DrawSelectRect draws it as the eraser outline.
		/// </summary>
		private System.Drawing.Rectangle EraserRect{get;set;} 
		/// <summary>
		/// Zero-permit semaphore the touch AsyncAndWait callers block on. Every return path of the
		/// handler-side touch methods releases it when bFromSyncEdit is true.
		/// </summary>
		Semaphore semaTouchEvent = new Semaphore (0);
		/// <summary>
		/// Returns true for the Send action so the editor does not process it further. Other
		/// actions fall back to the editor's default handling.
		/// </summary>
		public class EditorActionListener : Java.Lang.Object, TextView.IOnEditorActionListener
		{
			public bool OnEditorAction (TextView v, Android.Views.InputMethods.ImeAction actionId, KeyEvent e)
			{
				if (actionId == ImeAction.Send)
				{
					Toast.MakeText(MainActivity.Instance.MainView.Context,"hello",ToastLength.Long);
					return true;
				}
				return false;
			}
		}
		
		
		/// <summary>
		/// Replays a touch-down on the handler thread and waits for it to finish. The counter goes
		/// from 0 to 1 here and back to 0 in OnTouchDown, so a second request made while one is in
		/// flight throws instead of queuing. Coordinates are truncated to whole pixels; for
		/// example, 10.7 becomes 10.
		/// </summary>
		public void OnTouchDownAsyncAndWait(PointF ptDown)
		{
			lock (objlock) {
				if (nTouchEvent != 0) {throw new System.Exception ("reenter!");}
				nTouchEvent++;
			}
			MainHandler.SendMessage(MainHandler.ObtainMessage(WHAT_OnTouchDown, (int)ptDown.X, (int)ptDown.Y,"OnTouchDownAsyncAndWait"));
			semaTouchEvent.Acquire ();
		}
		
		/// <summary>
		/// Starts a gesture according to the tool. Mouse mode hit-tests and arms the long press,
		/// pen mode starts a stroke, and eraser mode erases under the finger. Text mode opens or
		/// moves the editor, and any other state adds a shape element to work on.
		/// </summary>
		private void OnTouchDown(PointF ptDown, bool bFromSyncEdit = false)
		{
			if (bFromSyncEdit)
			{
				lock (objlock) {
					if (nTouchEvent != 1) {throw new System.Exception ("reenter!");}
					nTouchEvent--;
				}
			}

			// Outside share mode, a touch closes every local floating window first.
			if (!MainActivity.Instance.IsShareMode ()) {
				MainActivity.Instance.LocalWindowManagerInstance.RemoveAllView ();
			}
			m_ptMouseDown = ptDown;
			
			if (SvgManager.Instance.CurrentOperationState == OperationState.STATE_MOUSE)
			{
				// While a video plays, the first tap only closes it and nothing is selected.
				if (mPlayingVideo)
				{
					HideVideoView();
					if (bFromSyncEdit)
						semaTouchEvent.Release ();
					return;
				}
				PostDelayed(mLongPressRunnable, 1600);
				ppCurrent = SvgManager.Instance.SelectObjectOnMouseDown(ptDown);
				m_ptPPrev = m_ptPrev = ptDown;
			}
			else if(SvgManager.Instance.CurrentOperationState == OperationState.STATE_BRUSH_LINE || SvgManager.Instance.CurrentOperationState == OperationState.STATE_MODEPOLYLINE)
			{
				// A new pen-down cancels the pending grouping timer, so this stroke is grouped
				// with the previous ones.
				RemoveCallbacks(mPolylineGroupRunnable);
				
				SvgManager.Instance.OnPenDown(ptDown);

				painter.StrokeWidth = SvgManager.Instance.StrokeWidth;
				painter.Color = Color.Argb(255, SvgManager.Instance.StrokeColor.R,
				                           SvgManager.Instance.StrokeColor.G,
				                           SvgManager.Instance.StrokeColor.B);

				m_ptPPrev = m_ptPrev = ptDown;
			}
			else if (SvgManager.Instance.CurrentOperationState == OperationState.STATE_ERASER)
			{
				// Square eraser area centered on the touch. For example, width 40 at (100,100)
				// gives left 80, top 80, size 40 by 40.
				EraserRect = new System.Drawing.Rectangle((int)ptDown.X - SvgManager.Instance.EraserWidth / 2, (int)ptDown.Y - SvgManager.Instance.EraserWidth / 2, SvgManager.Instance.EraserWidth, SvgManager.Instance.EraserWidth);
				SvgManager.Instance.ProcessErase(SvgManager.Instance.CurrentSvgDocument, EraserRect);
				m_bErasing = true;
				m_ptEraser.Clear();
				m_ptEraser.Add(new System.Drawing.Point((int)ptDown.X, (int)ptDown.Y));

				m_ptPPrev = m_ptPrev = ptDown;
			}
			else if (SvgManager.Instance.CurrentOperationState == OperationState.STATE_TEXT)
			{
						SvgManager.Instance.CurrentPenType =PenType.PenType_Regular;
						if (m_EditText == null)
						{
							ShowTextEdit();
							// The keyboard is requested again from another thread 100 ms later,
							// after the editor window has been added.
							new System.Threading.Thread(()=>
							{
								System.Threading.Thread.Sleep(100);
								OpenInputKeyboard(true);
							}).Start();
						}
						UpdateTextEdit((int)ptDown.X, (int)ptDown.Y);
			}
			else if(SvgManager.Instance.AddElementToOperate(ptDown.X,ptDown.Y,OperationState.STATE_IDLE)!=null)
			{
					SvgManager.Instance.IsDirty = true;
			}
			if (bFromSyncEdit)
				semaTouchEvent.Release ();
			SyncSurface();
		}
		
		
		/// <summary>
		/// Erases along an eraser move. A move less than 15 px horizontally and at most 15 px
		/// vertically from the last accepted point is ignored and returns false, so the caller
		/// keeps the old point and small moves add up. Otherwise the erase area covers the span
		/// between the two points and is at least the eraser width on each side. For example, from
		/// (100,100) to (150,110) with width 40 it gives left 80, top 80, width 50, height 40.
		/// </summary>
		public bool MouseMoveRubber(System.Drawing.Point p)
		{
			
			int width = Math.Abs(p.X - (int)m_ptPrev.X);
			int height = Math.Abs(p.Y - (int)m_ptPrev.Y);
			if (width < 15 && height <=15) 
			{
				return false;//一定阈值
			}
			
			m_ptEraser.Add(new System.Drawing.Point(p.X,p.Y));
			EraserRect = new System.Drawing.Rectangle
				(((p.X > (int)m_ptPrev.X) ? (int)m_ptPrev.X : p.X) - SvgManager.Instance.EraserWidth / 2,
				 ((p.Y > (int)m_ptPrev.Y) ? (int)m_ptPrev.Y : p.Y) - SvgManager.Instance.EraserWidth / 2,
				 ((width > SvgManager.Instance.EraserWidth) ? width : SvgManager.Instance.EraserWidth),
				 ((height > SvgManager.Instance.EraserWidth) ? height : SvgManager.Instance.EraserWidth));
			if (SvgManager.Instance.ProcessErase(SvgManager.Instance.CurrentSvgDocument, EraserRect))
			{
				SyncSurface();
			}
			return true;
		}
		
		/// <summary>
		/// Keeps the 220 px drag preview centered under the finger. The 110 px offset is half its
		/// size, and LeftOffset converts to screen X.
		/// </summary>
		private void OnShareDrag(int x, int y)
		{
			if (mGroupShareDragImageView != null)
			{
				windowParams.Alpha =(float)0.8;
				windowParams.X = x + MainActivity.LeftOffset - 110;
				windowParams.Y = y-110;
				windowManager.UpdateViewLayout(mGroupShareDragImageView, windowParams);
				
			}
		}
		public void SetOnStopDragListenter(IGroupShareDragDropListenter dragDropListenter)
		{
			stopDragListenter = dragDropListenter;
		}
		/// <summary>
		/// Hands the drop point and the share file path to the listener, then drops the in-memory
		/// copy of the share.
		/// </summary>
		private void OnShareDragDrop(int x, int y)
		{
			if (stopDragListenter != null)
			{
				stopDragListenter.OnGroupShareDragDrop(x, y,CurrentShareFile);
			}
			m_strCurrentShare = null;
			Java.Lang.JavaSystem.Gc();	
		}
		
		public interface IGroupShareDragDropListenter
		{
			void OnGroupShareDragDrop(int x, int y, string strShare);
		}
		
		public void StopShareDrag()
		{
			if (mGroupShareDragImageView != null)
			{
				windowManager.RemoveView(mGroupShareDragImageView);
				mGroupShareDragImageView.SetImageBitmap(null);
				mGroupShareDragImageView.Dispose();
				mGroupShareDragImageView = null;
				Java.Lang.JavaSystem.Gc();
			}
		}
		 /// <summary>
		 /// Starts a share drag in share mode. The selection is serialized and written to
		 /// CurrentShareFile, and a 220 by 220 preview is shown centered on the finger. If there is
		 /// nothing to share, the write fails or no preview bitmap can be made, no drag starts.
		 /// Once the preview exists, later moves go to OnShareDrag instead of starting again.
		 /// </summary>
		 private  void StartShareDrag(int x, int y)
		{
			m_strCurrentShare =  SvgManager.Instance.ShareCurrentSelectedObjects();
			if (String.IsNullOrEmpty( m_strCurrentShare))
				return;
			try{
			System.IO.File.WriteAllText(CurrentShareFile,m_strCurrentShare);
			}catch(System.Exception e) { LogUtil.Log2File(e.Message +"\r\n"+e.StackTrace); return;}
			
			Bitmap bitmap = SvgManager.GetBitmapOfXmlString(m_strCurrentShare);
			
			Java.Lang.JavaSystem.Gc();		
			if(bitmap ==null) 
			{m_strCurrentShare =null; 
				return;}
			if (windowParams==null)
			{
					windowParams = new WindowManagerLayoutParams();
					windowParams.Gravity = GravityFlags.Left | GravityFlags.Top;
					windowParams.Height = WindowManagerLayoutParams.WrapContent;
					windowParams.Width = WindowManagerLayoutParams.WrapContent;
					windowParams.Flags = WindowManagerFlags.NotTouchable |
										 WindowManagerFlags.NotFocusable |
										 WindowManagerFlags.LayoutInScreen |
										 WindowManagerFlags.KeepScreenOn;
										 
					windowParams.Format = Format.Translucent;
					windowParams.WindowAnimations = 0;
					windowParams.Type = WindowManagerTypes.SystemAlert;

					windowManager  = Context.GetSystemService("window").JavaCast<IWindowManager>();
			}
				
				windowParams.X = x;
                windowParams.Y = y;
                windowParams.Width = 220;
                windowParams.Height = 220;
			    ImageView tip = new ImageView(Context);
			    tip.SetImageBitmap(bitmap);
			    bitmap.Dispose();
			windowParams.X = x + MainActivity.LeftOffset-110;
			windowParams.Y = y - 110;

			windowManager.AddView(tip, windowParams);
			
			mGroupShareDragImageView = tip;
		}
		
		
		public bool bShowContextMenu = false;
		/// <summary>
		/// Same handoff pattern as OnTouchDownAsyncAndWait, for a move.
		/// </summary>
		public void OnTouchMoveAsyncAndWait(PointF point)
		{
			lock (objlock) {
				if (nTouchEvent != 0) {throw new System.Exception ("reenter!");}
				nTouchEvent++;
			}
			MainHandler.SendMessage(MainHandler.ObtainMessage(WHAT_OnTouchMove, (int)point.X, (int)point.Y,"OnTouchMoveAsyncAndWait"));
			semaTouchEvent.Acquire ();
		}
		
		/// <summary>
		/// Continues a gesture. In mouse mode it pans, rotates, stretches or moves a hot point of
		/// the grabbed element, depending on ppCurrent, or extends the rubber-band selection when
		/// nothing is grabbed. Pen moves extend the stroke, eraser moves erase, and any other state
		/// stretches the shape being created.
		/// </summary>
		private void OnTouchMove(PointF point, bool bFromSyncEdit = false)
		{
			if (bFromSyncEdit)
			{
				lock (objlock) {
					if (nTouchEvent != 1) {throw new System.Exception ("reenter!");}
					nTouchEvent--;
				}
			}
			
			if (SvgManager.Instance.CurrentOperationState == OperationState.STATE_MOUSE)
			{
				Selecting = true;
				// Moving more than 20 px from the touch-down on either axis cancels the pending
				// long press.
				if (Math.Abs(point.X  - m_ptMouseDown.X) > 20 ||Math.Abs(point.Y  - m_ptMouseDown.Y) > 20)
				{
					RemoveCallbacks(mLongPressRunnable);
				}
				if (mGroupShareDragImageView!=null)
				{
					OnShareDrag((int)point.X, (int)point.Y);
					if (bFromSyncEdit)
						semaTouchEvent.Release ();
					return;
				}
				else if (SvgManager.Instance.CurrentSvgElement != null)
				{
					if (ppCurrent == SvgElement.PointPosition.ppSelect)
					{					

						// In share mode, dragging a selected element starts a share drag instead
						// of moving it.
						if(MainActivity.Instance.IsShareMode())
						{
							StartShareDrag((int)point.X, (int)point.Y);
						}else{
							SvgManager.Instance.ProcessPan(m_ptPrev, point);
						}
					}
					else if (ppCurrent == SvgElement.PointPosition.ppRotate)
					{
						if(!SvgManager.Instance.CurrentSvgElement.IsRotate)
						{

							SvgManager.Instance.ProcessRotate(m_ptPrev, point);
						}
						
					}
					else if (ppCurrent == SvgElement.PointPosition.ppScale)
					{
						if(!SvgManager.Instance.CurrentSvgElement.IsZoom)
						{
							SvgManager.Instance.CurrentSvgElement.SvgStretch(point);
						}
					}
					else if (ppCurrent == SvgElement.PointPosition.ppHotPoints)
					{
						SvgManager.Instance.CurrentSvgElement.SvgMoveHotPoint(point);
					}
				}
				else
				{
					SvgManager.Instance.SelectObject(m_ptMouseDown, point);
				}
				m_ptPPrev = m_ptPrev;
				m_ptPrev = point;
				SyncSurface();
			}
			else if (SvgManager.Instance.CurrentOperationState == OperationState.STATE_BRUSH_LINE || SvgManager.Instance.CurrentOperationState == OperationState.STATE_MODEPOLYLINE)
			{
				
				Selecting = false;
				
				// Pen moves do not repaint the cache; the Invalidate in OnTouchEvent makes
				// Redraw's overlay draw the growing stroke.
				SvgManager.Instance.OnPenMove(point);

				m_ptPPrev = m_ptPrev;
				m_ptPrev = point;
			
			}
			else if (SvgManager.Instance.CurrentOperationState == OperationState.STATE_ERASER)
			{
				
				Selecting = false;
				if (m_bErasing && MouseMoveRubber(new System.Drawing.Point((int)point.X,(int)point.Y)))
				{
					
					m_ptPPrev = m_ptPrev;
					m_ptPrev = point;
				}
			}
			else
			{
				
				if(SvgManager.Instance.CurrentSvgElement != null)
				{
					SvgManager.Instance.CurrentSvgElement.SvgStretchInit(point);
					SyncSurface();
				}
			}
			if (bFromSyncEdit)
				semaTouchEvent.Release ();
		}
		public void OnTouchUpAsyncAndWait(PointF pt)
		{
			lock (objlock) {
				if (nTouchEvent != 0) {throw new System.Exception ("reenter!");}
				nTouchEvent++;
			}
			MainHandler.SendMessage(MainHandler.ObtainMessage(WHAT_OnTouchUp, (int)pt.X, (int)pt.Y,"OnTouchUpAsyncAndWait"));
			semaTouchEvent.Acquire ();
		}
		/// <summary>
		/// Set to true after page changes, image inserts and touch-ups. This class never sets it
		/// back to false.
		/// </summary>
		public bool CanShot{get;set;}
		/// <summary>
		/// Finishes a gesture. In mouse mode it drops a share drag, plays a linked video or a voice
		/// clip, commits the edit, follows page links and shows or hides the micro-control panel
		/// depending on the selection. Pen mode ends the stroke and arms the grouping timer; eraser
		/// and shape modes end their operation.
		/// </summary>
		private void OnTouchUp(PointF point, bool bFromSyncEdit = false)
		{
			if (bFromSyncEdit)
			{
				lock (objlock) {
					if (nTouchEvent != 1) {throw new System.Exception ("reenter!");}
					nTouchEvent--;
				}
			}
			if (SvgManager.Instance.CurrentOperationState == OperationState.STATE_MOUSE)
			{
				RemoveCallbacks(mLongPressRunnable);
				if (mGroupShareDragImageView!=null)
				{
					StopShareDrag();
					// The drop point is shifted by LeftOffset into screen X before being passed to
					// the listener.
					OnShareDragDrop((int)point.X+MainActivity.LeftOffset,(int)point.Y);
				if (bFromSyncEdit)
					semaTouchEvent.Release ();
					return ;
				}
				
				if (SvgManager.Instance.CurrentSvgElement != null)
				{
					if (ppCurrent == SvgElement.PointPosition.ppTargetLink)
					{
						// A .mp4 target is matched case-sensitively, while .wmv is matched in any
						// case.
						if (SvgManager.Instance.CurrentSvgElement.Target.EndsWith(".mp4") ||SvgManager.Instance.CurrentSvgElement.Target.ToLower().EndsWith(".wmv"))
						{	
							ShowVideoView(SvgManager.Instance.CurrentSvgElement.GlobalBounding, SvgManager.Instance.CurrentSvgElement.Target);
							SvgManager.Instance.ResetSvgSelectFlag();
						}
					}
					else if (ppCurrent == SvgElement.PointPosition.ppVoice)
					{
						// Tapping a voice element while it plays stops playback and returns before
						// ProcessEnd runs. Otherwise the player is reset and loaded with the
						// element's voice source.
						if (mMediaPlayer.IsPlaying)
						{
							mMediaPlayer.Stop();
							if (bFromSyncEdit)
								semaTouchEvent.Release ();
							return;
						}
							mMediaPlayer.Reset();
							mMediaPlayer.SetDataSource(SvgManager.Instance.CurrentSvgElement.Voice);
							mMediaPlayer.Prepare();
							mMediaPlayer.Start();
							
					}
					SvgManager.Instance.ProcessEnd(true);
					m_ptPrev = m_ptMouseDown;
					SyncSurface();
					if( SvgManager.Instance.ProcessPageLink(SvgManager.Instance.CurrentSvgElement))
					{
						SyncSurface();
						UpdatePageNumber();
					}
				}
				
				// The panel is shown whenever anything is selected and removed when the selection
				// is empty.
				if (SvgManager.Instance.CurrentListIdOfSelectedObjects.Count > 0)
				{

					createControlWindow ();
					SyncSurface();
					
				}else if (isOpenControl)
				{
					HideMiniControlLayout();
				}
				
			}else if (SvgManager.Instance.CurrentOperationState ==  OperationState.STATE_BRUSH_LINE || SvgManager.Instance.CurrentOperationState ==  OperationState.STATE_MODEPOLYLINE)
			{
				SvgManager.Instance.OnPenUp(point);
				SyncSurface();
				PostDelayed(mPolylineGroupRunnable, SvgPolyline.INTERVAL);
			}
			else if (SvgManager.Instance.CurrentOperationState == OperationState.STATE_ERASER)
			{
				if (m_bErasing)
				{
					m_ptEraser.Add(new Android.Graphics.Point((int)point.X,(int)point.Y));
					SvgManager.Instance.ProcessEraseEnd(SvgManager.Instance.CurrentSvgDocument);
					m_bErasing = false;
				}
			}
			else
			{
				if(SvgManager.Instance.CurrentSvgElement != null)
				{
					SvgManager.Instance.CurrentSvgElement.SvgEnd();
					SyncSurface();
				}
			}
			if (bFromSyncEdit)
				semaTouchEvent.Release ();
			CanShot = true;
		}


		/// <summary>
		/// Splits touches into single-finger edits and two-finger gestures. A single finger goes to
		/// OnTouchDown, OnTouchMove and OnTouchUp. A second finger records the baseline distance
		/// and angle, and the first two-finger move chooses zoom or rotate. Lifting either finger
		/// ends the gesture.
		/// </summary>
		public override bool OnTouchEvent (MotionEvent e)
		{

			switch (e.ActionMasked) {
			case MotionEventActions.Down:
				modeTouch = DRAG;
				OnTouchDown (new PointF (e.GetX (), e.GetY ()));
				bShowContextMenu= false;
				Invalidate ();
				return base.OnTouchEvent (e);
			case MotionEventActions.PointerDown:
				modeTouch = GESTURE;
				oldDist = Spacing (e);
				oldRotation = Rotation (e);
				bShowContextMenu= false;
				Invalidate ();
				return true;
			case MotionEventActions.Move:
				if (modeTouch == DRAG) {
					OnTouchMove (new PointF (e.GetX (), e.GetY ()));
					// Moving more than 6 px from the touch-down clears bShowContextMenu.
					if (Math.Abs (e.GetX () - m_ptMouseDown.X) > 6 || Math.Abs (e.GetY () - m_ptMouseDown.Y) > 6) {
						bShowContextMenu = false;	
					}
				} else if (modeTouch == GESTURE) {
					float rotation = Rotation (e) - oldRotation;
					float newScale = Spacing (e) / oldDist;
					float gestureoffset = newScale / prevScale;

					// Zoom is chosen when the finger distance ratio lies between 1.2 and 2 or
					// between 0.5 and 0.8. Otherwise rotate is chosen once the angle has changed
					// by more than 6 degrees; if neither holds, the mode stays GESTURE.
					if ((newScale > 1.2 && newScale < 2) || (newScale < 0.8 && newScale > 0.5)) {
						modeTouch = ZOOM;
					
					}else if (Math.Abs (rotation) > 6) {
						modeTouch = ROTATE;	
					}			
				} else if (modeTouch == ZOOM) 
				{
					
					// Relative change in finger distance since the second finger landed. For
					// example, a distance of 200 that grows to 260 gives 0.3, which becomes a
					// stretch factor of 1.006 on each move event, so the growth adds up across
					// events.
					float moffset = (Spacing (e) - oldDist) / oldDist; 
					float newScale = Math.Abs(moffset / prevScale);

					

					// Zooming applies only when something is selected and the change measured
					// against the last factor stays between 0.2 and 2.
					if (SvgManager.Instance.CurrentListIdOfSelectedObjects.Count > 0 &&newScale<2 && newScale >0.2) 
					{
						moffset = 1+ moffset * 0.02f;
						SvgManager.Instance.ProcessStretch0 (moffset, moffset);									
						prevScale = moffset;
						SyncSurface ();
					} 		
				} else if (modeTouch == ROTATE) {

					float rotation = Rotation (e) - oldRotation;
					
					if (SvgManager.Instance.CurrentListIdOfSelectedObjects.Count > 0) {
						// Each move event rotates the selection by 5 percent of the angle change
						// since the gesture began.
						SvgManager.Instance.ProcessRotate0 (rotation*0.05f);
						SyncSurface();
					}
				}
				Invalidate ();
				return true;
			case MotionEventActions.Up:
				modeTouch = NONE;
				prevScale = 1;

				OnTouchUp(new PointF (e.GetX (), e.GetY ()));
				return base.OnTouchEvent (e);
			// After a finger lifts the mode is NONE, so the remaining finger's moves are ignored
			// until a new touch-down. A selection changed by the gesture is committed here.
			case MotionEventActions.PointerUp:
				modeTouch = NONE;
				prevScale = 1;
				if (SvgManager.Instance.CurrentListIdOfSelectedObjects.Count > 0) {
					SvgManager.Instance.ProcessEnd (true);
				}
				
				Invalidate ();
				return true;
			// Returning false for any other action, such as a cancel, leaves it unconsumed.
			default:
				return false;
			}
		
		}

		/// <summary>
		/// Distance between the first two pointers.
		/// </summary>
		float Spacing (MotionEvent e)
		{

			float x = e.GetX (0) - e.GetX (1);
			float y = e.GetY (0) - e.GetY (1);
			return FloatMath.Sqrt (x * x + y * y);

		}

		/// <summary>
		/// Angle in degrees of the line from pointer 1 to pointer 0, from Atan2, in the range -180
		/// to 180.
		/// </summary>
		float Rotation (MotionEvent e)
		{

			double delta_x = (e.GetX (0) - e.GetX (1));
			double delta_y = (e.GetY (0) - e.GetY (1));
			double radians = Math.Atan2 (delta_y, delta_x);
			return (float)Java.Lang.Math.ToDegrees (radians);

		}


		public void SurfaceChanged (ISurfaceHolder holder, Format format, int width, int height)
		{
		}
		
		/// <summary>
		/// Requests a full redraw, including the cache.
		/// </summary>
		public void SurfaceCreated (ISurfaceHolder holder)
		{
			SyncSurface ();
		}
		
		public void SurfaceDestroyed (ISurfaceHolder holder)
		{
			flag = false;
		}

		public void SurfaceRedrawNeeded (ISurfaceHolder holder)
		{
		}

		/// <summary>
		/// True while the micro-control panel is added to the window manager.
		/// </summary>
		bool isOpenControl = false;
	}
}
