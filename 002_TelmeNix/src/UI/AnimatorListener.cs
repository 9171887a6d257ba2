/*
 * Wraps a C# delegate as an Android animator listener so that the end of an animation can run
 * managed code. Only an end handler can be given. The cancel, repeat and start callbacks do
 * nothing. GuideLayout uses it to take its views off the window when the hide slide finishes.
 */
using System;

using Android.Animation;

namespace TelmeNix.UI
{
    public class AnimatorListener : Java.Lang.Object, Animator.IAnimatorListener
    {
        public delegate void OnOnAnimationCancelDelegate(Animator a);
        public delegate void OnOnAnimationEndDelegate(Animator a);
        public delegate void OnOnAnimationRepeatDelegate(Animator a);
        public delegate void OnOnAnimationStartDelegate(Animator a);


        OnOnAnimationCancelDelegate procCancel;
        OnOnAnimationEndDelegate procEnd;
        OnOnAnimationRepeatDelegate procRepeat;
        OnOnAnimationStartDelegate procStart;

        public AnimatorListener(OnOnAnimationEndDelegate handlerEnd)
        {
            this.procEnd = handlerEnd;
        }

        public void OnAnimationCancel(Animator animation)
        {
        }

        public void OnAnimationEnd(Animator animation)
        {
            // A null handler turns the end callback into a no-op.
            if (procEnd != null)
            {
                procEnd(animation);
            }
        }

        public void OnAnimationRepeat(Animator animation)
        {
        }

        public void OnAnimationStart(Animator animation)
        {
        }
    }
}
