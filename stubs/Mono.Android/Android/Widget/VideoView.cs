// Stand-in for the Android platform API (Mono.Android): VideoView, a player view that holds its video and whether it plays.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class VideoView : SurfaceView
    {
        Android.Net.Uri mUri;

        public VideoView(Context context) : base(context) { }

        public VideoView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public virtual bool IsPlaying { get; private set; }

        public virtual void SetMediaController(MediaController controller) { }

        public virtual void SetVideoURI(Android.Net.Uri uri)
        {
            mUri = uri;
            RequestLayout();
        }

        // What it plays is told as the screen would show it; its frames are a black area.
        public virtual void Start()
        {
            IsPlaying = mUri != null;
            if (IsPlaying) Console.WriteLine("Video: " + mUri);
            Invalidate();
        }

        protected override void OnDraw(Android.Graphics.Canvas canvas)
        {
            if (IsPlaying) canvas.DrawColor(Android.Graphics.Color.Black);
        }

        public virtual void StopPlayback()
        {
            if (IsPlaying) Console.WriteLine("Video stopped");
            IsPlaying = false;
            mUri = null;
        }
    }
}
