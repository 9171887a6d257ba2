// Stand-in for the Android platform API (Mono.Android): touch, key and drag events.
using Android.Content;

namespace Android.Views
{
    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4, PointerDown = 5, PointerUp = 6 }

    public sealed class MotionEvent : Java.Lang.Object
    {
        internal int mAction;
        readonly float[] mRaw;
        float mOffX, mOffY;

        MotionEvent(long downTime, long eventTime, int action, float[] raw, float offX, float offY)
        {
            DownTime = downTime; EventTime = eventTime; mAction = action; mRaw = raw; mOffX = offX; mOffY = offY;
        }

        /// <summary>
        /// metaState is ignored here; Android keeps it on the event as its meta state.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
            => new MotionEvent(downTime, eventTime, (int)action, new[] { x, y }, 0, 0);

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, int actionIndex, float[] pointerXY)
            => new MotionEvent(downTime, eventTime, (int)action | (actionIndex << 8), (float[])pointerXY.Clone(), 0, 0);

        public static MotionEvent Obtain(MotionEvent other) => new MotionEvent(other.DownTime, other.EventTime, other.mAction, other.mRaw, other.mOffX, other.mOffY);

        internal MotionEvent ForChild(ViewGroup parent, View child)
        {
            var e = Obtain(this);
            e.OffsetLocation(parent.ScrollX - child.mLeft - child.TranslationX, parent.ScrollY - child.mTop);
            return e;
        }

        public long DownTime { get; }

        public long EventTime { get; }

        public MotionEventActions Action => (MotionEventActions)mAction;

        public MotionEventActions ActionMasked => (MotionEventActions)(mAction & 0xff);

        public int ActionIndex => (mAction >> 8) & 0xff;

        public float RawX => mRaw[0];

        public float RawY => mRaw[1];

        public float GetX() => GetX(0);

        public float GetY() => GetY(0);

        public float GetX(int pointerIndex) => mRaw[2 * pointerIndex] + mOffX;

        public float GetY(int pointerIndex) => mRaw[2 * pointerIndex + 1] + mOffY;

        public void OffsetLocation(float deltaX, float deltaY)
        {
            mOffX += deltaX;
            mOffY += deltaY;
        }
    }

    public enum Keycode { Home = 3, Back = 4 }

    public enum KeyEventActions { Down = 0, Up = 1 }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }

        public KeyEventActions Action { get; }

        public Keycode KeyCode { get; }
    }

    public enum DragAction { Started = 1, Location = 2, Drop = 3, Ended = 4, Entered = 5, Exited = 6 }

    public class DragEvent : Java.Lang.Object
    {
        readonly float mX, mY;

        internal DragEvent(DragAction action, float x, float y, ClipData data)
        {
            Action = action; mX = x; mY = y;
            ClipDescription = action == DragAction.Ended ? null : data.Description;
            ClipData = action == DragAction.Drop ? data : null;
        }

        public DragAction Action { get; }

        public ClipDescription ClipDescription { get; }

        public ClipData ClipData { get; }

        public float GetX() => mX;

        public float GetY() => mY;
    }
}
