/*
 * A WebView with scripting enabled that adds double-tap detection, a shaded overlay outside a
 * selection rectangle, and drag-out snapshots. OnTouchEvent times presses for the double-tap
 * callback, routes Down, Move and Up to touch_start, touch_move and touch_up, then lets the base
 * class scroll as usual. Dragging more than 10 pixels past the view's left edge makes touch_move
 * capture the view through getPieceBitmap and show it as a 220-pixel drag image on the main view.
 * touch_up then passes that bitmap and the screen position to OnDragDrop. Static helpers write
 * text logs and JPEG screenshots, and a root path reads the framebuffer.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Webkit;
using System.IO;
using TelmeNix.MyActivity.FileBrowser;
using Java.Text;
using Java.Util;
using Android.Media;
using Android.Util;
using TelmeNix.Utils;
using Android.Content.Res;
using Java.Lang.Reflect;
using Android.Widget;
using Android.Content.PM;
using Android.Runtime;

namespace TelmeNix.MyView
{
    public class MyWebView : WebView
    {
        #region Visible Value
        /// <summary>
        /// Minimum move, in pixels on either axis, before moveX and moveY follow the finger.
        /// </summary>
        private static float TOUCH_TOLERANCE = 4f;
        #endregion

        #region Visable Member
        /// <summary>
        /// Fill colour for the shading that OnDraw draws outside the selection.
        /// </summary>
        private Color cutColor = new Color(unchecked((int)0x90606060));
        Handler h = new Handler();
        private Android.Graphics.Paint mPaint;
        private Android.Graphics.Rect padRect;
        private Android.Graphics.Bitmap bitmap;
        private bool isMoving;
        private bool isFull;
        /// <summary>
        /// Raised by getPieceBitmap during a capture so that OnDraw leaves the shading out of the
        /// captured image.
        /// </summary>
        private bool isScreenShot;
        private Android.App.Activity activity;
        private OnDoubleClickDelegate OnDoubleClick;
        /// <summary>
        /// Time of the last counted press. Because it starts at construction time, a tap within 600
        /// ms of creation counts as the second of a pair.
        /// </summary>
        private long nDown = Java.Lang.JavaSystem.CurrentTimeMillis();
        /// <summary>
        /// True once the current gesture has moved more than 30 pixels from its Down point. A Down
        /// that follows such a gesture skips the double-tap check.
        /// </summary>
        private bool bMoved;
        private int cutScreenCounts;
        public void setActivity(Android.App.Activity activity)
        {
            this.activity = activity;
        }
        public void SetWindowManager(IWindowManager manager)
        {
            windowManager = manager;
        }
        private ShellUtil mShellUtil;

        #region contructor
        public MyWebView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            this.padRect = new Rect(0, 0, 0, 0);
            // Red two-pixel stroke. OnDraw switches it to a fill with cutColor and restores these
            // values after shading.
            this.mPaint = new Paint();
            this.mPaint.AntiAlias = true;
            this.mPaint.Dither = true;
            this.mPaint.Color = Android.Graphics.Color.Red;
            this.mPaint.SetStyle(Android.Graphics.Paint.Style.Stroke);
            this.mPaint.StrokeJoin = Android.Graphics.Paint.Join.Round;
            this.mPaint.StrokeCap = Android.Graphics.Paint.Cap.Round;
            this.mPaint.StrokeWidth = 2;
            // Network images start blocked. MyWebViewClient.OnPageFinished unblocks them, so
            // images load after the page itself.
            Settings.JavaScriptEnabled = true;
            Settings.JavaScriptCanOpenWindowsAutomatically = true;
            Settings.SetPluginState(WebSettings.PluginState.On);
            Settings.AllowFileAccess = true;
            Settings.LoadWithOverviewMode = true;
            Settings.UseWideViewPort = true;
            Settings.SetSupportZoom(false);
            Settings.BuiltInZoomControls = true;
            ScrollBarStyle = ScrollbarStyles.InsideOverlay;
            Settings.SetRenderPriority(WebSettings.RenderPriority.High);
            Settings.BlockNetworkImage = true;
        }
        #endregion
        #endregion
        #region eventhandler

        public void setCut(bool isCut)
        {
            // setCut(true) captures through onScreenshoting, which calls setCut(false), so isFull
            // ends false after a capture that does not throw. The false call does not recurse
            // further.
            isFull = isCut;
            if(isCut)
            {
                onScreenshoting();
            }
            Invalidate();
        }

        public void SetDoubleClickHandler(OnDoubleClickDelegate handler)
        {
            OnDoubleClick = handler;
        }

        public static void putSD(string s,string name)
        {
            try {
            Java.IO.File file = new Java.IO.File(TelmeNix.MyActivity.FileBrowser.FileUtil.GetSDPath() + "/error");
            if (!file.Exists())
            {
                // Mkdir creates only the error folder itself, not missing parents.
                file.Mkdir();
            }
            FileStream fos = new FileStream("/sdcard/error/" + name + ".txt", System.IO.FileMode.OpenOrCreate);
            // The text and a newline are written in gb2312 encoding, and any failure is swallowed
            // without a report.
            Java.IO.OutputStreamWriter ps = new Java.IO.OutputStreamWriter(fos, "gb2312");
            ps.Write(s);
            ps.Write("\n");
            ps.Flush();
            ps.Close();
            fos.Close();
            }
            catch(System.Exception e) { }
        }
        public override bool OnTouchEvent(MotionEvent e)
        {
            // Only the first pointer's Down counts, and only when the previous gesture did not
            // move. Example: presses at 1000 ms and 1400 ms give an interval of 400, under 600, so
            // OnDoubleClick fires.
            if (!bMoved && e.Action == MotionEventActions.Down && e.ActionIndex == 0)
            {
                long interval = Java.Lang.JavaSystem.CurrentTimeMillis() - nDown;
                // nDown is updated on every counted press, so a third quick press fires again
                // against the second.
                nDown = Java.Lang.JavaSystem.CurrentTimeMillis();
                if(interval < 600 && OnDoubleClick != null)
                {
                    OnDoubleClick();
                }
            }
            float x = e.GetX();
            float y = e.GetY();

            // e.Action is compared unmasked, so down and up events of secondary pointers arrive as
            // other values and go straight to the base call.
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    touch_start(x, y);
                    bMoved = false;
                    Invalidate();
                    break;
                case MotionEventActions.Move:
                    touch_move(x, y, e);
                    Invalidate();
                    break;
                case MotionEventActions.Up:
                    touch_up(x, y);
                    Invalidate();
                    break;
            }
            // The base handler still runs, so the page scrolls and takes clicks while this
            // tracking happens.
            return base.OnTouchEvent(e);
        }

        private Bitmap getBitmapFromView(View view, int width, int height)
        {
            View.MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly);
            View.MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly);
            // The result is exactly width by height in ARGB_8888. The view's drawing cache is
            // copied in at the top-left, and the cache is switched off again afterwards.
            Bitmap bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(bitmap);
            Paint paint = new Paint();
            view.DrawingCacheEnabled = true;
            canvas.DrawBitmap(view.DrawingCache, 0, 0, paint);
            view.DrawingCacheEnabled = false;
            paint.Dispose();
            canvas.Dispose();
            return bitmap;
        }
        /// <summary>
        /// The file name is the path plus a yyyyMMddHHmmss stamp and ".jpg", so path should end
        /// with a separator. Returns false on any exception.
        /// </summary>
        public static bool takeScreenShot(View view, string path)
        {
            bool isok = false;
            view.DrawingCacheEnabled = true;
            //打开图片缓存
            view.BuildDrawingCache();
            // The cache bitmap itself is compressed, so the file holds what the view last drew.
            Bitmap temBitmap = view.DrawingCache;//获取画板截图
            Canvas canvas = new Canvas(temBitmap);
            int height = temBitmap.Height;
            int width = temBitmap.Width;

            Paint paint = new Paint();
            paint.Color = Color.Yellow;
            String format = "yyyyMMddHHmmss";
            // The stamp has one-second resolution. Two shots in the same second share a name, and
            // FileMode.Create overwrites the first.
            String time = new SimpleDateFormat(format).Format(new Date(Java.Lang.JavaSystem.CurrentTimeMillis()));
            canvas.Save();
            canvas.Restore();
            Stream outa = null;
            try
            {
                Java.IO.File file = new Java.IO.File(path);
                if (!file.Exists())
                {
                    // Mkdir creates only the last directory level of path.
                    file.Mkdir();
                }
                outa = new FileStream(path + time + ".jpg", FileMode.Create);
                if (null != outa)
                {
                    // Written as JPEG at quality 100.
                    temBitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, outa);
                    outa.Close();
                    isok = true;
                }
            }
            catch (Exception e) { }
            return isok;
        }
        public Bitmap getPieceBitmap()
        {
            isScreenShot = true;
            // type picks the source: nonzero reads the framebuffer, zero copies the drawing cache.
            // As written it is 0.
            int type = 0;
            Bitmap scrrenShot = null;
            if (type != 0)
            {
                scrrenShot = getScreenShotBitmap();
            }
            else
            {
                scrrenShot = getBitmapFromView(this, Width, Height);
            }

            // Cleared before returning so that OnDraw shades again on the next draw.
            isScreenShot = false;
            if (scrrenShot != default(Bitmap))
            {
                return scrrenShot;
            }
            return null;
        }
        private Bitmap captureWebView(WebView webView)
        {
            //webView.CapturePicture()函数已经不推荐使用了（Android官方文档）
            Picture snapShot = webView.CapturePicture();
            // The bitmap takes the picture's full content size, not just the visible part.
            Bitmap bmp = Bitmap.CreateBitmap(snapShot.Width, snapShot.Height,Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(bmp);
            snapShot.Draw(canvas);
            return bmp;
        }
        private Bitmap captureScreen(Android.App.Activity context)
        {
            View view = context.Window.DecorView;
            // Draws the activity's whole decor view, including content outside this WebView.
            Bitmap bmp = Bitmap.CreateBitmap(view.Width, view.Height, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(bmp);
            view.Draw(canvas);
            return bmp;
        }

        /// <summary>
        /// Reads the raw framebuffer after a root chown to this app's user, which leaves other apps'
        /// access as it was, and returns null when root is unavailable or reading fails. It
        /// assumes four bytes per pixel in R,G,B,A order.
        /// </summary>
        public Bitmap getScreenShotBitmap()
        {
            // The shell helper is fetched once and reused across calls.
            if (mShellUtil == null)
            {
                mShellUtil = ShellUtil.getInstance();
            }
            FileStream inStream = default(FileStream);
            try
            {
                if (!mShellUtil.root())
                {
                    return null;
                }
                mShellUtil.rootCommand("chown " + System.Environment.UserName + " /dev/graphics/fb0");
                mShellUtil.rootRelease();
                inStream = new FileStream("/dev/graphics/fb0", FileMode.Open);
                Android.Graphics.PixelFormat pixelFormat = new Android.Graphics.PixelFormat();
                Android.Graphics.PixelFormat.GetPixelFormatInfo(Android.Graphics.Format.Rgba8888, pixelFormat);
                int pixs = pixelFormat.BytesPerPixel;
                // Example: 720x1280 pixels at 4 bytes each needs 3,686,400 bytes. ReadFully blocks
                // until the buffer is full, or throws at end of stream.
                int bufSize = WindowManagerUtils.GetScreen(Context).WidthPixels * WindowManagerUtils.GetScreen(Context).HeightPixels * pixs;
                Java.IO.DataInputStream dStream = new Java.IO.DataInputStream(inStream);
                byte[] data = new byte[bufSize];
                dStream.ReadFully(data);
                int[] intData = new int[WindowManagerUtils.GetScreen(Context).WidthPixels * WindowManagerUtils.GetScreen(Context).HeightPixels];
                for (int i = 0; i < intData.Length; i++)
                {
                    // Each four-byte group is packed with a in the top byte, then b, g and r in
                    // the lower bytes.
                    int startIndex = i * 4;
                    int r = data[startIndex + 0] & 0xFF;
                    int g = data[startIndex + 1] & 0xFF;
                    int b = data[startIndex + 2] & 0xFF;
                    int a = data[startIndex + 3] & 0xFF;
                    intData[i] = (a << 24) + (b << 16) + (g << 8) + r;
                }
                return Bitmap.CreateBitmap(intData, WindowManagerUtils.GetScreen(Context).WidthPixels, WindowManagerUtils.GetScreen(Context).HeightPixels, Bitmap.Config.Argb4444);
            }
            catch (Java.IO.FileNotFoundException)
            {

            }
            catch (Java.IO.IOException e) { }
            finally
            {
                // The stream is closed on every path, including the successful return.
                if (inStream != default(FileStream))
                {
                    try
                    {
                        inStream.Close();
                    }
                    catch (Java.IO.IOException e) { }
                }
            }
            return null;
        }
        #endregion
        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            // Shading is drawn only while a cut is active and no capture is running, and only when
            // the rectangle's left and top are above zero.
            if (isFull && !isScreenShot)
            {
                //在所选区域之外画矩形
                if (padRect.Left > 0 && padRect.Top > 0)
                {
                    //获取当前网页面起点X坐标，水平滚动距离
                    int sx = ScrollX;
                    //获取当前网页面起点Y坐标,垂直滚动距离
                    int sy = ScrollY;
                    // Min and max normalise the rectangle so that its corners may have been set in
                    // either order.
                    float vx = System.Math.Max(padRect.Left, padRect.Right);
                    float mx = System.Math.Min(padRect.Left, padRect.Right);
                    float vy = System.Math.Max(padRect.Top, padRect.Bottom);
                    float my = System.Math.Min(padRect.Top, padRect.Bottom);
                    //画笔填充模式
                    mPaint.SetStyle(Android.Graphics.Paint.Style.Fill);
                    mPaint.Color = cutColor;
                    // Eight fill rectangles cover the area around the selection. Several are
                    // offset by ScrollX and ScrollY so the shade follows the scrolled page.
                    canvas.DrawRect(sx, sy, mx, my, mPaint);
                    canvas.DrawRect(vx + sx, vy, Width + sx, Height + sy, mPaint);
                    canvas.DrawRect(vx, sy, Width + sx, my, mPaint);
                    canvas.DrawRect(sx, vy, mx + sx, Height + sy, mPaint);
                    canvas.DrawRect(sx, my, mx, vy, mPaint);
                    canvas.DrawRect(mx, 0, vx, my, mPaint);
                    canvas.DrawRect(mx + sx, vy, vx + sx, Height + sy, mPaint);
                    canvas.DrawRect(vx, my, Width + sx, vy, mPaint);
                    // Restores the stroke paint set in the constructor.
                    mPaint.Color = Color.Red;
                    mPaint.SetStyle(Android.Graphics.Paint.Style.Stroke);
                }
            }
        }
        private float moveX;
        private float moveY;
        private void touch_start(float x, float y)
        {
            // The down time and view-relative coordinates feed the 30-pixel move test. moveX and
            // moveY are kept in page coordinates by adding the scroll offsets.
            timeDown = Java.Util.Calendar.Instance.TimeInMillis;
            nXTouchDown = x;
            nYTouchDown = y;
            x += ScrollX;
            y += ScrollY;
            isMoving = true;

            moveX = x;
            moveY = y;
            padRect.Contains((int)x, (int)y);
        }

        private Bitmap bmpCapture;
        private ImageView dragImageView;
        /// <summary>
        /// Screen location of this view. It is refreshed when a drag capture starts and reused to
        /// turn touches into screen coordinates.
        /// </summary>
        private int[] position = new int[2];
        private float nXTouchDown;
        private float nYTouchDown;
        WindowManagerLayoutParams windowParams;
        IWindowManager windowManager;
        private void touch_move(float x, float y, MotionEvent e)
        {
            // Either axis beyond 30 pixels from the Down point marks the gesture as moved.
            if(Math.Abs(x - nXTouchDown) > 30 || Math.Abs(y - nYTouchDown) > 30)
            {
                bMoved = true; 
            }
            // A capture starts only once per drag, when the finger is more than 10 pixels left of
            // the view's left edge.
            if (bmpCapture == null && x < -10)
            {
                bmpCapture = getPieceBitmap();
                if(bmpCapture != null)
                {
                    // The window parameters are built once and then only repositioned, mirroring
                    // the position handed to the main view.
                    if(windowParams == null)
                    {
                        windowParams = new WindowManagerLayoutParams();
                        windowParams.Gravity = GravityFlags.Left | GravityFlags.Top;
                        windowParams.Height = WindowManagerLayoutParams.WrapContent;
                        windowParams.Width = WindowManagerLayoutParams.WrapContent;
                        windowParams.Flags = WindowManagerFlags.NotFocusable | WindowManagerFlags.NotTouchable | WindowManagerFlags.KeepScreenOn | WindowManagerFlags.LayoutInScreen;
                        windowParams.Format = Android.Graphics.Format.Translucent;
                        windowParams.WindowAnimations = 0;
                        windowParams.Type = WindowManagerTypes.SystemAlert;
                    }
                    this.GetLocationOnScreen(position);
                    // The 220-pixel image is centred on the finger. With the view at screen x 50
                    // and the finger at x -20, the left edge is -20 + 50 - 110 = -80.
                    windowParams.X = (int)x + position[0] - 110;
                    windowParams.Y = (int)y + position[1] - 110;
                    windowParams.Width = 220;
                    windowParams.Height = 220;
                    MainActivity.Instance.MainView.ShowDragView(bmpCapture, (int)x + position[0] - 110, (int)y +  position[1] - 110, 220, 220);
                }
            }
            else if(bmpCapture != null)
            {
                // Later moves shift the existing drag image. The vertical offset here is 100.
                windowParams.Alpha = 0.8f;
                windowParams.X = (int)x + position[0] - 110;
                windowParams.Y = (int)y + position[1] - 100;
                MainActivity.Instance.MainView.MoveDragView((int)x + position[0] - 110, (int)y + position[1] - 100);
            }
            y += ScrollY;
            x += ScrollX;
            float dx = x - moveX;
            float dy = y - moveY;
            float absDx = System.Math.Abs(dx);
            float absDy = System.Math.Abs(dy);
            // Example: with moveX at 100, a move to 103 is under 4 and leaves it unchanged, while
            // a move to 104 updates both moveX and moveY.
            if (absDx >= TOUCH_TOLERANCE || absDy >= TOUCH_TOLERANCE)
            {
                moveX = x;
                moveY = y;
            }

        }
        public OnDragDropDelegate OnDragDrop { get; set; }
        private long timeDown = long.MaxValue;
        private void touch_up(float x, float y)
        {
            // Resets the down time to its idle value.
            timeDown = long.MaxValue;

            if(bmpCapture != null)
            {
                if(OnDragDrop != null)
                {
                    // The drop point is given in screen coordinates. The drag image is hidden and
                    // the capture dropped whether or not a handler is set.
                    OnDragDrop(x + position[0], y + position[1], bmpCapture);
                }
                MainActivity.Instance.MainView.HideDragView();
                bmpCapture = null;
            }
            y += ScrollY;
            x += ScrollX;
            // Zeroing the anchors means the next gesture must start with Down to set them again.
            moveX = 0;
            moveY = 0;
            isMoving = false;
        }

        public void onScreenshoting()
        {
            // Out-of-memory and other failures are both swallowed. In that case setCut(false) is
            // skipped and isFull stays true.
            try
            {
                bitmap = getPieceBitmap();
                    
                setCut(false);
            }
            catch (Java.Lang.OutOfMemoryError e)
            {
            }
            catch (System.Exception e)
            {
            }
         }

        public delegate void OnDoubleClickDelegate();
        /// <summary>
        /// Receives the drop point in screen coordinates and the bitmap captured when the drag
        /// began.
        /// </summary>
        public delegate void OnDragDropDelegate(float x,float y,Bitmap bmp);
    }
}
