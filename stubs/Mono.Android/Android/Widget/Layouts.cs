// Stand-in for the Android platform API (Mono.Android): the layouts (children at their margins; LinearLayout stacks them).
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>
        /// The style argument is ignored here, while Android applies it.
        /// </summary>
        public FrameLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs) { }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new MarginLayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }

        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class RelativeLayout : ViewGroup
    {
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }

            public LayoutParams(MarginLayoutParams source) : base(source) { }

            internal LayoutParams(XmlAttributes a) : base(a) { }
        }

        public RelativeLayout(Context context) : base(context) { }

        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        internal override ViewGroup.LayoutParams GenerateLayoutParams(XmlAttributes attrs) => new LayoutParams(attrs);
    }

    public class AbsoluteLayout : ViewGroup
    {
        public AbsoluteLayout(Context context) : base(context) { }

        public AbsoluteLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class LinearLayout : ViewGroup
    {
        /// <summary>
        /// There is no weight here, so children never share the leftover space as they do in
        /// Android's LinearLayout.
        /// </summary>
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }

            internal LayoutParams(XmlAttributes a) : base(a) { }
        }

        Orientation mOrientation;

        public LinearLayout(Context context) : base(context) { }

        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (attrs is XmlAttributes a && a.Get("orientation") == "vertical") mOrientation = Orientation.Vertical;
        }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyle) : this(context, attrs) { }

        public virtual Orientation Orientation
        {
            get => mOrientation;
            set { mOrientation = value; RequestLayout(); }
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() =>
            new LayoutParams(mOrientation == Orientation.Vertical ? ViewGroup.LayoutParams.MatchParent : ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        internal override ViewGroup.LayoutParams GenerateLayoutParams(XmlAttributes attrs) => new LayoutParams(attrs);

        // Each child takes what the ones before it left along the orientation; match_parent across it is the final size.
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            bool vertical = mOrientation == Orientation.Vertical;
            int along = 0, across = 0;
            foreach (var c in Children)
            {
                if (c.Visibility == ViewStates.Gone) continue;
                MeasureChildWithMargins(c, widthMeasureSpec, vertical ? 0 : along, heightMeasureSpec, vertical ? along : 0);
                int w = c.MeasuredWidth + Margin(c, 0) + Margin(c, 2), h = c.MeasuredHeight + Margin(c, 1) + Margin(c, 3);
                along += vertical ? h : w;
                across = Math.Max(across, vertical ? w : h);
            }
            int width = ResolveSize(MinWidth(vertical ? across : along), widthMeasureSpec);
            int height = ResolveSize(MinHeight(vertical ? along : across), heightMeasureSpec);
            SetMeasuredDimension(width, height);
            foreach (var c in Children)
            {
                if (c.Visibility == ViewStates.Gone || (vertical ? c.LayoutParameters.Width : c.LayoutParameters.Height) != ViewGroup.LayoutParams.MatchParent) continue;
                if (vertical) c.Measure(View.MeasureSpec.MakeMeasureSpec(Math.Max(0, width - mPadL - mPadR - Margin(c, 0) - Margin(c, 2)), MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(c.MeasuredHeight, MeasureSpecMode.Exactly));
                else c.Measure(View.MeasureSpec.MakeMeasureSpec(c.MeasuredWidth, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(Math.Max(0, height - mPadT - mPadB - Margin(c, 1) - Margin(c, 3)), MeasureSpecMode.Exactly));
            }
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            bool vertical = mOrientation == Orientation.Vertical;
            int x = mPadL, y = mPadT;
            foreach (var c in Children)
            {
                if (c.Visibility == ViewStates.Gone) continue;
                int cl = x + Margin(c, 0), ct = y + Margin(c, 1);
                c.Layout(cl, ct, cl + c.MeasuredWidth, ct + c.MeasuredHeight);
                if (vertical) y = ct + c.MeasuredHeight + Margin(c, 3);
                else x = cl + c.MeasuredWidth + Margin(c, 2);
            }
        }
    }

    public class MediaController : FrameLayout
    {
        public MediaController(Context context) : base(context) { }
    }
}
