/*
 * Wraps a VideoView so a URI can be played and the view itself moved or resized by touch. A press
 * within 60 pixels of the bottom-right corner starts a resize, and a press anywhere else starts a
 * drag. Moves then grow the layout size or shift the margins, and Up or Cancel ends the gesture.
 * ptPrev, bDraging and bSizing carry the gesture state between events, so each Move relies on the
 * Down that came before it.
 */
using System;
using Android.Content;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Android.Media;
using Android.Util;
using Android.Net;
using System.Drawing;
using Android.App;
namespace TelmeNix.MyView
{
    public class MyVideoView : VideoView
    {
        #region Visable Value
        public MediaController Controller;                //播放控制
        /// <summary>
        /// Anchor point in view-relative coordinates: the last applied point while resizing, the
        /// original touch point while dragging.
        /// </summary>
        private PointF ptPrev;
        private bool bDraging;
        private bool bSizing;
        #endregion
        #region Constructor
        public MyVideoView(Context ctx)
            : base(ctx)
        {
            Init(ctx);
        }
        public MyVideoView(Context ctx,IAttributeSet attr)
            : base(ctx, attr)
        {
            Init(ctx);
        }
        private void Init(Context ctx)
        {
            Controller = new MediaController(ctx);
            // The controller stays attached to the view but starts invisible.
            this.Controller.Visibility = Android.Views.ViewStates.Invisible;
            this.SetMediaController(Controller);
        }
#endregion
        #region Public Function
        public void Play(string strFileName)
        {
            // The string is parsed as a URI before playback starts.
            this.SetVideoURI(Android.Net.Uri.Parse(strFileName));
            this.Start();
        }
        public void Stop()
        {
            this.StopPlayback();
        }

        #endregion
        #region Touch Event
        private bool OnTouchDown(PointF point)
        {
            ptPrev = point;
            // Example: a 400x300 view touched at (380, 290) leaves 20 and 10 pixels to the edges,
            // both under 60, so resizing begins.
            if ((this.Width - point.X) < 60 && (this.Height - point.Y) < 60)
            {
                bSizing = true;
                return true;
            }
            else
            {
                bDraging = true;
                return true;
            }
        }
        private bool OnTouchMove(PointF point)
        {
            if (bSizing)
            {
                float fHorizen = point.X - ptPrev.X;
                float fVertical = point.Y - ptPrev.Y;
                // Moves of one pixel or less on both axes are ignored and ptPrev is kept, so small
                // deltas add up until one axis passes 1.
                if (System.Math.Abs(fHorizen) > 1.0 || System.Math.Abs(fVertical) > 1.0)
                {
                    // Continuing the example, a move to (400, 300) gives deltas 20 and 10, so the
                    // size becomes 420x310. ptPrev moves to the new point because the view's
                    // origin stays put.
                    this.LayoutParameters.Width += (int)fHorizen;
                    this.LayoutParameters.Height += (int)fVertical;
                    this.RequestLayout();
                    ptPrev = point;
                }
                return true;
            }
            else if (bDraging)
            {
                float fHorizen = point.X - ptPrev.X;
                float fVertical = point.Y - ptPrev.Y;
                if (System.Math.Abs(fHorizen) > 1.0 || System.Math.Abs(fVertical) > 1.0)
                {
                    // The new margins are the current Left and Top plus the delta, applied through
                    // fresh RelativeLayout parameters that replace the old ones.
                    ViewGroup.MarginLayoutParams margin = new ViewGroup.MarginLayoutParams(LayoutParameters);
                    margin.SetMargins(this.Left + (int)fHorizen, this.Top + (int)fVertical, 0, 0);
                    RelativeLayout.LayoutParams p = new RelativeLayout.LayoutParams(margin);

                    this.LayoutParameters = p;
                    this.RequestLayout();
                    // This sets ptPrev back to its own value. The view moves under the finger, so
                    // the view-relative touch point stays the anchor for the next delta.
                    ptPrev.X = point.X - fHorizen;
                    ptPrev.Y = point.Y - fVertical;
                }
                return true;
            }
            else
            {
                return true;
            }
        }
        private bool OnTouchUp(PointF point)
        {
            if (bDraging)
            {
                bDraging = false;
                return true;
            }
            else if (bSizing)
            {
                bSizing = false;
                return true;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Every branch returns true, so this view consumes the whole gesture and keeps getting its
        /// Move and Up events.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            switch(e.ActionMasked)
            {
                case MotionEventActions.Down:
                    return OnTouchDown(new PointF(e.GetX(), e.GetY()));
                case MotionEventActions.Move:
                    return OnTouchMove(new PointF(e.GetX(), e.GetY()));
                case MotionEventActions.Up:
                // Cancel ends the gesture the same way as Up.
                case MotionEventActions.Cancel:
                    return OnTouchUp(new PointF(e.GetX(), e.GetY()));
                default:
                    return true;
            }
        }
#endregion
    }
}
