/*
 * Runs a full-screen, landscape drawing activity around MainView and the shared SvgManager, and
 * decides from the launch extras which document, if any, to open. OnCreate must run in order:
 * static instances, layout, view lookup, listeners, the right-side panels, then the extras. Two
 * toolbars feed one OnClick. It first records a mode code in the btn field, then applies that mode
 * to MainView or SvgManager. Side panels are overlay views owned by LocalWindowManagerInstance,
 * and most user actions clear them. A Java timer grabs the window as a scaled JPEG and posts its
 * path on the clipboard, gated by MainView.CanShot.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Drawing;
using System.Text;
using TelmeNix.MyView;
using TelmeNix.Utils;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using SvgLib;
using SvgLib.Framework.Enum;
using TelmeNix.UI;
using TelmeNix.UI.Entity;
using TelmeNix.Control;

namespace TelmeNix
{
    /// <summary>
    /// The listed ConfigChanges mean rotation and keyboard changes are handled by this activity
    /// instead of recreating it. So the views found in OnCreate, the opened document and the cached
    /// screen size stay in place, and the screen is held in landscape.
    /// </summary>
    [Activity(Label = "TelmeNix", MainLauncher = true, Icon = "@drawable/Icon", Theme = "@style/Theme.Splash", Name = "telmenix.MainActivity"
        , ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.Keyboard
        , ScreenOrientation = ScreenOrientation.Landscape, HardwareAccelerated = true)]
    public class MainActivity : Activity, View.IOnClickListener, View.IOnLongClickListener, IOnClickUpdateView, KJPicView.IDocumentDragDropListenter
    {
        #region 属性对象

        /// <summary>
        /// Filled from the IntentType_GroupInfo extra in OnCreate. A non-empty value makes the
        /// group button visible and is parsed into StudentGroup.
        /// </summary>
        public string GroupInfoJson = "";//所有组信息

        #endregion
        /// <summary>
        /// Static pointer to the live activity. It is set in OnCreate and again in ReInitActivity
        /// on each resume. The screen-size helpers and several click paths reach the window manager
        /// and the overlay helper through it, so it must be assigned before they run.
        /// </summary>
        public static MainActivity Instance;
        /// <summary>
        /// Captured once in OnCreate from the default display, in pixels.
        /// </summary>
        public static int ScreenWidth;
        public static int ScreenHeight;
        public static int getScreenWidth(Context context)
        {
            // Reads fresh metrics each call through the static Instance, so it only works after
            // OnCreate has set Instance.
            IWindowManager WM = MainActivity.Instance.WindowManager;
            DisplayMetrics metric = new DisplayMetrics();
            WM.DefaultDisplay.GetMetrics(metric);
            return metric.WidthPixels;
        }
        public static int getScreenHeight(Context context)
        {
            // Same lookup as getScreenWidth but returns the height in pixels; it also depends on
            // Instance being set.
            IWindowManager WM = MainActivity.Instance.WindowManager;
            DisplayMetrics metric = new DisplayMetrics();
            WM.DefaultDisplay.GetMetrics(metric);
            return metric.HeightPixels;
        }

        #region Intent传递电子教案属性对象

        //来自应用市场程序发送的通知截屏/下课交互、接收、返回网址的剪贴板标识
        public const string ClipboardLabel_Share_Send = "TB_Groupshare_Send";
        /// <summary>
        /// Clipboard label constants; the clipboard is how this activity exchanges messages with
        /// other apps, as OnCreate and getBitmapFromView do with their own labels.
        /// </summary>
        public const string ClipboardLabel_Share_Receive = "TB_Groupshare_Receive";
        public const string ClipboardLabel_Share_Url = "TB_Groupshare_WebUrl";

        //课堂内容类型，Normal为1、Exercise为2
        public const int IntentType_Default = 0;
        /// <summary>
        /// Values carried in the IntentType_Key extra. Each non-default value makes OnCreate read a
        /// different set of extras and pick a different document path to open.
        /// </summary>
        public const int IntentType_Probe = 1;
        public const int IntentType_Exercise = 2;
        public const int IntentType_Resource = 3;

        //传递Intent参数标识
        public const string IntentType_Key = "TB_IntentType";
        /// <summary>
        /// Stays at IntentType_Default (0) when there are no extras or the key is missing. Any
        /// non-default value also changes how Back behaves in OnKeyDown.
        /// </summary>
        public int IntentType = IntentType_Default;
        public const string IntentType_GroupInfo = "TB_Student_Infos";
        /// <summary>
        /// Null unless the group JSON extra was non-empty. It is then created empty and filled with
        /// whatever the JSON parse returned.
        /// </summary>
        public List<StudentInfo> StudentGroup;

        public MyPanel leftPanel;
        /// <summary>
        /// Reset to 0 at the start of every OnClick that passes the CanEdit check.
        /// </summary>
        public static int LeftOffset = 0;

        #region 课堂探针参数和结果

        //本地脚本下发 探针参数，PDF列表、组名、组命令
        public const string IntentProbe_Argument_Files_Key = "TB_IntentProbe_Files";
        /// <summary>
        /// Each array may be null when its extra is absent; OnCreate checks each one before writing
        /// it out.
        /// </summary>
        public string[] IntentProbe_Argument_Files;
        public const string IntentProbe_Argument_Group_Icons_Key = "TB_IntentProbe_Group_Icons";
        public string[] IntentProbe_Argument_Group_Icons;
        public const string IntentProbe_Argument_Group_Names_Key = "TB_IntentProbe_Group_Names";
        public string[] IntentProbe_Argument_Group_Names;
        public const string IntentProbe_Argument_Group_IDs_Key = "TB_IntentProbe_Group_IDs";
        public string[] IntentProbe_Argument_Group_IDs;
        public const string IntentProbe_Argument_Document_Key = "TB_IntentProbe_Document";
        /// <summary>
        /// Path opened on start when IntentType is the probe type.
        /// </summary>
        public string IntentProbe_Argument_Document;

        //探针结果标识
        public const string IntentProbe_Result_File_Key = "TB_IntentProbe_Result_File";

        #endregion

        #region 课堂练习参数和结果

        //本地脚本下发 课堂练习参数 练习题组文档
        public const string IntentExercise_Argument_Document_Key = "TB_IntentExercise_Document";
        /// <summary>
        /// Path opened on start when IntentType is the exercise type.
        /// </summary>
        public string IntentExercise_Argument_Document;

        //课堂练习结果：  发送端对应的收包端返回结果
        public const string IntentExercise_Result_File_key = "TB_IntentExercise_Result_File";

        //教师下课过程中，截屏板书图形数据的PNG图片标识
        public const string Intent_ShotScreen_Key = "TB_ShotScreen_Bitmap";

        #endregion

        #region 课件资源  IntentType_Resource ：3

        //本地脚本下发 课件资源参数 教师PPT课件路径
        public const string IntentResource_Argument_Document_Key = "TB_IntentResource_Document";
        /// <summary>
        /// Path opened on start when IntentType is the resource type; OnCreate also creates its
        /// parent directory if missing.
        /// </summary>
        public string IntentResource_Argument_Document;
        //课件资源相关联的板书文档创建时的缩略图
        public const string IntentResource_Argument_Thumb_Key = "TB_IntentResource_PNG_File";
        /// <summary>
        /// Stays false when the extra is missing, since GetBoolean defaults to false.
        /// </summary>
        public bool IntentResource_Argument_Thumb = false;

        #endregion

        #endregion
        /// <summary>
        /// Becomes true only when OnCreate opened an existing document from the extras. It then
        /// hides the close button and switches Back handling in OnKeyDown to save-or-confirm.
        /// </summary>
        private bool outStart = false;//非启动的电子教师文件，点击效果
        private RelativeLayout mRLayout = null;
        private Button btnMouse = null;
        private Button btnText = null;
        private Button btnPenBlack = null;
        private Button btnPenSmall = null;
        private Button btnPenBlue = null;
        private Button btnPenMid = null;
        private Button btnPenRed = null;
        private Button btnPenLarge = null;
        private Button btnLine = null;
        private Button btnRect = null;
        private Button btnOval = null;
        private Button btnTriangle = null;
        private Button btnTriangle90 = null;
        private Button btnTrapezoidal = null;
        private Button btnFolderTbk = null;
        private Button btnPicture = null;
        private Button btnDeletePage = null;
        private Button btnEraser = null;
        private Button btnDelete = null;
        private Button btnSave = null;
        private Button btnClose = null;

        //左侧垂直伸缩布局工具栏按钮
        private ImageButton ibtMouse;
        private ImageButton ibtPen;
        private ImageButton ibtErase;
        private ImageButton ibtText;
        private ImageButton ibtShape;
        private ImageButton ibtImage;
        private ImageButton ibtMiBack;
        private ImageButton ibtDoEdit;
        private ImageButton ibtOpen;
        private ImageButton ibtSave;
        private ImageButton ibtDelete;
        private ImageButton ibtResource;
        private ImageButton ibtGroup;

        #region 新UI控件和视图对象
        /// <summary>
        /// 解锁板块中包含的全部子板块（控件）
        /// </summary>
        public ImageView ScreenLock;

        public RelativeLayout PageNoViewer { get; private set; }
        public Bitmap CameraBitmap;
        public MyVideoView VideoView;
        public ScrollView ToolbarViewer;
        public MainView MainView;
        public ListView ShareView;
        public RelativeLayout DrawerEdit;
        public RelativeLayout DrawerShare;
        public Button ButtonRecord;
        private RelativeLayout PageNumLayout;


        /// <summary>
        /// Helper that owns the floating side-panel views. Clicks, drag-drop and OnStop all call
        /// RemoveAllView on it, and IsShareMode asks it whether any view is showing.
        /// </summary>
        public WindowManagerUtils LocalWindowManagerInstance;

        #endregion

        #region  解屏幕时的广播接收器
        //解锁板块  触摸屏蔽和解除需要的常量
        public static string ACTION_SCREEN_LOCKED = "android.intent.action.zenvonor.systembutton.hide";
        public static string ACTION_SCREEN_UNLOCKED = "android.intent.action.zenvonor.systembutton.show";
        #endregion

        /// <summary>
        /// 教师客户端和学生客户端，进行组间共享时的全局对象
        /// </summary>
        public TelmeNix.UI.GuideLayout guideLayout;
        public TelmeNix.UI.GuideLayout guideLayoutOper;
        public TelmeNix.UI.GuideLayout groupShareData;
        public TelmeNix.UI.GuideLayout kjPicView;
        private ImageView kjpic;

        private ImageView page_pre;
        private ImageView page_next;
        private TextView pageNum;

        /// <summary>
        /// Obtained once in Init; the handler grows or shrinks its Width and re-applies it to the
        /// resource panel.
        /// </summary>
        private WindowManagerLayoutParams lp;//跨板块 显示 共享信息视图的 窗口参数对象

        private RelativeLayout main_edit;// 当前使用的板块 访问到右侧板块对象

        /// <summary>
        /// Created in Init before KJPicView, because that panel receives it in its constructor and
        /// posts width changes through it.
        /// </summary>
        private Handler handler;//手势控制右侧板块和业务板块的消息处理 Handler


        #region 跨板块操控右侧板块组间共享(GroupShareDataView)、右侧课件资源(KJPicView)
        /// <summary>
        /// A new receiver is created and registered in each OnResume and unregistered in OnPause,
        /// so the two calls must stay paired.
        /// </summary>
        ScreenLockReceiver receiver;

        /// <summary>
        /// 当前点击 左侧工具栏 哪一项
        /// </summary>
        private int btn;
        /// <summary>
        /// 当前左侧工具栏点击项 对应的容器视图
        /// </summary>
        private View view = null;

        /// <summary>
        /// 当前视图容器(PPT课件资源视图 or  组间共享展示视图)
        /// </summary>
        private GuideLayout tempView = null;
        #endregion
        #region 2次Back操作退出窗体
        int exitCount = 0;
        /// <summary>
        /// Null until the first Back press; AgainExit compares the next press against it to detect
        /// a double press within two seconds.
        /// </summary>
        DateTime? lastBackKeyDownTime = null;
        #endregion
 
        #region 电子课件中的 文档复制粘贴功能项
        //关于右键菜单项的常量
        public const int MENU_ITEM_UNDO = 1;
        /// <summary>
        /// Item ids matched in OnContextItemSelected; any other id falls through to the base
        /// handler.
        /// </summary>
        public const int MENU_ITEM_REDO = 2;
        public const int MENU_ITEM_CUT = 3;
        public const int MENU_ITEM_COPY = 4;
        public const int MENU_ITEM_PASTE = 5;
        public const int MENU_ITEM_DELETE = 6;
        public const int MENU_ITEM_SELECT_ALL = 7;
        public const int MENU_ITEM_GROUP = 8;
        public const int MENU_ITEM_UNGROUP = 9;
        #endregion

        #region 实现板书截图后分享的功能
        //保存退出、不保存关闭的剪贴板标识
        public static string ClipboardLabel_SaveAndExit = "TB_SaveAndExit";
        public static readonly String ClipboardLabel_NoSave = "TB_NoSave_Close";

        //截屏剪贴板内容
        public static readonly String ClipboardLabel_ShotStart = "TB_ScreenShotStart";
        public static readonly String ClipboardLabel_ShotStop = "TB_ScreenShotStop";

        /// <summary>
        /// 启动定时器
        /// </summary>
        Java.Util.Timer timer;
        /// <summary>
        /// Wraps TimerShotScreen for the Java timer; StartShotScreen replaces it each time it runs.
        /// </summary>
        Java.Util.TimerTask shoter;

        #endregion


        #region 手机左边的可以弹出和隐藏上下工具栏
        ImageButton toolbarMainButton;
        LinearLayout uptoolbar;
        LinearLayout downtoolbar;
        /// <summary>
        /// Loaded once in Init and reused for both toolbars when they are shown or hidden.
        /// </summary>
        Animation fadein;
        Animation fadeout;

        #endregion
        /// <summary>
        /// Only calls base, so a new launch intent's extras are not read here; the mode chosen in
        /// OnCreate stays in effect.
        /// </summary>
        protected override void OnNewIntent(Intent intent)//这个方法在接受返回的消息后执行
        {
            base.OnNewIntent(intent);
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // The no-title feature has to be requested before SetContentView adds content, so
            // these window calls come first.
            RequestWindowFeature(WindowFeatures.NoTitle);
            Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
            // Instance and SvgManager.Instance are assigned before the layout is inflated, because
            // FindViewControls hands SvgManager.Instance to MainView and later helpers read
            // Instance.
            MainActivity.Instance = this;
            LocalWindowManagerInstance = new WindowManagerUtils();
            SvgManager.Instance = SvgManager.GetNewInstance();

            SetContentView(Resource.Layout.Main);
            FindViewControls();
            SetClickOn();
            // Screen size is read after the content is set and cached in the static fields for
            // other code to use.
            DisplayMetrics displaymetrics = new DisplayMetrics();
            this.WindowManager.DefaultDisplay.GetMetrics(displaymetrics);
            ScreenWidth = displaymetrics.WidthPixels;
            ScreenHeight = displaymetrics.HeightPixels;
            // Registers MainView for context menus, so long presses there lead to
            // OnContextItemSelected.
            RegisterForContextMenu(MainView);

            #region 新增加电子右侧课件资源显示区域(KJPicView)   

            // Init needs MainView from FindViewControls, since it passes MainView as a drag
            // listener. AddListener needs the views Init found, so this order is required.
            Init();
            AddListener();

            // The group button starts hidden and is shown below only when non-empty group JSON
            // arrives.
            ibtGroup.Visibility = ViewStates.Gone;

            #endregion
            // With no extras, IntentType stays default, filename stays null and no document is
            // opened.
            if (this.Intent.Extras != null)
            {
                //IntentType:1 课堂探针/2 课堂练习/3 课件资源
                IntentType = Intent.Extras.GetInt(IntentType_Key, IntentType_Default);
                #region 打开电子课件的情况     1  正常显示课件信息，共享结果处理(电子教案插入图片或者教写，学生的答案)
                if (IntentType == IntentType_Probe)//课堂探针脚本下发
                {
                    IntentProbe_Argument_Files = Intent.Extras.GetStringArray(IntentProbe_Argument_Files_Key);
                    IntentProbe_Argument_Group_Icons = Intent.Extras.GetStringArray(IntentProbe_Argument_Group_Icons_Key);
                    IntentProbe_Argument_Group_Names = Intent.Extras.GetStringArray(IntentProbe_Argument_Group_Names_Key);
                    IntentProbe_Argument_Group_IDs = Intent.Extras.GetStringArray(IntentProbe_Argument_Group_IDs_Key);
                    IntentProbe_Argument_Document = Intent.Extras.GetString(IntentProbe_Argument_Document_Key);
                    // Writes every non-null probe array, then the document path, one value per
                    // line to test.txt under the SD path. CreateText overwrites any earlier file,
                    // and a null document path writes an empty line.
                    StreamWriter strw = File.CreateText(TelmeNix.MyActivity.FileBrowser.FileUtil.GetSDPath() + "/test.txt");
                    if (IntentProbe_Argument_Files != null)
                        foreach (string s in IntentProbe_Argument_Files)
                            strw.WriteLine(s);

                    if (IntentProbe_Argument_Group_Icons != null)
                        foreach (string s in IntentProbe_Argument_Group_Icons)
                            strw.WriteLine(s);
                    if (IntentProbe_Argument_Group_Names != null)
                        foreach (string s in IntentProbe_Argument_Group_Names)
                            strw.WriteLine(s);

                    if (IntentProbe_Argument_Group_IDs != null)
                        foreach (string s in IntentProbe_Argument_Group_IDs)
                            strw.WriteLine(s);
                    strw.WriteLine(IntentProbe_Argument_Document);

                    strw.Close();
                }
                else if (IntentType == IntentType_Resource)
                {
                    IntentResource_Argument_Document = Intent.Extras.GetString(IntentResource_Argument_Document_Key);
                    LogUtil.Log2File(string.Format("IntentType_Resource= {0} ", IntentResource_Argument_Document));
                    // Makes sure the parent folder of the resource document path exists before
                    // anything is saved there.
                    var dir=System.IO.Path.GetDirectoryName(IntentResource_Argument_Document);
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);

                    }
                    // Reads the thumbnail flag for the resource case; GetBoolean yields false when
                    // the extra is missing.
                    IntentResource_Argument_Thumb = Intent.Extras.GetBoolean(IntentResource_Argument_Thumb_Key);
                    LogUtil.Log2File(string.Format("IntentType_Resource Thumb= {0} ", IntentResource_Argument_Thumb));
                }
                else if (IntentType == IntentType_Exercise)//2:课堂练习
                {
                    IntentExercise_Argument_Document = Intent.Extras.GetString(IntentExercise_Argument_Document_Key);
                }
                #endregion

                #region //组间共享组织架构数据打包传递传递
                // GetString returns null when the extra is missing, which IsNullOrEmpty below
                // treats like an empty string.
                GroupInfoJson = Intent.Extras.GetString(MainActivity.IntentType_GroupInfo);
                LogUtil.Log2File(string.Format("学生列表GroupInfoJson=【{0}】", GroupInfoJson));
                if (!string.IsNullOrEmpty(GroupInfoJson))
                {
                    ibtGroup.Visibility = ViewStates.Visible;
                    StudentGroup = new List<StudentInfo>();
                    // If parsing yields null, StudentGroup stays empty and no current student is
                    // chosen. Otherwise the first student becomes the share panel's current one.
                    List<StudentInfo> list = TelmeNix.Utils.JsonHelper.Json2Obj<List<StudentInfo>>(GroupInfoJson);
                    if (list != null)
                        StudentGroup.AddRange(list);

                    if (StudentGroup.Count > 0)
                        ((GroupShareDataView)groupShareData).currentStudent = StudentGroup[0];
                }
              
                #endregion
            }
            #region 从新的数据文件读取小组信息并显示 组、成员传递 进行交互

            ((KJPicView)kjPicView).NotifyIntent();
            ((GroupShareDataView)groupShareData).NotifyIntent();

            // Picks the document path from the mode. Default and any unknown IntentType value
            // leave it null, so nothing is opened.
            String filename = null;

            if (IntentType == IntentType_Default)
                filename = null;
            else if (IntentType == IntentType_Probe)//探针
                filename = IntentProbe_Argument_Document;
            else if (IntentType == IntentType_Exercise)//课堂练习
                filename = IntentExercise_Argument_Document;
            else if (IntentType == IntentType_Resource)//课堂资源
                filename = IntentResource_Argument_Document;
            LogUtil.Log2File(string.Format("Open File :{0}", filename));
            // Only an existing file is opened. Opening it marks outStart and hides the close
            // button, so leaving goes through the Back-key path in OnKeyDown.
            if ((filename != null) && (File.Exists(filename)))
            {
                MainView.Open(filename);
                outStart = true;//非启动的电子教师文件，点击效果
                btnClose.Visibility = ViewStates.Invisible;
            }

            #endregion
            // Lower-cases manufacturer plus model. Unless that string contains the one device
            // identifier checked here, a TB_StartOK clip is posted as a start signal.
            string strManu = (Android.OS.Build.Manufacturer + Android.OS.Build.Model).ToLower();
            if (!strManu.Contains("samsunggt-p5110"))
            {
                MainView.ClipboardManager.PrimaryClip = ClipData.NewPlainText("TB_StartOK", "OK");

                LogUtil.Log2File(string.Format("OnCreate Sent OK Message"));
            }
        }//..OnCreat
        #region init

        /// <summary>
        /// Looks up every left-toolbar button, the page-number area, the video view and MainView.
        /// It must run after SetContentView and before Init, which uses MainView.
        /// </summary>
        private void FindViewControls()
        {
            ScreenLock = FindViewById<ImageView>(Resource.Id.ScreenLock1);
            leftPanel = FindViewById<MyPanel>(Resource.Id.leftPanel);

            btnMouse = FindViewById<Button>(Resource.Id.leftbtnmouse);
            btnText = FindViewById<Button>(Resource.Id.leftbtntextinp);
            btnPenBlack = FindViewById<Button>(Resource.Id.leftbtnpenblack);
            btnPenSmall = FindViewById<Button>(Resource.Id.leftbtnpensmall);
            btnPenBlue = FindViewById<Button>(Resource.Id.leftbtnpenblue);
            btnPenMid = FindViewById<Button>(Resource.Id.leftbtnpenmid);
            btnPenRed = FindViewById<Button>(Resource.Id.leftbtnpenred);
            btnPenLarge = FindViewById<Button>(Resource.Id.leftbtnpenlarge);
            btnLine = FindViewById<Button>(Resource.Id.leftbtnline);
            btnRect = FindViewById<Button>(Resource.Id.leftbtnrectangle);
            btnOval = FindViewById<Button>(Resource.Id.leftbtnellipse);
            btnTriangle = FindViewById<Button>(Resource.Id.leftbtntriangle);
            btnTriangle90 = FindViewById<Button>(Resource.Id.leftbtntriangle90);
            btnTrapezoidal = FindViewById<Button>(Resource.Id.leftbtntrapezoidal);
            btnFolderTbk = FindViewById<Button>(Resource.Id.leftbtnopen);
            btnPicture = FindViewById<Button>(Resource.Id.leftbtnpic);
            btnDeletePage = FindViewById<Button>(Resource.Id.leftbtndeletepage);
            btnEraser = FindViewById<Button>(Resource.Id.leftbtnpeice);
            btnDelete = FindViewById<Button>(Resource.Id.leftbtndel);
            btnSave = FindViewById<Button>(Resource.Id.leftbtnsave);
            btnClose = FindViewById<Button>(Resource.Id.leftbtnquit);

            PageNumLayout = FindViewById<RelativeLayout>(Resource.Id.PageNum);

            MainView = FindViewById<MainView>(Resource.Id.content);
            // Binds MainView to the SvgManager created in OnCreate. ReInitActivity later reads it
            // back from here to restore SvgManager.Instance.
            MainView.SvgManagerInstance = SvgManager.Instance;
            VideoView = FindViewById<MyVideoView>(Resource.Id.videoView);
            ToolbarViewer = FindViewById<ScrollView>(Resource.Id.ToolbarView);
        }

        /// <summary>
        /// Routes every left button to OnClick, gives btnDelete a long-click handler, refreshes
        /// MainView when the panel closes, and attaches a gesture listener to the page-number area.
        /// </summary>
        private void SetClickOn()
        {
            btnMouse.SetOnClickListener(this);
            btnText.SetOnClickListener(this);
            btnPenBlack.SetOnClickListener(this);
            btnPenSmall.SetOnClickListener(this);
            btnPenBlue.SetOnClickListener(this);
            btnPenMid.SetOnClickListener(this);
            btnPenRed.SetOnClickListener(this);
            btnPenLarge.SetOnClickListener(this);

            btnLine.SetOnClickListener(this);
            btnRect.SetOnClickListener(this);
            btnOval.SetOnClickListener(this);
            btnTriangle.SetOnClickListener(this);
            btnTriangle90.SetOnClickListener(this);
            btnTrapezoidal.SetOnClickListener(this);

            btnFolderTbk.SetOnClickListener(this);
            btnPicture.SetOnClickListener(this);
            btnDeletePage.SetOnClickListener(this);
            btnEraser.SetOnClickListener(this);
            btnDelete.SetOnClickListener(this);
            btnSave.SetOnClickListener(this);

            btnClose.SetOnClickListener(this);

            // OnLongClick returns true, so a long press on delete is consumed and does not also
            // fire a click.
            btnDelete.SetOnLongClickListener(this);

            leftPanel.OnPanelClosed += (s, e) =>
            {
                MainView.RefreshDrawableState();
            };

            PageNumLayout.SetOnTouchListener(new MyGestureListener(this));
        }
        #endregion

        protected override void OnRestart()
        {
            base.OnRestart();
        }

        protected override void OnStart()
        {
            base.OnStart();

        }

        /// <summary>
        /// Called on each resume to point the static Instance and SvgManager.Instance back at this
        /// activity's objects. SvgManager.Instance comes from MainView, so it matches the manager
        /// bound at creation.
        /// </summary>
        private void ReInitActivity()
        {
            MainActivity.Instance = this;
            MainView = FindViewById<MainView>(Resource.Id.content);
            VideoView = FindViewById<MyVideoView>(Resource.Id.videoView);
            SvgManager.Instance = MainView.SvgManagerInstance;
        }

        /// <summary>
        /// ReInitActivity runs before base.OnResume so the statics are correct before any resumed
        /// code uses them.
        /// </summary>
        protected override void OnResume()//重新启动改方法执行
        {
            ReInitActivity();

            base.OnResume();

            // Listens for both the screen-locked and screen-unlocked actions with one receiver.
            IntentFilter intentFilter = new IntentFilter(ACTION_SCREEN_LOCKED);
            intentFilter.AddAction(ACTION_SCREEN_UNLOCKED);
            receiver = new ScreenLockReceiver();
            this.RegisterReceiver(receiver, intentFilter);
        }

        /// <summary>
        /// Turning off CanShot first makes pending timer ticks skip capture while the activity is
        /// paused.
        /// </summary>
        protected override void OnPause()
        {
            MainView.CanShot = false;
            base.OnPause();
            this.UnregisterReceiver(receiver);
        }

        /// <summary>
        /// Closes all side panels and deletes the share-data folder recursively. Any failure in the
        /// delete is caught and ignored so that base.OnStop still runs.
        /// </summary>
        protected override void OnStop()
        {
            MainActivity.Instance.LocalWindowManagerInstance.RemoveAllView();
            try
            {
                if (Directory.Exists(MainView.ShareDataPath))
                    Directory.Delete(MainView.ShareDataPath + Java.IO.File.Separator, true);
            }
            catch (Exception e)
            {
            }
            base.OnStop();
        }

        /// <summary>
        /// Cancels the capture timer so its ticks stop after the activity is gone.
        /// </summary>
        protected override void OnDestroy()
        {
            StopTimer();
            base.OnDestroy();
        }

        /// <summary>
        /// Only the scanner, camera, local image and local document request codes are forwarded to
        /// MainView; base still sees every result.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)//对返回结果的解析，调用MainView中的函数生成对应的交互模式
        {
            if (requestCode == MainView.REQUEST_CODE_SCANNER
                || requestCode == MainView.REQUEST_CODE_CAMERA
                || requestCode == MainView.REQUEST_CODE_LOCAL_IMAGE
                || requestCode == MainView.REQUEST_CODE_LOCAL_TBK)
            {
                MainView.OnActivityResult(requestCode, resultCode, data);
            }
            base.OnActivityResult(requestCode, resultCode, data);
        }

        /// <summary>
        /// Back is always consumed and never reaches base. The Home check here clears side panels,
        /// but only when no document was opened from the extras.
        /// </summary>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // With a non-default mode, Back either saves through MainView.OnSave(true) when
            // nothing was opened from the extras, or asks to leave without saving and finishes on
            // OK.
            if (keyCode == Keycode.Back && IntentType != IntentType_Default)
            {

                if (!outStart)
                {

                    MainView.OnSave(true);
                }
                else
                {
                    var alert = new Android.App.AlertDialog.Builder(this.MainView.Context);
                    alert.SetTitle(Resource.String.MessageDialogTitle);
                    alert.SetMessage(this.ApplicationContext.GetString(Resource.String.Message_ExitWindow_NoSaveDocument));
                    alert.SetPositiveButton(this.ApplicationContext.GetString(Resource.String.OK), (o, e1) =>
                    {
                        this.Finish();

                    });
                    alert.SetNegativeButton(this.ApplicationContext.GetString(Resource.String.CANCELwindow), (o, e2) => { });
                    alert.Show();
                }
                return true;
            }
            // Removing panels happens only when outStart is false; any exception from the overlay
            // helper is swallowed.
            if (keyCode == Keycode.Back || keyCode == Keycode.Home)
            {
                try
                {
                    if (!outStart)
                        LocalWindowManagerInstance.RemoveAllView();
                }
                catch (Exception ee)
                {

                }
            }
            // A default-mode launch never sets outStart, since no filename is chosen, so here Back
            // always reaches AgainExit.
            if (keyCode == Keycode.Back && e.Action == KeyEventActions.Down)
            {
                if (!outStart)
                    AgainExit();
                return true;
            }

            return base.OnKeyDown(keyCode, e);
        }
        #region 2次back退出
        /// <summary>
        /// Needs two presses within two seconds to finish. For example, press at 0 s shows a toast,
        /// a press at 1.5 s finishes, while a press at 3 s only shows the toast again and restarts
        /// the window.
        /// </summary>
        private void AgainExit()
        {
            if (!lastBackKeyDownTime.HasValue || DateTime.Now - lastBackKeyDownTime.Value > new TimeSpan(0, 0, 2))
            {
                string alertMsg = null;
                // The message depends on outStart: the not-saved warning when a document came from
                // the extras, otherwise the press-again prompt.
                if (outStart)
                {
                    alertMsg = base.Application.GetString(Resource.String.Message_ExitWindow_NoSaveDocument);
                }
                else
                {
                    alertMsg = base.Application.GetString(Resource.String.Message_ExitWindow_BeginPress);
                }
                Toast.MakeText(this.ApplicationContext, alertMsg, ToastLength.Short).Show();
                lastBackKeyDownTime = DateTime.Now;
            }
            else
            {
                this.Finish();
            }
        }
        #endregion

        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            return base.OnKeyUp(keyCode, e);
        }

        private void Init()//新增加组间共享和资源显示区域的初始化
        {
            // Messages 0 and 1 do the same thing: add Arg1 to the panel width and re-apply the
            // params. For example, Width 400 and Arg1 -50 give 350; a positive Arg1 widens the
            // panel.
            handler = new Handler(new Action<Message>((msg) =>
            {
                switch (msg.What)
                {
                    case 0:
                        lp.Width = lp.Width + msg.Arg1;
                        LocalWindowManagerInstance.UpdateView(kjPicView, lp);
                        break;
                    case 1:
                        lp.Width = lp.Width + msg.Arg1;
                        LocalWindowManagerInstance.UpdateView(kjPicView, lp);
                        break;
                    default: break;
                }
            }));

            // The params must exist before any message arrives, since the handler changes lp
            // directly.
            lp = LocalWindowManagerInstance.GetWindowManagerParams(this);
            main_edit = (RelativeLayout)FindViewById(Resource.Id.main_edit);
            kjpic = (ImageView)FindViewById(Resource.Id.kjpic);
            pageNum = (TextView)FindViewById(Resource.Id.pageNum);
            // Page label starts at 1/1 until a page change or UpdatePageNumber rewrites it.
            pageNum.Text = "1/1";
            page_pre = (ImageView)FindViewById(Resource.Id.page_pre);
            page_next = (ImageView)FindViewById(Resource.Id.page_next);
            PageNoViewer = FindViewById<RelativeLayout>(Resource.Id.PageNoViewer);
            // The two right-side panels are created here as GuideLayout objects. The resource
            // panel gets the handler so it can resize itself through messages.
            groupShareData = new GroupShareDataView(this);
            kjPicView = new KJPicView(this, handler);


            // Finds the collapsible toolbar pieces and the image buttons that AddListener and
            // SetBtnRadioSign rely on; these must be found before either runs.
            toolbarMainButton = (ImageButton)FindViewById(Resource.Id.buttontoolbar);// 工具栏
            uptoolbar = (LinearLayout)FindViewById(Resource.Id.UpToolbarLayout);
            downtoolbar = (LinearLayout)FindViewById(Resource.Id.DownToolbarLayout);
            fadein = AnimationUtils.LoadAnimation(this,
                Resource.Animation.layout_fadein);
            fadeout = AnimationUtils.LoadAnimation(this,
                Resource.Animation.layout_fadeout);

            //找到左侧垂直伸缩布局工具栏按钮
            ibtMouse = (ImageButton)FindViewById(Resource.Id.ibmouse);
            ibtPen = (ImageButton)FindViewById(Resource.Id.ibpen);
            ibtErase = (ImageButton)FindViewById(Resource.Id.iberase);
            ibtText = (ImageButton)FindViewById(Resource.Id.ibtext);
            ibtShape = (ImageButton)FindViewById(Resource.Id.ibshape);
            ibtImage = (ImageButton)FindViewById(Resource.Id.ibimage);
            ibtMiBack = (ImageButton)FindViewById(Resource.Id.ibmiback);
            ibtDoEdit = (ImageButton)FindViewById(Resource.Id.ibdoedit);
            ibtOpen = (ImageButton)FindViewById(Resource.Id.ibopen);
            ibtSave = (ImageButton)FindViewById(Resource.Id.ibsave);
            ibtDelete = (ImageButton)FindViewById(Resource.Id.ibdelete);
            ibtResource = (ImageButton)FindViewById(Resource.Id.ibresource);
            ibtGroup = (ImageButton)FindViewById(Resource.Id.ibgroup);

            ((GroupShareDataView)groupShareData)
                .SetOnStopDragListenter(MainView);
            ((KJPicView)kjPicView).SetOnStopDragListenter(this);

        }

        /// <summary>
        /// 获得那个位置学生的数据
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public string GetStudentShareFromPosition(int position)
        {
            //网络返回显示字符串
            if (position < 0 || position >= ((GroupShareDataView)groupShareData).listStuData.Count)
                return "";

            // Bounds are checked first, so an out-of-range position returns an empty string.
            StuShareData stuShareData = ((GroupShareDataView)groupShareData).listStuData[position];
            // Content is fetched lazily, once, and stored back on the entry. It is only fetched
            // when no content is cached and a thumbnail URL exists.
            if (string.IsNullOrEmpty(stuShareData.getShareContent())
                && !string.IsNullOrEmpty(stuShareData.thumbURL))
            {
                // A URL ending in xml, checked case-insensitively, is used as is. Otherwise the
                // last four characters are cut: "a.xml.png" becomes "a.xml".
                var path = stuShareData.thumbURL.ToLower().EndsWith("xml") ?
                    stuShareData.thumbURL : stuShareData.thumbURL.Substring(0, stuShareData.thumbURL.Length - 4);
                string xmlContent = ReadFileHelper.GetNetFileContext(path);
                stuShareData.setShareContent(xmlContent);
            }
            return stuShareData.getShareContent();
        }

        /// <summary>
        /// 右侧课件资源中选择一个PPT图片内容看，放置到左侧当前PPT文档中
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="bmp"></param>
        public void OnDocumentDragDrop(int x, int y, Bitmap bmp)
        {
            // Centres the image on the drop point: a drop at (500, 300) of a 200x100 bitmap
            // inserts it at (400, 250). The side panels close even when the bitmap is null.
            if (bmp != null)
            {
                MainView.InsertImage(x - bmp.Width / 2, y - bmp.Height / 2, bmp, false);
            }

            MainActivity.Instance.LocalWindowManagerInstance.RemoveAllView();
        }
        #region 增加PPT 翻页 显示当前页功能 和 缩小和显示板书区域功能
        /// <summary>
        /// Sends the resource tab, edit area, page arrows and every image button to OnClick; the
        /// main toolbar button gets its own toggle handler.
        /// </summary>
        private void AddListener()
        {
            kjpic.SetOnClickListener(this);
            main_edit.SetOnClickListener(this);
            page_next.SetOnClickListener(this);
            page_pre.SetOnClickListener(this);

            #region 板书视图中共享操作工具栏
            toolbarMainButton.Click += new EventHandler(ToolbarMainButton_Click);

            ibtMouse.SetOnClickListener(this);
            ibtPen.SetOnClickListener(this);
            ibtErase.SetOnClickListener(this);
            ibtText.SetOnClickListener(this);
            ibtShape.SetOnClickListener(this);
            ibtImage.SetOnClickListener(this);
            ibtMiBack.SetOnClickListener(this);
            ibtDoEdit.SetOnClickListener(this);
            ibtOpen.SetOnClickListener(this);
            ibtSave.SetOnClickListener(this);
            ibtDelete.SetOnClickListener(this);
            ibtResource.SetOnClickListener(this);
            ibtGroup.SetOnClickListener(this);

            // Same as the left delete button: a long press is consumed by OnLongClick and does
            // nothing else.
            ibtDelete.SetOnLongClickListener(this);
            #endregion

        }
        /// <summary>
        /// 隐藏左侧垂直布局收缩工具栏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolbarMainButton_Click(object sender, EventArgs e)
        {
            // Only the upper toolbar's visibility decides the direction. Both toolbars and the
            // button icon are always switched together so they stay in step.
            if (uptoolbar.Visibility == ViewStates.Visible)//如果现在这个给右边隐藏
            {
                uptoolbar.StartAnimation(fadeout);
                downtoolbar.StartAnimation(fadeout);
                uptoolbar.Visibility = ViewStates.Invisible;
                downtoolbar.Visibility = ViewStates.Invisible;
                toolbarMainButton.SetBackgroundResource(Resource.Drawable.buttonlefthide);

            }
            else
            {
                uptoolbar.StartAnimation(fadein);
                downtoolbar.StartAnimation(fadein);

                uptoolbar.Visibility = ViewStates.Visible;
                downtoolbar.Visibility = ViewStates.Visible;
                toolbarMainButton.SetBackgroundResource(Resource.Drawable.buttonleftshow);
            }
        }
        #endregion

        public void OnClickDrawView()//点击画板内部视图之后的处理方法
        {

            #region  收缩左侧工具栏，点击的视图（电子教案或者板书区域）范围的情况
            // Setting btn to 5 means the next click on a button that does not set btn applies the
            // last shape state again.
            btn = 5;
            MainActivity.Instance.LocalWindowManagerInstance.RemoveAllView();

            #endregion
        }
        public void OnClickFillView()//点击遮住视图范围之后的后续处理过程
        {
            // Same effect as OnClickDrawView: shape mode as the remembered mode, and all side
            // panels closed.
            btn = 5;
            MainActivity.Instance.LocalWindowManagerInstance.RemoveAllView();

        }
        /// <summary>
        /// 右侧分享视图是否显示；显示的话，重启生成新的板书页面
        /// </summary>
        /// <returns></returns>
        public bool IsShareMode() {
            // True while the overlay helper holds any view, meaning a side panel is open.
            if (MainActivity.Instance.LocalWindowManagerInstance.IsViewSetEmpty()) {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 重置全局路由信息为默认状态
        /// </summary>
        public void ResetState() {
            // Puts MainView back into pointer mode.
            MainView.OnMouse();
        }

        public void UpdatePageNumber()
        {
            // Shows the page as 1-based over the total: index 0 of 3 pages reads "1/3".
            pageNum.Text = (SvgManager.Instance.CurrentSvgDocumentIndex + 1) + "/" + SvgManager.Instance.TotolPagesCount;
        }


        //增加PPT左右翻页的功能 和 显示课件资源

        /// <summary>
        /// 点击出现的一个工具菜单
        /// </summary>
        /// <param name="v"></param>
        public void OnClick(View v)//左侧画笔菜单工具栏 事件处理
        {
            #region  是否可以编辑(绘写文档单元内容和属性)
            // When editing is off, the click is dropped before anything else, including closing
            // panels or changing button looks.
            if (Globals.CanEdit == false)
            {
                return;
            }

            #endregion

            // Every accepted click resets the offset and closes all side panels before the button
            // is handled.
            LeftOffset = 0;

            #region  清空右侧板块视图
            MainActivity.Instance.LocalWindowManagerInstance.RemoveAllView();

            #endregion
            // First pass: set tool state and the btn code (1 pointer, 2 text, 3 pen, 4 eraser, 5
            // shape, 6 group, 7 resources, -1 none). Buttons that do not set btn keep the previous
            // code, so the second pass applies the last mode again.
            switch (v.Id)
            {

                #region  画笔和橡皮擦实现
                case Resource.Id.leftbtnmouse:
                case Resource.Id.ibmouse:
                    #region 光标
                    // Pointer mode also remembers guideLayoutOper as the current side panel for
                    // the edit-area click.
                    btn = 1;
                    tempView = guideLayoutOper;
                    #endregion
                    break;
                case Resource.Id.leftbtntextinp:
                case Resource.Id.ibtext:
                    #region 选中文字效果
                    this.view = v;
                    btn = 2;
                    #endregion
                    break;
                case Resource.Id.leftbtnpensmall:
                    #region 画笔 颜色/粗细包括橡皮擦设置
                    // Pen width and colour buttons change SvgManager's stroke settings
                    // independently, then all switch to pen mode through btn 3.
                    SvgManager.Instance.StrokeWidth = 2;
                    btn = 3;
                    #endregion
                    break;
                case Resource.Id.leftbtnpenblue:
                    SvgManager.Instance.StrokeColor = System.Drawing.Color.Blue;
                    btn = 3;
                    break;
                case Resource.Id.leftbtnpenmid:
                    SvgManager.Instance.StrokeWidth = 6;
                    btn = 3;
                    break;
                case Resource.Id.leftbtnpenred:
                    SvgManager.Instance.StrokeColor = System.Drawing.Color.Red;
                    btn = 3;
                    break;
                case Resource.Id.leftbtnpenlarge:
                    SvgManager.Instance.StrokeWidth = 10;
                    btn = 3;
                    break;
                case Resource.Id.leftbtnpenblack:
                    SvgManager.Instance.StrokeColor = System.Drawing.Color.Black;
                    btn = 3;
                    break;
                #endregion

                #region 处理输入文字段 菜单功能处理

                // Shape buttons only remember the shape; the second pass copies LastShapeState
                // into SvgManager's current operation state.
                case Resource.Id.leftbtnline:
                    btn = 5;
                    MainView.LastShapeState = OperationState.STATE_LINE;
                    break;
                case Resource.Id.leftbtnrectangle:
                    btn = 5;
                    MainView.LastShapeState = OperationState.STATE_RECT;
                    break;
                case Resource.Id.leftbtnellipse:
                    btn = 5;
                    MainView.LastShapeState = OperationState.STATE_ELLIPSE;
                    break;
                case Resource.Id.leftbtntriangle:
                    btn = 5;
                    MainView.LastShapeState = OperationState.STATE_TRIANGLE;
                    break;
                case Resource.Id.leftbtntriangle90:
                    btn = 5;
                    MainView.LastShapeState = OperationState.STATE_RIGHT_ANGLED_TRIANGLE;
                    break;
                case Resource.Id.leftbtntrapezoidal:
                    btn = 5;
                    MainView.LastShapeState = OperationState.STATE_TRAPEZIA;
                    break;
                #endregion
                #region 打开新电子教案功能
                case Resource.Id.leftbtnopen:
                case Resource.Id.ibopen:
                    // Opening does not change btn, so the previous mode is applied again
                    // afterwards.
                    MainView.OnOpen();

                    break;
                #endregion
                case Resource.Id.leftbtnpic:
                    #region 电子教案插入素材功能
                    // Each popup button builds a new popup and shows it anchored at MainView; btn
                    // is left as it was.
                    PicPopUp picpop = new PicPopUp(this);
                    picpop.showPopUpAtLocation(MainView);
                    #endregion
                    break;
                case Resource.Id.ibpen:
                    #region 重新包装画笔属性
                    UI.N.PenPopUp penpop = new UI.N.PenPopUp(this);
                    penpop.showPopUpAtLocation(MainView);
                    #endregion
                    break;
                case Resource.Id.ibdelete:
                    UI.N.DelPopUp delpop = new UI.N.DelPopUp(this);
                    delpop.showPopUpAtLocation(MainView);
                    break;
                case Resource.Id.ibshape:
                    UI.N.ShapePopUp shapepop = new UI.N.ShapePopUp(this);
                    shapepop.showPopUpAtLocation(MainView);
                    break;
                case Resource.Id.ibimage:
                    UI.N.ImagePopUp impop = new UI.N.ImagePopUp(this);
                    impop.showPopUpAtLocation(MainView);
                    break;
                case Resource.Id.ibmiback:
                    UI.N.MiBackPopUP mipop = new UI.N.MiBackPopUP(this);
                    mipop.showPopUpAtLocation(MainView);
                    break;
                case Resource.Id.ibdoedit:
                    UI.N.DoEditPopUp doedit = new UI.N.DoEditPopUp(this);
                    doedit.showPopUpAtLocation(MainView);
                    break;
                case Resource.Id.leftbtnpeice:
                case Resource.Id.iberase:
                    // The eraser icon is switched on here. SetBtnRadioSign runs afterwards and
                    // sets the left eraser's background again from the clicked id.
                    btn = 4;
                    btnEraser.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.eraseron));
                    break;
                case Resource.Id.leftbtndeletepage:
                    // With nothing selected, a message is shown. Otherwise the selection is
                    // deleted and the surface redrawn.
                    if (SvgManager.Instance.CurrentListIdOfSelectedObjects.Count == 0)
                        Globals.View.ShowMessage(this.ApplicationContext.GetString(Resource.String.empty_element_list));
                    else
                    {
                        Globals.View.OnDeleteAsync();
                        MainView.SyncSurface(true);
                    }
                    break;
                case Resource.Id.leftbtndel:
                    {
                        // Nothing is deleted until OK is pressed. The callback then deletes pages
                        // through Globals.View, refreshes the page number and redraws, after this
                        // method has returned.
                        Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this.MainView.Context);

                        alert.SetTitle(Resource.String.MessageDialogTitle);

                        alert.SetMessage(this.ApplicationContext.GetString(Resource.String.MessageDeleteAll));

                        alert.SetPositiveButton(this.ApplicationContext.GetString(Resource.String.OK), (o, e) =>
                        {

                            Globals.View.OnDeletePageAsync(-1);
                            Globals.View.UpdatePageNumber();
                            MainView.SyncSurface(true);
                        });

                        alert.SetNegativeButton(this.ApplicationContext.GetString(Resource.String.CANCELwindow), (o, e) => { });

                        alert.Show();
                        break;
                    }
                case Resource.Id.leftbtnsave:
                case Resource.Id.ibsave:
                    // Save sets btn to -1 so the second pass changes no drawing mode.
                    btn = -1;
                    MainView.OnSave(false);
                    break;
                case Resource.Id.leftbtnquit:
                    #region PPT
                    //2次back退出窗口
                    AgainExit();

                    break;
                #endregion

                // Opens the group panel, remembers it as the current side panel and puts MainView
                // into pointer mode.
                case Resource.Id.ibgroup:
                    btn = 6;
                    groupShareData.OpenSetView();
                    tempView = groupShareData;
                    MainView.OnMouse();
                    break;
                // The resource tab and the resource image button both open the resource panel and
                // make it the current side panel.
                case Resource.Id.kjpic:
                case Resource.Id.ibresource:
                    btn = 7;
                    kjPicView.OpenSetView();
                    tempView = kjPicView;
                    break;
                case Resource.Id.page_pre:
                    // Page arrows update the label after the page changes and set CanShot, so the
                    // next timer tick takes a fresh capture.
                    btn = -1;
                    MainView.OnPrevPage(false);
                    pageNum.Text = (SvgManager.Instance.CurrentSvgDocumentIndex + 1) + "/" + SvgManager.Instance.TotolPagesCount;
                    MainView.CanShot = true;
                    break;
                case Resource.Id.page_next:
                    btn = -1;
                    MainView.OnNextPage(false);
                    pageNum.Text = (SvgManager.Instance.CurrentSvgDocumentIndex + 1) + "/" + SvgManager.Instance.TotolPagesCount;
                    MainView.CanShot = true;
                    break;
                case Resource.Id.main_edit:
                    // A click on the edit area closes whichever side panel was last opened, if
                    // any.
                    if (tempView != null)
                        tempView.CloseRightView();
                    break;
                default:
                    break;
            }

            // Button highlights are updated for every accepted click before the mode is applied.
            SetBtnRadioSign(v.Id);
            switch (btn)
            {

                #region 画图事件处理
                case 1:
                    MainView.OnMouse();
                    break;
                case 2:
                    MainView.OnText();
                    break;
                case 3:
                    MainView.OnPen(false);
                    break;
                case 4:
                    MainView.OnEraser(false);
                    break;
                case 5:
                    // Copies the remembered shape into SvgManager, so drawing uses the last chosen
                    // shape.
                    SvgManager.Instance.CurrentOperationState = MainView.LastShapeState;
                    break;
                case 6:
                    break;
                case 7:
                    break;
                default:
                    break;

                    #endregion
            }
        }

        /// <summary>
        /// 描黑按下的按钮
        /// </summary>
        /// <param name="id"></param>
        private void SetBtnRadioSign(int id)
        {
            // Open, picture and delete-all leave every highlight untouched. For any other id, each
            // left button shows its on drawable only when its id matches.
            if (id == Resource.Id.leftbtnopen || id == Resource.Id.leftbtnpic || id == Resource.Id.leftbtndel)
            {
                return;
            }
            if (id == Resource.Id.leftbtnmouse)
            {
                btnMouse.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.scoreon));
            }
            else
            {
                btnMouse.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.scorer));
            }

            if (id == Resource.Id.leftbtntextinp)
            {
                btnText.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.texton));
            }
            else
            {
                btnText.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.text));
            }

            if (id == Resource.Id.leftbtnpenblack)
            {
                btnPenBlack.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.huamon));
            }
            else
            {
                btnPenBlack.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.huam));
            }


            if (id == Resource.Id.leftbtnpensmall)
            {
                btnPenSmall.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.xiainyiheon));
            }
            else
            {
                btnPenSmall.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.xianyixion));
            }

            if (id == Resource.Id.leftbtnpenblue)
            {
                btnPenBlue.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.huaxianlanson));
            }
            else
            {
                btnPenBlue.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.huaxianlanseon));
            }


            if (id == Resource.Id.leftbtnpenmid)
            {
                btnPenMid.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.xianerheon));
            }
            else
            {
                btnPenMid.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.xianerion));
            }

            if (id == Resource.Id.leftbtnpenred)
            {
                btnPenRed.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.hongxianseon));
            }
            else
            {
                btnPenRed.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.huaxianseon));
            }

            if (id == Resource.Id.leftbtnpenlarge)
            {
                btnPenLarge.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.xiansanheon));
            }
            else
            {
                btnPenLarge.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.xianshanion));
            }

            if (id == Resource.Id.leftbtnline)
            {
                btnLine.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.zhixianon));
            }
            else
            {
                btnLine.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.zhixian));
            }

            if (id == Resource.Id.leftbtnrectangle)
            {
                btnRect.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.zhengfangseon));
            }
            else
            {
                btnRect.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.zhengfangse));
            }

            if (id == Resource.Id.leftbtnellipse)
            {
                btnOval.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.yuanon));
            }
            else
            {
                btnOval.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.yuan));
            }

            if (id == Resource.Id.leftbtntriangle)
            {
                btnTriangle.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.sanjiaoton));
            }
            else
            {
                btnTriangle.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.sanjiao));
            }

            if (id == Resource.Id.leftbtntriangle90)
            {
                btnTriangle90.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.zhijiaosanjiaoon));
            }
            else
            {
                btnTriangle90.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.zhijiaosanjiao));
            }

            if (id == Resource.Id.leftbtntrapezoidal)
            {
                btnTrapezoidal.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.tixingon));
            }
            else
            {
                btnTrapezoidal.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.tixing));
            }

            if (id == Resource.Id.leftbtnpeice)
            {
                btnEraser.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.eraseron));
            }
            else
            {
                btnEraser.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.eraser));
            }

            // The resource tab switches to its selected image only when it was the one clicked.
            if (id == Resource.Id.kjpic)
            {
                kjpic.SetImageResource(Resource.Drawable.tab2);
            }
            else
            {
                kjpic.SetImageResource(Resource.Drawable.tab1);
            }




            // Exactly the clicked image button, if any, gets the selected background. The group
            // button is not in this list.
            SetImageButtonBack(ibtMouse, id == Resource.Id.ibmouse);
            SetImageButtonBack(ibtPen, id == Resource.Id.ibpen);
            SetImageButtonBack(ibtErase, id == Resource.Id.iberase);
            SetImageButtonBack(ibtText, id == Resource.Id.ibtext);
            SetImageButtonBack(ibtShape, id == Resource.Id.ibshape);
            SetImageButtonBack(ibtImage, id == Resource.Id.ibimage);
            SetImageButtonBack(ibtMiBack, id == Resource.Id.ibmiback);
            SetImageButtonBack(ibtDoEdit, id == Resource.Id.ibdoedit);
            SetImageButtonBack(ibtOpen, id == Resource.Id.ibopen);
            SetImageButtonBack(ibtSave, id == Resource.Id.ibsave);
            SetImageButtonBack(ibtDelete, id == Resource.Id.ibdelete);
            SetImageButtonBack(ibtResource, id == Resource.Id.ibresource);

        }

        /// <summary>
        /// Selected buttons get the buttonlefthide background and all others get buttonleftshow.
        /// </summary>
        private void SetImageButtonBack(ImageButton ibt, bool clicked)
        {
            if (!clicked)
            {
                ibt.SetBackgroundResource(Resource.Drawable.buttonleftshow);
            }
            else
            {
                ibt.SetBackgroundResource(Resource.Drawable.buttonlefthide);
            }
        }

        public override void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo)//右键菜单创建
        {
            base.OnCreateContextMenu(menu, v, menuInfo);
            bool ret = MainView.bShowContextMenu;

        }

        public override bool OnContextItemSelected(IMenuItem item)
        {
            // Unknown item ids are passed to the base handler; handled ones return true to stop
            // further processing.
            bool handled = true;

            switch (item.ItemId)
            {
                case MENU_ITEM_UNDO:
                    MainView.OnUndo();
                    break;
                case MENU_ITEM_REDO:
                    MainView.OnRedo();
                    break;
                case MENU_ITEM_CUT:
                    MainView.OnCut();
                    break;
                case MENU_ITEM_COPY:
                    MainView.OnCopy();
                    break;
                case MENU_ITEM_PASTE:
                    MainView.OnPaste();
                    break;
                case MENU_ITEM_DELETE:
                    MainView.OnDelete();
                    break;
                case MENU_ITEM_SELECT_ALL:
                    MainView.OnSelectAll();
                    break;
                case MENU_ITEM_GROUP:
                    MainView.OnGroup();
                    break;
                case MENU_ITEM_UNGROUP:
                    MainView.OnUnGroup();
                    break;
                default:
                    handled = false;
                    break;
            }

            if (handled)
                return true;
            else
                return base.OnContextItemSelected(item);
        }

        /// <summary>
        /// Returning true consumes long presses on both delete buttons so no click follows them.
        /// </summary>
        public bool OnLongClick(View v)
        {
            return true;
        }

        #region 实现板书截图后分享的功能
        //定义定时器
        private void TimerShotScreen()
        {
            // Called on each timer tick; it captures only while CanShot is set.
            if (MainView.CanShot == false)
                return;
            getBitmapFromView();

        }
        /// <summary>
        /// 开启截屏服务生成板书截屏图片
        /// </summary>
        private void getBitmapFromView()
        {

            // CanShot is checked again here because StartShotScreen calls this method directly.
            if (MainView.CanShot == false)
                return;

            // Turns on the decor view's drawing cache and builds it so the whole window can be
            // copied as a bitmap.
            Window.DecorView.DrawingCacheEnabled = true;
            Window.DecorView.BuildDrawingCache(true);

            if (Window.DecorView.DrawingCache == null)
            {
                LogUtil.Log2File(string.Format("DrawingCache==null ({0})", Window.DecorView.DrawingCache == null));
                return;
            }
            // The copy, scale, file write and recycle steps run inside MainView.LockObj, so other
            // code locking the same object cannot run during a capture.
            lock (MainView.LockObj)
            {
                // A mutable Argb8888 copy is taken so the cache can be destroyed and disabled
                // right away.
                Bitmap bmp = Window.DecorView.DrawingCache.Copy(Bitmap.Config.Argb8888, true);
                LogUtil.Log2File(string.Format("DrawingCache bmp==({0})", bmp == null || bmp.IsRecycled));
                Window.DecorView.DestroyDrawingCache();
                Window.DecorView.DrawingCacheEnabled = false;

                if (bmp == null)
                {
                    LogUtil.Log2File(string.Format(" bmp==null"));
                    return;
                }
                // Scales to fit 1024x768 or 768x1024 using zoomImage.
                Bitmap bitmap = zoomImage(bmp, 0);
                LogUtil.Log2File(string.Format("bitmap ==({0})", bitmap == null || bitmap.IsRecycled));
                // Each capture gets a new GUID file name under MainView.LogPath, so earlier images
                // are not overwritten.
                string bitmapPath = MainView.LogPath + "/" + Guid.NewGuid() + ".jpg";
                using (FileStream stream = new FileStream(bitmapPath, FileMode.Create))
                {
                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, 99, stream);
                }

                // Posts the JPEG path as plain text under the Intent_ShotScreen_Key label, so
                // whatever reads the clipboard learns the image location.
                MainView.ClipboardManager.PrimaryClip = ClipData.NewPlainText(Intent_ShotScreen_Key, bitmapPath);
                LogUtil.Log2File(string.Format("filename==({0})", bitmapPath));

                #region 释放bitmap资源

                // Both bitmaps are recycled after the write; the IsRecycled checks skip ones
                // already released.
                if (bmp == null || bmp.IsRecycled)
                {
                    LogUtil.Log2File(string.Format(" Recycled bmp==null"));
                }
                else bmp.Recycle();
                if (bitmap == null || bitmap.IsRecycled)
                {
                    LogUtil.Log2File(string.Format(" Recycled bitmap==null"));
                }
                else bitmap.Recycle();

                #endregion

                // Clearing CanShot means later timer ticks do nothing until something sets it
                // again, such as a page change.
                MainView.CanShot = false;
            }
        }

        /// <summary>
        /// 等比缩放图片
        /// </summary>
        /// <param name="bgimage"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static Bitmap zoomImage(Bitmap bgimage, int angle)
        {

            //缩放图片：图片发生缩放了而导出的图片质量不变，仍然保持清晰度不变
            //设定理想的尺寸
            float newWidth = 1024f;
            // Keeps the aspect ratio while fitting the long side to 1024 and the short side to
            // 768. A 1280x800 bitmap gives scale 0.8 and becomes 1024x640.
            float newHeight = 768f;
            Bitmap bitmap;
            //获得图片的宽高
            float width = bgimage.Width;
            float height = bgimage.Height;

            //计算比例
            float scaleWidth = newWidth / width;
            float scaleHeight = newHeight / height;

            // For landscape, the larger of the two ratios decides. With 1280x800, 1280/1024 = 1.25
            // beats 800/768 ≈ 1.04, so the width fits to 1024.
            if (width > height)
            {
                float scaleWidthTmp = width / newWidth;
                float scaleHeightTmp = height / newHeight;
                if (scaleWidthTmp > scaleHeightTmp)
                {//适配宽度
                    scaleHeight = scaleWidth = newWidth / width;
                }
                else
                {//适配高度
                    scaleHeight = scaleWidth = newHeight / height;
                }

            }
            else
            {
                // For portrait or square, the bounds swap. With 800x1280, 800/768 ≈ 1.04 is less
                // than 1280/1024 = 1.25, so the scale is 1024/1280 = 0.8 and the result is
                // 640x1024.
                float scaleWidthTmp = width / newHeight;
                float scaleHeightTmp = height / newWidth;
                if (scaleWidthTmp > scaleHeightTmp)
                {//适配高度
                    scaleHeight = scaleWidth = newHeight / width;
                }
                else
                {//适配宽度
                    scaleHeight = scaleWidth = newWidth / height;
                }


            }

            //取得想要缩放的matrix参数
            Matrix matrix = new Matrix();
            // The same factor is used on both axes, so the image is never stretched.
            matrix.PostScale(scaleWidth, scaleHeight);

            // 得到新的图片
            bitmap = Bitmap.CreateBitmap(bgimage, 0, 0, (int)width, (int)height, matrix, true);
            return bitmap;
        }



        /// <summary>
        /// Works out a power-of-one-or-more sample factor from the bounds in options, which must
        /// already hold OutWidth and OutHeight. The result is 1 when the image already fits.
        /// </summary>
        public static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // 源图片的高度和宽度
            int height = options.OutHeight;
            int width = options.OutWidth;
            int inSampleSize = 1;


            // Uses the short side's ratio, rounded to nearest. A 2048x1536 image with a 768
            // required height gives 1536/768 = 2. A 1100-high image gives 1.43, which rounds to 1.
            if (height > reqHeight || width > reqWidth)
            {

                // 计算出实际宽高和目标宽高的比率
                if (width > height)
                {
                    inSampleSize = (int)Math.Round((float)height / (float)reqHeight);

                }
                else
                {
                    inSampleSize = (int)Math.Round((float)width / (float)reqWidth);
                }
            }

            return inSampleSize;
        }
        /// <summary>
        /// 启动截屏服务开启线程，监测板书区域绘制板书结果
        /// </summary>
        public void StartShotScreen()
        {
            // Cancels any running timer first so only one timer exists. It then sets CanShot and
            // takes one capture at once, which clears CanShot again.
            LogUtil.Log2File(string.Format("StartShotScreen()"));
            StopTimer(); MainView.CanShot = true;
            #region 截图两种方式均可适用

            // This first capture happens right away, without waiting for the timer.
            getBitmapFromView();//测试截图视图内容

            #endregion
            #region 定时截屏操作：启动定时截屏任务

            shoter = new TimerScreenShotWorker(TimerShotScreen);
            timer = new Java.Util.Timer();
            // The first tick runs after 20 ms and then every 30 ms. Each tick only captures after
            // something has set CanShot again.
            timer.Schedule(shoter, 20, 30);//启动定时任务

            #endregion            

        }
        /// <summary>
        /// 停止截屏服务关闭线程，监测板书区域停止绘制板书结果
        /// </summary>
        public void StopShotScreen()
        {
            // CanShot is cleared before the timer is cancelled, so a tick already running skips
            // capture.
            MainView.CanShot = false;
            StopTimer();
            LogUtil.Log2File(string.Format("StopShotScreen()"));
        }
        private void StopTimer()
        {
            // Cancels the timer when one exists. Calling this again, or before any start, only
            // writes the log line.
            if (timer != null)
            {
                timer.Cancel();
            }
            LogUtil.Log2File(string.Format("StopTimer()"));
        }
        #endregion
    }//..
}
