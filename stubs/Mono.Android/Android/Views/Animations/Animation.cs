// Stand-in for the Android platform API (Mono.Android): view animations, run on the main looper's clock.
using System;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using SkiaSharp;

namespace Android.Views.Animations
{
    public interface IInterpolator : Runtime.IJavaObject
    {
        float GetInterpolation(float input);
    }

    public class LinearInterpolator : Java.Lang.Object, IInterpolator
    {
        public float GetInterpolation(float input) => input;
    }

    public class AccelerateDecelerateInterpolator : Java.Lang.Object, IInterpolator
    {
        public float GetInterpolation(float input) => (float)(Math.Cos((input + 1) * Math.PI) / 2 + 0.5);
    }

    public abstract class Animation : Java.Lang.Object
    {
        public class AnimationStartEventArgs : EventArgs { }

        public class AnimationEndEventArgs : EventArgs { }

        long mStart = -1;

        public virtual long Duration { get; set; }

        public virtual IInterpolator Interpolator { get; set; } = new AccelerateDecelerateInterpolator();

        public event EventHandler<AnimationStartEventArgs> AnimationStart;

        public event EventHandler<AnimationEndEventArgs> AnimationEnd;

        // Starts on the next frame and ends when its duration has passed on the looper's clock.
        internal void Start(View view)
        {
            var handler = new Handler();
            handler.Post(() =>
            {
                if (view.mAnimation != this) return;
                mStart = Looper.Now;
                AnimationStart?.Invoke(this, new AnimationStartEventArgs());
                view.Invalidate();
                handler.PostDelayed(() =>
                {
                    if (view.mAnimation != this) return;
                    view.mAnimation = null;
                    mStart = -1;
                    AnimationEnd?.Invoke(this, new AnimationEndEventArgs());
                    view.Invalidate();
                }, Duration);
            });
        }

        internal void Apply(Canvas canvas)
        {
            if (mStart < 0) return;
            Apply(canvas, Interpolator.GetInterpolation(Looper.Progress(mStart, Duration)));
        }

        internal virtual void Apply(Canvas canvas, float fraction) { }
    }

    public class TranslateAnimation : Animation
    {
        readonly float mFromX, mToX, mFromY, mToY;

        public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta)
        {
            mFromX = fromXDelta; mToX = toXDelta; mFromY = fromYDelta; mToY = toYDelta;
        }

        internal override void Apply(Canvas canvas, float fraction) => canvas.Translate(mFromX + (mToX - mFromX) * fraction, mFromY + (mToY - mFromY) * fraction);
    }

    public class AlphaAnimation : Animation
    {
        readonly float mFrom, mTo;

        public AlphaAnimation(float fromAlpha, float toAlpha) { mFrom = fromAlpha; mTo = toAlpha; }

        internal override void Apply(Canvas canvas, float fraction)
        {
            using (var p = new SKPaint { Color = new SKColor(0, 0, 0, (byte)(255 * Math.Clamp(mFrom + (mTo - mFrom) * fraction, 0, 1))) })
                canvas.SkCanvas.SaveLayer(p);
        }
    }

    public class AnimationUtils : Java.Lang.Object
    {
        // Reads Resources/anim/<name>.xml: a translate or alpha element with its duration.
        public static Animation LoadAnimation(Context context, int id)
        {
            var name = ResourceTable.Name("Animation", id);
            var file = ResourceTable.File("anim", name);
            if (file == null) throw new Resources.NotFoundException("Animation resource ID #0x" + id.ToString("x"));
            var x = XDocument.Load(file).Root;
            // A set keeps only its first child; Android runs every child.
            if (x.Name.LocalName == "set") x = x.Elements().First();
            // "50%" and "50%p" read as plain numbers here, while Android takes them relative to
            // the view's or parent's size.
            float F(string n) => float.TryParse(x.Attributes().FirstOrDefault(a => a.Name.LocalName == n)?.Value.TrimEnd('%', 'p'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : 0;
            Animation anim = x.Name.LocalName == "translate"
                ? new TranslateAnimation(F("fromXDelta"), F("toXDelta"), F("fromYDelta"), F("toYDelta"))
                : new AlphaAnimation(F("fromAlpha"), F("toAlpha"));
            anim.Duration = (long)F("duration");
            return anim;
        }
    }
}
