// Stand-in for the Android platform API (Mono.Android): SurfaceView and its surface holder, whose callbacks follow the view's attachment to a window.
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;

namespace Android.Views
{
    public class Surface : Java.Lang.Object { }

    public interface ISurfaceHolderCallback : Runtime.IJavaObject
    {
        void SurfaceChanged(ISurfaceHolder holder, Format format, int width, int height);
        void SurfaceCreated(ISurfaceHolder holder);
        void SurfaceDestroyed(ISurfaceHolder holder);
    }

    public interface ISurfaceHolder : Runtime.IJavaObject
    {
        Surface Surface { get; }
        void AddCallback(ISurfaceHolderCallback callback);
        void SetSizeFromLayout();
    }

    public class SurfaceView : View
    {
        sealed class Holder_ : Java.Lang.Object, ISurfaceHolder
        {
            public readonly List<ISurfaceHolderCallback> Callbacks = new List<ISurfaceHolderCallback>();

            public Surface Surface { get; set; }

            public void AddCallback(ISurfaceHolderCallback callback) => Callbacks.Add(callback);

            public void SetSizeFromLayout() { }
        }

        readonly Holder_ mHolder = new Holder_();

        public SurfaceView(Context context) : base(context) { }

        public SurfaceView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public virtual ISurfaceHolder Holder => mHolder;

        // The surface exists while the view is laid out in a window with a size; the holder's callbacks hear of it.
        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            if (mHolder.Surface == null && w > 0 && h > 0)
            {
                mHolder.Surface = new Surface();
                foreach (var c in mHolder.Callbacks.ToArray()) c.SurfaceCreated(mHolder);
            }
            if (mHolder.Surface != null)
                foreach (var c in mHolder.Callbacks.ToArray()) c.SurfaceChanged(mHolder, Format.Rgb565, w, h);
        }

        internal override void DispatchDetached()
        {
            if (mHolder.Surface == null) return;
            foreach (var c in mHolder.Callbacks.ToArray()) c.SurfaceDestroyed(mHolder);
            mHolder.Surface = null;
        }
    }
}
