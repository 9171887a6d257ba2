// Stand-in for the Android platform API (Mono.Android): GestureDetector, which turns touch events into downs, scrolls, taps and flings.
using Android.Content;
using Android.OS;

namespace Android.Views
{
    public class GestureDetector : Java.Lang.Object
    {
        public interface IOnGestureListener : Runtime.IJavaObject
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
        {
            public virtual bool OnDown(MotionEvent e) => false;
            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) => false;
            public virtual void OnLongPress(MotionEvent e) { }
            public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) => false;
            public virtual void OnShowPress(MotionEvent e) { }
            public virtual bool OnSingleTapUp(MotionEvent e) => false;
        }

        /// <summary>
        /// Fixed at 50 px/s; Android takes the minimum fling velocity from ViewConfiguration.
        /// </summary>
        const int MinFlingVelocity = 50;
        readonly IOnGestureListener mListener;
        readonly Handler mHandler = new Handler();
        MotionEvent mDown, mPrevious;
        float mLastX, mLastY;
        bool mInTapRegion, mInLongPress;
        Java.Lang.Runnable mLongPress;

        public GestureDetector(IOnGestureListener listener) { mListener = listener; }

        public GestureDetector(Context context, IOnGestureListener listener) : this(listener) { }

        public bool IsLongpressEnabled { get; set; } = true;

        public virtual bool OnTouchEvent(MotionEvent ev)
        {
            float x = ev.GetX(), y = ev.GetY();
            switch (ev.ActionMasked)
            {
                case MotionEventActions.Down:
                    mDown = MotionEvent.Obtain(ev);
                    mPrevious = mDown;
                    mLastX = x; mLastY = y;
                    mInTapRegion = true;
                    mInLongPress = false;
                    if (IsLongpressEnabled)
                    {
                        mLongPress ??= new Java.Lang.Runnable(() => { mInLongPress = true; mListener.OnLongPress(mDown); });
                        mHandler.RemoveCallbacks(mLongPress);
                        // Only the long press is timed; OnShowPress is never called here, unlike
                        // Android.
                        mHandler.PostDelayed(mLongPress, ViewConfiguration.LongPressTimeout);
                    }
                    return mListener.OnDown(ev);
                case MotionEventActions.Move:
                    if (mDown == null || mInLongPress) return false;
                    float dx = mLastX - x, dy = mLastY - y, tx = x - mDown.GetX(), ty = y - mDown.GetY();
                    bool handled = false;
                    // The scroll starts when the finger leaves the tap region, then goes on with each move of a pixel or more.
                    if (mInTapRegion ? tx * tx + ty * ty > ViewConfiguration.TouchSlop * ViewConfiguration.TouchSlop : System.Math.Abs(dx) >= 1 || System.Math.Abs(dy) >= 1)
                    {
                        handled = mListener.OnScroll(mDown, ev, dx, dy);
                        mLastX = x; mLastY = y;
                        if (mInTapRegion) CancelLongPress();
                        mInTapRegion = false;
                    }
                    mPrevious = MotionEvent.Obtain(ev);
                    return handled;
                case MotionEventActions.Up:
                    if (mDown == null) return false;
                    CancelLongPress();
                    bool result = false;
                    if (mInLongPress) mInLongPress = false;
                    else if (mInTapRegion) result = mListener.OnSingleTapUp(ev);
                    else
                    {
                        long dt = ev.EventTime - mPrevious.EventTime;
                        var from = dt > 0 ? mPrevious : mDown;
                        dt = ev.EventTime - from.EventTime;
                        // Velocity spans only the last event before Up, or Down; Android's
                        // VelocityTracker fits the recent movement.
                        float vx = dt > 0 ? (x - from.GetX()) * 1000f / dt : 0, vy = dt > 0 ? (y - from.GetY()) * 1000f / dt : 0;
                        if (System.Math.Abs(vx) > MinFlingVelocity || System.Math.Abs(vy) > MinFlingVelocity)
                            result = mListener.OnFling(mDown, ev, vx, vy);
                    }
                    mDown = null;
                    return result;
                case MotionEventActions.Cancel:
                    CancelLongPress();
                    mDown = null;
                    break;
            }
            return false;
        }

        void CancelLongPress()
        {
            if (mLongPress != null) mHandler.RemoveCallbacks(mLongPress);
        }
    }
}
