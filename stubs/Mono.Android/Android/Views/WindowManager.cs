// Stand-in for the Android platform API (Mono.Android): the window manager, its windows (laid out and drawn on the main looper), the screen and touch routing.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags { CenterHorizontal = 1, Left = 3, Right = 5, CenterVertical = 16, Center = 17, Top = 48 }

    [Flags]
    public enum WindowManagerFlags
    {
        NotFocusable = 8, NotTouchable = 16, NotTouchModal = 32, KeepScreenOn = 128, LayoutInScreen = 256,
        Fullscreen = 1024, WatchOutsideTouch = 262144, HardwareAccelerated = 16777216,
    }

    public enum WindowManagerTypes { Application = 2, SystemAlert = 2003 }

    public enum WindowFeatures { NoTitle = 1 }

    public enum SurfaceOrientation { Rotation0 = 0, Rotation90 = 1, Rotation180 = 2, Rotation270 = 3 }

    public interface IViewManager : Runtime.IJavaObject
    {
        void AddView(View view, ViewGroup.LayoutParams @params);
        void UpdateViewLayout(View view, ViewGroup.LayoutParams @params);
        void RemoveView(View view);
    }

    public interface IWindowManager : IViewManager
    {
        Display DefaultDisplay { get; }
        void RemoveViewImmediate(View view);
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public int X;
        public int Y;
        public WindowManagerTypes Type = WindowManagerTypes.Application;
        public Format Format;
        public GravityFlags Gravity;
        public WindowManagerFlags Flags;
        public int WindowAnimations;
        /// <summary>
        /// Alpha is kept but never applied when windows are drawn here; Android draws the whole
        /// window with it.
        /// </summary>
        public float Alpha = 1;

        public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }

        public WindowManagerLayoutParams(int w, int h) : base(w, h) { }
    }

    public class Display : Java.Lang.Object
    {
        public int Width => WindowManagerImpl.ScreenWidth;

        public int Height => WindowManagerImpl.ScreenHeight;

        /// <summary>
        /// Always Rotation0 here; Android reports the screen's current rotation.
        /// </summary>
        public SurfaceOrientation Rotation => SurfaceOrientation.Rotation0;

        /// <summary>
        /// Only the pixel size is filled in here; Android also sets density and dpi.
        /// </summary>
        public void GetMetrics(DisplayMetrics outMetrics)
        {
            outMetrics.WidthPixels = Width;
            outMetrics.HeightPixels = Height;
        }
    }

    public class Window : Java.Lang.Object
    {
        // The window's root, with the theme's window background: touches nothing took go to its activity, keys to its activity or dialog.
        sealed class Decor : FrameLayout
        {
            readonly Window mWindow;

            public Decor(Window window) : base(window.Context)
            {
                mWindow = window;
                SetBackgroundDrawable(new Graphics.Drawables.ColorDrawable(new Color(unchecked((int)0xFFFAFAFA))));
            }

            App.Activity Activity => Context is App.Activity a && a.Window == mWindow ? a : null;

            public override bool DispatchTouchEvent(MotionEvent e) => base.DispatchTouchEvent(e) || (Activity?.OnTouchEvent(e) ?? false);

            public override bool DispatchKeyEvent(KeyEvent e)
            {
                if (Activity != null) return Activity.DispatchKeyEvent(e);
                var d = App.Dialog.Current;
                return d != null && d.Window == mWindow && d.DispatchKeyEvent(e);
            }
        }

        FrameLayout mDecor;
        WindowManagerLayoutParams mAttributes = new WindowManagerLayoutParams();

        public Window(Context context) { Context = context; }

        public Context Context { get; }

        public View DecorView => mDecor ??= new Decor(this);

        public virtual WindowManagerLayoutParams Attributes
        {
            get => mAttributes;
            // This keeps the given object itself; Android copies its fields into the window's own
            // attributes.
            set
            {
                mAttributes = value;
                if (DecorView.mViewRoot != null) WindowManagerImpl.Instance.UpdateViewLayout(DecorView, value);
            }
        }

        public virtual void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask)
        {
            mAttributes.Flags = (mAttributes.Flags & ~mask) | (flags & mask);
            Attributes = mAttributes;
        }

        public virtual void AddFlags(WindowManagerFlags flags) => SetFlags(flags, flags);

        public void SetContentView(int layoutResID)
        {
            ((ViewGroup)DecorView).RemoveAllViews();
            LayoutInflater.From(Context).Inflate(layoutResID, (ViewGroup)DecorView);
        }

        public void SetContentView(View view)
        {
            ((ViewGroup)DecorView).RemoveAllViews();
            ((ViewGroup)DecorView).AddView(view, new ViewGroup.MarginLayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        public View FindViewById(int id) => DecorView.FindViewById(id);
    }

    // One window on the screen: its view tree, where it stands and what was last drawn of it.
    internal sealed class ViewRoot : Java.Lang.Object, IBinder
    {
        public readonly View View;
        public WindowManagerLayoutParams Params;
        public int X, Y;
        public Bitmap Surface;
        bool mScheduled, mLayout = true;

        public ViewRoot(View view, WindowManagerLayoutParams lp) { View = view; Params = lp; }

        public float Left => X + View.TranslationX;

        public bool Contains(float x, float y) => x >= Left && y >= Y && x < Left + View.Width && y < Y + View.Height;

        public void RequestLayout()
        {
            mLayout = true;
            ScheduleTraversal();
        }

        public void ScheduleTraversal()
        {
            if (mScheduled) return;
            mScheduled = true;
            WindowManagerImpl.Handler.Post(Traverse);
        }

        static int Spec(int size, int screen) => View.MeasureSpec.MakeMeasureSpec(size >= 0 ? size : screen, size == ViewGroup.LayoutParams.WrapContent ? MeasureSpecMode.AtMost : MeasureSpecMode.Exactly);

        void Traverse()
        {
            mScheduled = false;
            if (View.mViewRoot != this) return;
            int sw = WindowManagerImpl.ScreenWidth, sh = WindowManagerImpl.ScreenHeight;
            if (mLayout || View.mLayoutRequested)
            {
                mLayout = false;
                View.Measure(Spec(Params.Width, sw), Spec(Params.Height, sh));
                int w = View.MeasuredWidth, h = View.MeasuredHeight, g = (int)Params.Gravity;
                X = (g & 7) == 3 ? Params.X : (g & 7) == 5 ? sw - w - Params.X : (sw - w) / 2 + Params.X;
                Y = (g & 0x70) == 0x30 ? Params.Y : (g & 0x70) == 0x50 ? sh - h - Params.Y : (sh - h) / 2 + Params.Y;
                // As Android's window manager does, a window placed past an edge is moved back onto the screen.
                X = Math.Max(0, Math.Min(X, sw - w));
                Y = Math.Max(0, Math.Min(Y, sh - h));
                View.Layout(0, 0, w, h);
            }
            var old = Surface;
            Surface = Bitmap.CreateBitmap(Math.Max(1, View.Width), Math.Max(1, View.Height), Bitmap.Config.Argb8888);
            if (View.Visibility == ViewStates.Visible)
                using (var canvas = new Canvas(Surface)) View.Draw(canvas);
            old?.Recycle();
        }
    }

    public sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
    {
        public static WindowManagerImpl Instance { get; } = new WindowManagerImpl();

        // The screen: 1280x800 landscape unless the host sets another size before the first window.
        public static int ScreenWidth = 1280, ScreenHeight = 800;
        internal static readonly Handler Handler = new Handler();
        static readonly List<ViewRoot> roots = new List<ViewRoot>();
        static ViewRoot touchRoot;
        static ClipData drag;
        static View dragOver;
        static readonly HashSet<View> dragAccept = new HashSet<View>();
        static readonly Point dragTouch = new Point(0, 0);
        static ImageView dragShadow;

        WindowManagerImpl() { }

        public Display DefaultDisplay { get; } = new Display();

        // The focused view of the window that takes keys (the top one that can take focus).
        public static View FocusedView
        {
            get
            {
                var w = FocusWindow();
                var f = w?.mFocus;
                for (var v = f; v != null; v = v.mParent)
                    if (v == w) return f;
                return null;
            }
        }

        static View FocusWindow()
        {
            var all = Windows;
            for (int i = all.Count - 1; i >= 0; i--)
                if ((all[i].mViewRoot.Params.Flags & WindowManagerFlags.NotFocusable) == 0 && all[i].Visibility == ViewStates.Visible) return all[i];
            return null;
        }

        static ViewRoot Root(View view) => view.mViewRoot ?? throw new Java.Lang.IllegalArgumentException("View not attached to window manager");

        public void AddView(View view, ViewGroup.LayoutParams @params)
        {
            if (view.mViewRoot != null || view.mParent != null) throw new Java.Lang.IllegalStateException();
            // Other params are turned into window params here; Android throws
            // IllegalArgumentException unless they are WindowManager.LayoutParams.
            var root = new ViewRoot(view, @params as WindowManagerLayoutParams ?? new WindowManagerLayoutParams(@params.Width, @params.Height));
            view.mViewRoot = root;
            lock (roots) roots.Add(root);
            // As for an app before API 28 in touch mode: a window that takes focus gives it to its first view focusable by touch.
            if ((root.Params.Flags & WindowManagerFlags.NotFocusable) == 0 && view.mFocus == null) view.GetFocusables(FocusSearchDirection.Forward).FirstOrDefault(v => v.FocusableInTouchMode)?.RequestFocus();
            root.RequestLayout();
        }

        public void UpdateViewLayout(View view, ViewGroup.LayoutParams @params)
        {
            var root = Root(view);
            // Other params are ignored here, where Android throws IllegalArgumentException.
            if (@params is WindowManagerLayoutParams lp) root.Params = lp;
            root.RequestLayout();
        }

        /// <summary>
        /// The window goes at once here; Android may finish removing it later, and only
        /// RemoveViewImmediate waits for that.
        /// </summary>
        public void RemoveView(View view)
        {
            var root = Root(view);
            lock (roots) roots.Remove(root);
            view.mViewRoot = null;
            view.DispatchDetached();
            if (touchRoot == root) touchRoot = null;
        }

        public void RemoveViewImmediate(View view) => RemoveView(view);

        // The views of the windows on the screen, from the bottom one (the first activity's) to the top one.
        public static IList<View> Windows
        {
            get { lock (roots) return roots.Select(r => r.View).ToList(); }
        }

        // The screen as last drawn on the looper: each window's picture at its place, bottom to top.
        public static Bitmap DrawScreen()
        {
            var screen = Bitmap.CreateBitmap(ScreenWidth, ScreenHeight, Bitmap.Config.Argb8888);
            ViewRoot[] all;
            lock (roots) all = roots.ToArray();
            using (var canvas = new Canvas(screen))
            {
                canvas.DrawColor(Color.Black);
                foreach (var r in all)
                    if (r.Surface != null && !r.Surface.IsRecycled) canvas.DrawBitmap(r.Surface, r.Left, r.Y, null);
            }
            return screen;
        }

        // A touch at screen coordinates goes to the top window that takes it, as the touch screen's input does.
        public static bool DispatchTouchEvent(MotionEvent e) => Looper.Deliver(() => DeliverTouch(e));

        static bool DeliverTouch(MotionEvent e)
        {
            var action = e.ActionMasked;
            if (drag != null)
            {
                DragTo(e.RawX, e.RawY, action == MotionEventActions.Up ? DragAction.Drop : DragAction.Location);
                return true;
            }
            if (action == MotionEventActions.Down)
            {
                touchRoot = null;
                ViewRoot[] all;
                lock (roots) all = roots.ToArray();
                for (int i = all.Length - 1; i >= 0 && touchRoot == null; i--)
                {
                    var r = all[i];
                    var f = r.Params.Flags;
                    if ((f & WindowManagerFlags.NotTouchable) != 0 || r.View.Visibility != ViewStates.Visible) continue;
                    if (r.Contains(e.RawX, e.RawY) || (f & (WindowManagerFlags.NotFocusable | WindowManagerFlags.NotTouchModal)) == 0) touchRoot = r;
                    else if ((f & WindowManagerFlags.WatchOutsideTouch) != 0)
                    {
                        var o = MotionEvent.Obtain(e);
                        o.mAction = (int)MotionEventActions.Outside;
                        r.View.DispatchTouchEvent(o);
                    }
                }
            }
            var root = touchRoot;
            if (root == null) return false;
            if (action == MotionEventActions.Up || action == MotionEventActions.Cancel) touchRoot = null;
            var ev = MotionEvent.Obtain(e);
            ev.OffsetLocation(-root.Left, -root.Y);
            return root.View.DispatchTouchEvent(ev);
        }

        // A key goes to the top window that can take focus: a popup, a dialog or an activity.
        public static bool DispatchKeyEvent(KeyEvent e)
        {
            return Looper.Deliver(() => FocusWindow()?.DispatchKeyEvent(e) ?? false);
        }

        // A drag goes to the views whose drag listener took its start; its shadow follows the finger in a window that takes no touches.
        internal static void StartDrag(ClipData data, View.DragShadowBuilder shadow)
        {
            if (shadow != null)
            {
                var size = new Point(0, 0);
                shadow.OnProvideShadowMetrics(size, dragTouch);
                var bitmap = Bitmap.CreateBitmap(size.X, size.Y, Bitmap.Config.Argb8888);
                using (var canvas = new Canvas(bitmap)) shadow.OnDrawShadow(canvas);
                dragShadow = new ImageView(shadow.View.Context);
                dragShadow.SetImageBitmap(bitmap);
                var loc = new int[2];
                shadow.View.GetLocationOnScreen(loc);
                Instance.AddView(dragShadow, new WindowManagerLayoutParams(size.X, size.Y)
                    { Gravity = GravityFlags.Left | GravityFlags.Top, X = loc[0], Y = loc[1], Flags = WindowManagerFlags.NotTouchable | WindowManagerFlags.NotFocusable });
            }
            drag = data;
            dragOver = null;
            dragAccept.Clear();
            var started = new DragEvent(DragAction.Started, 0, 0, data);
            foreach (var v in Windows.SelectMany(w => w.Tree()))
                if (v.mOnDrag != null && v.mOnDrag.OnDrag(v, started)) dragAccept.Add(v);
        }

        // A clip dragged from another app and dropped at screen coordinates.
        public static void DropClip(ClipData data, float x, float y)
        {
            StartDrag(data, null);
            DragTo(x, y, DragAction.Location);
            DragTo(x, y, DragAction.Drop);
        }

        static void DragTo(float x, float y, DragAction action)
        {
            View target = null;
            float lx = 0, ly = 0;
            var all = Windows;
            for (int i = all.Count - 1; i >= 0 && target == null; i--)
            {
                var r = all[i].mViewRoot;
                if (r.Contains(x, y)) target = DragTarget(all[i], x - r.Left, y - r.Y, ref lx, ref ly);
            }
            var data = drag;
            if (dragShadow != null)
            {
                var lp = dragShadow.mViewRoot.Params;
                lp.X = (int)x - dragTouch.X;
                lp.Y = (int)y - dragTouch.Y;
                if (action != DragAction.Drop) Instance.UpdateViewLayout(dragShadow, lp);
                else
                {
                    Instance.RemoveView(dragShadow);
                    dragShadow = null;
                }
            }
            if (target != dragOver)
            {
                dragOver?.mOnDrag.OnDrag(dragOver, new DragEvent(DragAction.Exited, 0, 0, data));
                target?.mOnDrag.OnDrag(target, new DragEvent(DragAction.Entered, lx, ly, data));
                dragOver = target;
            }
            target?.mOnDrag.OnDrag(target, new DragEvent(action, lx, ly, data));
            if (action != DragAction.Drop) return;
            drag = null;
            dragOver = null;
            foreach (var v in dragAccept.ToArray()) v.mOnDrag.OnDrag(v, new DragEvent(DragAction.Ended, 0, 0, data));
        }

        static View DragTarget(View v, float x, float y, ref float lx, ref float ly)
        {
            if (v.Visibility != ViewStates.Visible || x < 0 || y < 0 || x >= v.Width || y >= v.Height) return null;
            if (v is ViewGroup g)
                for (int i = g.Children.Count - 1; i >= 0; i--)
                {
                    var c = g.Children[i];
                    var t = DragTarget(c, x - c.mLeft + g.ScrollX, y - c.mTop + g.ScrollY, ref lx, ref ly);
                    if (t != null) return t;
                }
            if (!dragAccept.Contains(v)) return null;
            lx = x; ly = y;
            return v;
        }
    }
}
