// Stand-in for the Android platform API (Mono.Android): View, the base of every widget (state, layout, drawing, touch dispatch).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views.Animations;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public enum MeasureSpecMode { Unspecified = 0, Exactly = 1073741824, AtMost = int.MinValue }

    public enum FocusSearchDirection { Backward = 1, Forward = 2 }

    public enum ScrollbarStyles { InsideOverlay = 0 }

    public partial class View : Java.Lang.Object
    {
        public interface IOnClickListener : Runtime.IJavaObject { void OnClick(View v); }

        public interface IOnLongClickListener : Runtime.IJavaObject { bool OnLongClick(View v); }

        public interface IOnTouchListener : Runtime.IJavaObject { bool OnTouch(View v, MotionEvent e); }

        public interface IOnDragListener : Runtime.IJavaObject { bool OnDrag(View v, DragEvent e); }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3fffffff) | (int)mode;
            public static int GetSize(int measureSpec) => measureSpec & 0x3fffffff;
            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & unchecked((int)0xc0000000));
        }

        public class DragShadowBuilder : Java.Lang.Object
        {
            public DragShadowBuilder(View view) { View = view; }

            public View View { get; }

            public virtual void OnProvideShadowMetrics(Point shadowSize, Point shadowTouchPoint)
            {
                shadowSize.Set(View.Width, View.Height);
                shadowTouchPoint.Set(View.Width / 2, View.Height / 2);
            }

            public virtual void OnDrawShadow(Canvas canvas) { View.Draw(canvas); }
        }

        internal ViewGroup mParent;
        internal ViewRoot mViewRoot;
        internal int mLeft, mTop, mRight, mBottom, mPadL, mPadT, mPadR, mPadB;
        internal bool mLayoutRequested = true, mClickable, mLongClickable;
        internal Animations.Animation mAnimation;
        int mMeasuredWidth, mMeasuredHeight;
        float mTranslationX;
        ViewStates mVisibility;
        Drawable mBackground;
        ViewGroup.LayoutParams mLayoutParams;
        IOnClickListener mOnClick;
        IOnLongClickListener mOnLongClick;
        IOnTouchListener mOnTouch;
        internal IOnDragListener mOnDrag;
        internal View mFocus;
        EventHandler mClick;
        EventHandler<LongClickEventArgs> mLongClickHandler;
        bool mPressed, mHasPerformedLongPress;
        Java.Lang.Runnable mLongPress;
        Bitmap mDrawingCache;

        public View(Context context)
        {
            Context = context;
            Id = -1;
        }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
            // Only id, visibility, background, padding and clickable are read here; Android's View
            // reads many more, such as focusable and longClickable.
            if (!(attrs is XmlAttributes a)) return;
            Id = a.GetResourceId("id", -1);
            switch (a.Get("visibility"))
            {
                case "invisible": mVisibility = ViewStates.Invisible; break;
                case "gone": mVisibility = ViewStates.Gone; break;
            }
            mBackground = a.GetDrawable("background");
            int p = a.GetDimension("padding", 0);
            SetPadding(a.GetDimension("paddingLeft", p), a.GetDimension("paddingTop", p), a.GetDimension("paddingRight", p), a.GetDimension("paddingBottom", p));
            mClickable = a.Get("clickable") == "true";
        }

        public Context Context { get; }

        public Resources Resources => Context.Resources;

        public virtual int Id { get; set; }

        public virtual Java.Lang.Object Tag { get; set; }

        public virtual bool Focusable { get; set; }

        public virtual bool FocusableInTouchMode { get; set; }

        public virtual float TranslationX
        {
            get => mTranslationX;
            set { mTranslationX = value; Invalidate(); }
        }

        public virtual int ScrollX { get; set; }

        public virtual int ScrollY { get; set; }

        public int Left => mLeft;

        public int Top => mTop;

        public int Width => mRight - mLeft;

        public int Height => mBottom - mTop;

        public int MeasuredWidth => mMeasuredWidth;

        public int MeasuredHeight => mMeasuredHeight;

        public virtual ViewStates Visibility
        {
            get => mVisibility;
            set
            {
                if (mVisibility == value) return;
                mVisibility = value;
                RequestLayout();
            }
        }

        public virtual ViewGroup.LayoutParams LayoutParameters
        {
            get => mLayoutParams;
            set { mLayoutParams = value; RequestLayout(); }
        }

        public virtual IBinder WindowToken => RootView?.mViewRoot;

        internal View RootView
        {
            get
            {
                View v = this;
                while (v.mParent != null) v = v.mParent;
                return v.mViewRoot != null ? v : null;
            }
        }

        public View FindViewById(int id) => Tree().FirstOrDefault(v => v.Id == id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        // This view, then the views inside it, depth first; each group's children are taken when the walk comes to them.
        internal IEnumerable<View> Tree()
        {
            yield return this;
            if (this is ViewGroup g)
                foreach (var c in g.Children.ToArray())
                    foreach (var v in c.Tree()) yield return v;
        }

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            mPadL = left; mPadT = top; mPadR = right; mPadB = bottom;
            RequestLayout();
        }

        public virtual void SetBackgroundDrawable(Drawable background)
        {
            mBackground = background;
            Invalidate();
        }

        public virtual void SetBackgroundResource(int resid) => SetBackgroundDrawable(resid == 0 ? null : Resources.GetDrawable(resid));

        public virtual void SetOnClickListener(IOnClickListener l) { mOnClick = l; mClickable = true; }

        public virtual void SetOnLongClickListener(IOnLongClickListener l) { mOnLongClick = l; mLongClickable = true; }

        public virtual void SetOnTouchListener(IOnTouchListener l) => mOnTouch = l;

        public virtual void SetOnDragListener(IOnDragListener l) => mOnDrag = l;

        public event EventHandler Click
        {
            add { mClick += value; mClickable = true; }
            remove { mClick -= value; }
        }

        public event EventHandler<LongClickEventArgs> LongClick
        {
            add { mLongClickHandler += value; mLongClickable = true; }
            remove { mLongClickHandler -= value; }
        }

        public event EventHandler<TouchEventArgs> Touch;

        public virtual bool PerformClick()
        {
            if (mOnClick != null) mOnClick.OnClick(this);
            else if (mClick != null) mClick(this, EventArgs.Empty);
            else return false;
            return true;
        }

        public virtual bool PerformLongClick()
        {
            if (mOnLongClick != null && mOnLongClick.OnLongClick(this)) return true;
            if (mLongClickHandler != null)
            {
                var args = new LongClickEventArgs(true);
                mLongClickHandler(this, args);
                if (args.Handled) return true;
            }
            return ShowContextMenu(null);
        }

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (mOnTouch != null && mOnTouch.OnTouch(this, e)) return true;
            if (Touch != null)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled) return true;
            }
            return OnTouchEvent(e);
        }

        /// <summary>
        /// Always false here; Android's View hands the key to its key listener and to OnKeyDown or
        /// OnKeyUp.
        /// </summary>
        public virtual bool DispatchKeyEvent(KeyEvent e) => false;

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (!mClickable && !mLongClickable) return false;
            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    mPressed = true;
                    mHasPerformedLongPress = false;
                    if (mLongClickable)
                    {
                        mLongPress ??= new Java.Lang.Runnable(() => { if (mPressed && PerformLongClick()) mHasPerformedLongPress = true; });
                        PostDelayed(mLongPress, ViewConfiguration.LongPressTimeout);
                    }
                    break;
                case MotionEventActions.Move:
                    if (mPressed && (e.GetX() < -ViewConfiguration.TouchSlop || e.GetY() < -ViewConfiguration.TouchSlop || e.GetX() >= Width + ViewConfiguration.TouchSlop || e.GetY() >= Height + ViewConfiguration.TouchSlop))
                        CancelPress();
                    break;
                case MotionEventActions.Up:
                    if (mPressed)
                    {
                        bool click = !mHasPerformedLongPress;
                        CancelPress();
                        if (click)
                        {
                            if (FocusableInTouchMode) RequestFocus();
                            Post(() => PerformClick());
                        }
                    }
                    break;
                case MotionEventActions.Cancel:
                    CancelPress();
                    break;
            }
            return true;
        }

        void CancelPress()
        {
            mPressed = false;
            if (mLongPress != null) RemoveCallbacks(mLongPress);
        }

        public bool StartDrag(ClipData data, DragShadowBuilder shadowBuilder, Java.Lang.Object myLocalState, int flags)
        {
            if (RootView == null) return false;
            WindowManagerImpl.StartDrag(data, shadowBuilder);
            return true;
        }

        // The focus of a view tree is kept by its top view.
        public bool RequestFocus()
        {
            if (!Focusable && !FocusableInTouchMode) return false;
            View top = this;
            while (top.mParent != null) top = top.mParent;
            top.mFocus = this;
            return true;
        }

        public virtual IList<View> GetFocusables(FocusSearchDirection direction)
        {
            var list = new List<View>();
            AddFocusables(list);
            return list;
        }

        internal virtual void DispatchDetached() { }

        internal virtual void AddFocusables(List<View> list)
        {
            if (mVisibility == ViewStates.Visible && Focusable) list.Add(this);
        }

        /// <summary>
        /// Queued on the main handler at once, attached or not; Android holds a post from a
        /// detached view until it is attached.
        /// </summary>
        public bool Post(Action action) => WindowManagerImpl.Handler.PostDelayed(action, 0);

        public bool PostDelayed(Java.Lang.IRunnable action, long delayMillis) => WindowManagerImpl.Handler.PostDelayed(action, delayMillis);

        public virtual bool RemoveCallbacks(Java.Lang.IRunnable action)
        {
            WindowManagerImpl.Handler.RemoveCallbacks(action);
            return true;
        }

        public virtual void Invalidate()
        {
            RootView?.mViewRoot.ScheduleTraversal();
        }

        public virtual void RequestLayout()
        {
            mLayoutRequested = true;
            if (mParent != null) mParent.RequestLayout();
            else mViewRoot?.ScheduleTraversal();
        }

        public virtual void RefreshDrawableState() => Invalidate();

        public virtual void BringToFront()
        {
            if (mParent == null) return;
            var p = mParent;
            p.Children.Remove(this);
            p.Children.Add(this);
            p.RequestLayout();
        }

        public virtual void StartAnimation(Animations.Animation animation)
        {
            mAnimation = animation;
            animation.Start(this);
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            SetMeasuredDimension(GetDefaultSize(mBackground?.IntrinsicWidth ?? 0, widthMeasureSpec), GetDefaultSize(mBackground?.IntrinsicHeight ?? 0, heightMeasureSpec));
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            mMeasuredWidth = measuredWidth;
            mMeasuredHeight = measuredHeight;
        }

        static int GetDefaultSize(int size, int measureSpec) => MeasureSpec.GetMode(measureSpec) == MeasureSpecMode.Unspecified ? Math.Max(size, 0) : MeasureSpec.GetSize(measureSpec);

        internal static int ResolveSize(int size, int measureSpec)
        {
            int specSize = MeasureSpec.GetSize(measureSpec);
            switch (MeasureSpec.GetMode(measureSpec))
            {
                case MeasureSpecMode.Exactly: return specSize;
                case MeasureSpecMode.AtMost: return Math.Min(size, specSize);
                default: return size;
            }
        }

        internal int MinWidth(int content) => Math.Max(content + mPadL + mPadR, mBackground?.IntrinsicWidth ?? 0);

        internal int MinHeight(int content) => Math.Max(content + mPadT + mPadB, mBackground?.IntrinsicHeight ?? 0);

        public void Layout(int l, int t, int r, int b)
        {
            int oldW = Width, oldH = Height;
            bool changed = l != mLeft || t != mTop || r != mRight || b != mBottom;
            mLeft = l; mTop = t; mRight = r; mBottom = b;
            if (oldW != r - l || oldH != b - t) OnSizeChanged(r - l, b - t, oldW, oldH);
            if (changed || mLayoutRequested) OnLayout(changed, l, t, r, b);
            mLayoutRequested = false;
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }

        protected virtual void OnFinishInflate() { }

        internal void FinishInflate() => OnFinishInflate();

        public virtual void Draw(Canvas canvas)
        {
            if (mBackground != null)
            {
                mBackground.SetBounds(0, 0, Width, Height);
                mBackground.Draw(canvas);
            }
            OnDraw(canvas);
            DispatchDraw(canvas);
        }

        protected virtual void OnDraw(Canvas canvas) { }

        protected virtual void DispatchDraw(Canvas canvas) { }

        public virtual bool DrawingCacheEnabled { get; set; }

        public virtual Bitmap DrawingCache
        {
            get
            {
                if (mDrawingCache == null && DrawingCacheEnabled) BuildDrawingCache();
                return mDrawingCache;
            }
        }

        public virtual void BuildDrawingCache() => BuildDrawingCache(false);

        public virtual void BuildDrawingCache(bool autoScale)
        {
            if (Width <= 0 || Height <= 0) return;
            var cache = Bitmap.CreateBitmap(Width, Height, Bitmap.Config.Argb8888);
            // Views are drawn on the main thread, so a capture from a timer's thread waits there for its turn.
            Looper.Invoke(() => { using (var canvas = new Canvas(cache)) Draw(canvas); });
            mDrawingCache = cache;
        }

        public virtual void DestroyDrawingCache() => mDrawingCache = null;

        public virtual void GetLocationOnScreen(int[] location)
        {
            int x = 0, y = 0;
            View v = this;
            for (; v.mParent != null; v = v.mParent)
            {
                x += v.mLeft + (int)v.TranslationX - v.mParent.ScrollX;
                y += v.mTop - v.mParent.ScrollY;
            }
            if (v.mViewRoot != null) { x += (int)v.mViewRoot.Left; y += v.mViewRoot.Y; }
            location[0] = x;
            location[1] = y;
        }
    }

    public static class ViewConfiguration
    {
        public const int LongPressTimeout = 500, TouchSlop = 8;
    }
}
