// Stand-in for the Android platform API (Mono.Android): Android.Graphics Rect, RectF, Point and Path (over SKPath).
using SkiaSharp;

namespace Android.Graphics
{
    public sealed class Rect : Java.Lang.Object
    {
        public int Left, Top, Right, Bottom;

        public Rect() { }

        public Rect(int left, int top, int right, int bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }

        public bool Contains(int x, int y) => Left < Right && Top < Bottom && x >= Left && x < Right && y >= Top && y < Bottom;

        internal SKRect SkRect => new SKRect(Left, Top, Right, Bottom);
    }

    public class RectF : Java.Lang.Object
    {
        public float Left, Top, Right, Bottom;

        public RectF(float left, float top, float right, float bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }

        internal SKRect SkRect => new SKRect(Left, Top, Right, Bottom);
    }

    public class Point : Java.Lang.Object
    {
        public int X, Y;

        public Point(int x, int y) { X = x; Y = y; }

        public void Set(int x, int y) { X = x; Y = y; }
    }

    public class Path : Java.Lang.Object
    {
        internal readonly SKPath SkPath = new SKPath();

        public virtual void Reset() => SkPath.Reset();

        public virtual void MoveTo(float x, float y) => SkPath.MoveTo(x, y);

        public virtual void LineTo(float x, float y) => SkPath.LineTo(x, y);

        protected override void Dispose(bool disposing) => SkPath.Dispose();
    }
}
