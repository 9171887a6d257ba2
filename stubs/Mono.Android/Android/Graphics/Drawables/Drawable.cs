// Stand-in for the Android platform API (Mono.Android): Android.Graphics.Drawables Drawable, BitmapDrawable and ColorDrawable.
namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        internal Rect Bounds = new Rect();

        public virtual void SetBounds(int left, int top, int right, int bottom) => Bounds = new Rect(left, top, right, bottom);

        public abstract void Draw(Canvas canvas);

        public virtual int IntrinsicWidth => -1;

        public virtual int IntrinsicHeight => -1;
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable() { }

        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }

        internal Bitmap Bitmap { get; }

        public override int IntrinsicWidth => Bitmap?.Width ?? -1;

        public override int IntrinsicHeight => Bitmap?.Height ?? -1;

        public override void Draw(Canvas canvas)
        {
            if (Bitmap != null) canvas.DrawBitmap(Bitmap, null, Bounds, null);
        }
    }

    public class ColorDrawable : Drawable
    {
        readonly Color m_color;

        public ColorDrawable(Color color) { m_color = color; }

        public override void Draw(Canvas canvas)
        {
            using (var p = new Paint { Color = m_color }) canvas.DrawRect(Bounds.Left, Bounds.Top, Bounds.Right, Bounds.Bottom, p);
        }
    }
}
