// Stand-in for the Android platform API (Mono.Android): ImageView, ImageButton and ProgressBar.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        Drawable mDrawable;

        public ImageView(Context context) : base(context) { }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (attrs is XmlAttributes a) mDrawable = a.GetDrawable("src");
        }

        public virtual void SetImageDrawable(Drawable drawable)
        {
            mDrawable = drawable;
            RequestLayout();
        }

        public virtual void SetImageResource(int resId) => SetImageDrawable(resId == 0 ? null : Resources.GetDrawable(resId));

        public virtual void SetImageBitmap(Bitmap bm) => SetImageDrawable(bm == null ? null : new BitmapDrawable(bm));

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            SetMeasuredDimension(ResolveSize(MinWidth(Math.Max(0, mDrawable?.IntrinsicWidth ?? 0)), widthMeasureSpec),
                ResolveSize(MinHeight(Math.Max(0, mDrawable?.IntrinsicHeight ?? 0)), heightMeasureSpec));
        }

        // The image fits inside the padding, keeping its proportions, centred (FIT_CENTER).
        protected override void OnDraw(Canvas canvas)
        {
            if (mDrawable == null) return;
            int aw = Width - mPadL - mPadR, ah = Height - mPadT - mPadB, dw = mDrawable.IntrinsicWidth, dh = mDrawable.IntrinsicHeight;
            if (dw <= 0 || dh <= 0)
            {
                mDrawable.SetBounds(mPadL, mPadT, mPadL + aw, mPadT + ah);
            }
            else
            {
                float scale = Math.Min(aw / (float)dw, ah / (float)dh);
                int w = (int)(dw * scale), h = (int)(dh * scale), x = mPadL + (aw - w) / 2, y = mPadT + (ah - h) / 2;
                mDrawable.SetBounds(x, y, x + w, y + h);
            }
            mDrawable.Draw(canvas);
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : this(context, null) { }

        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            mClickable = true;
            Focusable = true;
            if (!(attrs is XmlAttributes a) || a.Get("background") == null) SetBackgroundDrawable(Button.DefaultBackground);
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }

        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public virtual int Max { get; set; } = 100;
    }
}
