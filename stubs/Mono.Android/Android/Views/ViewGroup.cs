// Stand-in for the Android platform API (Mono.Android): ViewGroup, its layout params, child measuring, drawing and touch dispatch.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;

namespace Android.Views
{
    public abstract class ViewGroup : View
    {
        public class LayoutParams : Java.Lang.Object
        {
            public const int FillParent = -1, MatchParent = -1, WrapContent = -2;

            public int Width;
            public int Height;

            public LayoutParams(int width, int height) { Width = width; Height = height; }

            public LayoutParams(LayoutParams source) : this(source.Width, source.Height) { }

            internal LayoutParams(XmlAttributes a) : this(a.GetLayoutSize("layout_width"), a.GetLayoutSize("layout_height")) { }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public int LeftMargin;
            public int TopMargin;
            public int RightMargin;
            public int BottomMargin;

            public MarginLayoutParams(int width, int height) : base(width, height) { }

            public MarginLayoutParams(LayoutParams source) : base(source)
            {
                if (source is MarginLayoutParams m) SetMargins(m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin);
            }

            internal MarginLayoutParams(XmlAttributes a) : base(a)
            {
                int m = a.GetDimension("layout_margin", 0);
                SetMargins(a.GetDimension("layout_marginLeft", m), a.GetDimension("layout_marginTop", m), a.GetDimension("layout_marginRight", m), a.GetDimension("layout_marginBottom", m));
            }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom;
            }
        }

        internal readonly List<View> Children = new List<View>();
        View mTouchTarget;

        protected ViewGroup(Context context) : base(context) { }

        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int ChildCount => Children.Count;

        public virtual View GetChildAt(int index) => index >= 0 && index < Children.Count ? Children[index] : null;

        public virtual void AddView(View child) => AddView(child, child.LayoutParameters ?? GenerateDefaultLayoutParams());

        public virtual void AddView(View child, LayoutParams lp)
        {
            if (child.mParent != null) throw new Java.Lang.IllegalStateException();
            child.LayoutParameters = lp;
            child.mParent = this;
            Children.Add(child);
            RequestLayout();
        }

        public virtual void RemoveView(View view)
        {
            if (!Children.Remove(view)) return;
            view.mParent = null;
            if (mTouchTarget == view) mTouchTarget = null;
            RequestLayout();
        }

        public virtual void RemoveAllViews()
        {
            foreach (var c in Children) c.mParent = null;
            Children.Clear();
            mTouchTarget = null;
            RequestLayout();
        }

        /// <summary>
        /// Margin params here, from code and from XML alike; Android's ViewGroup gives plain
        /// LayoutParams, which have no margins.
        /// </summary>
        protected virtual LayoutParams GenerateDefaultLayoutParams() => new MarginLayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        internal virtual LayoutParams GenerateLayoutParams(XmlAttributes attrs) => new MarginLayoutParams(attrs);

        internal override void DispatchDetached()
        {
            foreach (var c in Children) c.DispatchDetached();
        }

        internal override void AddFocusables(List<View> list)
        {
            if (Visibility != ViewStates.Visible) return;
            base.AddFocusables(list);
            foreach (var c in Children) c.AddFocusables(list);
        }

        internal static int Margin(View v, int side)
        {
            if (!(v.LayoutParameters is MarginLayoutParams m)) return 0;
            return side == 0 ? m.LeftMargin : side == 1 ? m.TopMargin : side == 2 ? m.RightMargin : m.BottomMargin;
        }

        public static int GetChildMeasureSpec(int spec, int padding, int childDimension)
        {
            int size = Math.Max(0, MeasureSpec.GetSize(spec) - padding);
            var mode = MeasureSpec.GetMode(spec);
            if (childDimension >= 0) return MeasureSpec.MakeMeasureSpec(childDimension, MeasureSpecMode.Exactly);
            if (mode == MeasureSpecMode.Unspecified) return MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            if (childDimension == LayoutParams.MatchParent) return MeasureSpec.MakeMeasureSpec(size, mode);
            return MeasureSpec.MakeMeasureSpec(size, MeasureSpecMode.AtMost);
        }

        internal void MeasureChildWithMargins(View child, int widthSpec, int widthUsed, int heightSpec, int heightUsed)
        {
            var lp = child.LayoutParameters ?? GenerateDefaultLayoutParams();
            child.Measure(
                GetChildMeasureSpec(widthSpec, mPadL + mPadR + Margin(child, 0) + Margin(child, 2) + widthUsed, lp.Width),
                GetChildMeasureSpec(heightSpec, mPadT + mPadB + Margin(child, 1) + Margin(child, 3) + heightUsed, lp.Height));
        }

        /// <summary>
        /// Android's ViewGroup measures as View does; here it takes its largest visible child plus
        /// margins and padding.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int w = 0, h = 0;
            foreach (var c in Children)
            {
                if (c.Visibility == ViewStates.Gone) continue;
                MeasureChildWithMargins(c, widthMeasureSpec, 0, heightMeasureSpec, 0);
                w = Math.Max(w, c.MeasuredWidth + Margin(c, 0) + Margin(c, 2));
                h = Math.Max(h, c.MeasuredHeight + Margin(c, 1) + Margin(c, 3));
            }
            SetMeasuredDimension(ResolveSize(MinWidth(w), widthMeasureSpec), ResolveSize(MinHeight(h), heightMeasureSpec));
        }

        /// <summary>
        /// OnLayout is abstract in Android's ViewGroup; here each child goes at the top-left,
        /// inside padding and its margins.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            foreach (var c in Children)
            {
                if (c.Visibility == ViewStates.Gone) continue;
                int x = mPadL + Margin(c, 0), y = mPadT + Margin(c, 1);
                c.Layout(x, y, x + c.MeasuredWidth, y + c.MeasuredHeight);
            }
        }

        protected override void DispatchDraw(Canvas canvas)
        {
            foreach (var c in Children.ToArray())
            {
                if (c.Visibility != ViewStates.Visible && c.mAnimation == null) continue;
                int saved = canvas.Save();
                canvas.Translate(c.mLeft + c.TranslationX - ScrollX, c.mTop - ScrollY);
                c.mAnimation?.Apply(canvas);
                canvas.SkCanvas.ClipRect(new SkiaSharp.SKRect(0, 0, c.Width, c.Height));
                c.Draw(canvas);
                canvas.SkCanvas.RestoreToCount(saved);
            }
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            var action = ev.ActionMasked;
            if (action == MotionEventActions.Down) mTouchTarget = null;
            bool intercepted = (action == MotionEventActions.Down || mTouchTarget != null) ? OnInterceptTouchEvent(ev) : true;
            if (!intercepted && action == MotionEventActions.Down)
            {
                float x = ev.GetX() + ScrollX, y = ev.GetY() + ScrollY;
                for (int i = Children.Count - 1; i >= 0; i--)
                {
                    var c = Children[i];
                    float cx = x - c.TranslationX;
                    if (c.Visibility != ViewStates.Visible || cx < c.mLeft || cx >= c.mRight || y < c.mTop || y >= c.mBottom) continue;
                    if (c.DispatchTouchEvent(ev.ForChild(this, c)))
                    {
                        mTouchTarget = c;
                        return true;
                    }
                }
            }
            if (mTouchTarget == null) return base.DispatchTouchEvent(ev);
            var target = mTouchTarget;
            if (action == MotionEventActions.Up || action == MotionEventActions.Cancel || intercepted) mTouchTarget = null;
            var child = ev.ForChild(this, target);
            if (intercepted) child.mAction = (int)MotionEventActions.Cancel;
            return target.DispatchTouchEvent(child);
        }
    }
}
