// Stand-in for the Android platform API (Mono.Android): property animators, stepped on the main looper's clock.
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views.Animations;

namespace Android.Animation
{
    public abstract class Animator : Java.Lang.Object
    {
        public interface IAnimatorListener : Runtime.IJavaObject
        {
            void OnAnimationCancel(Animator animation);
            void OnAnimationEnd(Animator animation);
            void OnAnimationRepeat(Animator animation);
            void OnAnimationStart(Animator animation);
        }

        internal static readonly Handler Main = new Handler();
        readonly List<IAnimatorListener> mListeners = new List<IAnimatorListener>();

        public event EventHandler AnimationEnd;

        public virtual void AddListener(IAnimatorListener listener) => mListeners.Add(listener);

        public virtual void Start()
        {
            foreach (var l in mListeners.ToArray()) l.OnAnimationStart(this);
        }

        internal void End()
        {
            foreach (var l in mListeners.ToArray()) l.OnAnimationEnd(this);
            AnimationEnd?.Invoke(this, EventArgs.Empty);
        }
    }

    public abstract class ValueAnimator : Animator
    {
        const int FrameMillis = 16;
        static readonly IInterpolator ease = new AccelerateDecelerateInterpolator();
        internal long mDuration = 300;
        long mStart;
        int mRun;

        internal abstract void Animate(float fraction);

        // The first frame comes at once, the others every 16 ms until the duration has passed.
        public override void Start()
        {
            base.Start();
            int run = ++mRun;
            mStart = Looper.Now;
            Action frame = null;
            frame = () =>
            {
                if (run != mRun) return;
                float t = Looper.Progress(mStart, mDuration);
                Animate(ease.GetInterpolation(t));
                if (t < 1) Main.PostDelayed(frame, FrameMillis);
                else End();
            };
            frame();
        }
    }

    public sealed class ObjectAnimator : ValueAnimator
    {
        readonly Java.Lang.Object mTarget;
        readonly System.Reflection.PropertyInfo mProperty;
        readonly float[] mValues;

        ObjectAnimator(Java.Lang.Object target, string propertyName, float[] values)
        {
            mTarget = target;
            mProperty = target.GetType().GetProperty(char.ToUpperInvariant(propertyName[0]) + propertyName.Substring(1));
            mValues = values;
        }

        public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values) => new ObjectAnimator(target, propertyName, values);

        internal override void Animate(float fraction)
        {
            // Here only the first and last values are used, and a single value is set at once;
            // Android steps through every value and animates a single one from the property's
            // current value.
            float v = mValues.Length == 1 ? mValues[0] : mValues[0] + (mValues[mValues.Length - 1] - mValues[0]) * fraction;
            mProperty?.SetValue(mTarget, v);
        }
    }

    public sealed class AnimatorSet : Animator
    {
        readonly List<Animator> mItems = new List<Animator>();
        long mDuration = -1;
        int mLeft;

        public void PlayTogether(params Animator[] items) => mItems.AddRange(items);

        public AnimatorSet SetDuration(long duration)
        {
            mDuration = duration;
            return this;
        }

        // All start together; the set ends when the last of them has ended.
        public override void Start()
        {
            base.Start();
            mLeft = mItems.Count;
            if (mLeft == 0) { End(); return; }
            foreach (var a in mItems)
            {
                if (mDuration >= 0 && a is ValueAnimator v) v.mDuration = mDuration;
                a.AnimationEnd -= ItemEnded;
                a.AnimationEnd += ItemEnded;
            }
            foreach (var a in mItems) a.Start();
        }

        void ItemEnded(object sender, EventArgs e)
        {
            if (--mLeft == 0) End();
        }
    }
}
