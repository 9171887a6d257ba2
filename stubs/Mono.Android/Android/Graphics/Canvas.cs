// Stand-in for the Android platform API (Mono.Android): Android.Graphics.Canvas drawing into a real SKBitmap through SKCanvas.
using System;
using SkiaSharp;

namespace Android.Graphics
{
    [Flags]
    public enum SaveFlags
    {
        All = 31,
    }

    public class Canvas : Java.Lang.Object
    {
        readonly SKCanvas m_canvas;
        readonly Bitmap m_bitmap;

        /// <summary>
        /// Any bitmap is drawn into here; Android's constructor throws IllegalStateException for an
        /// immutable bitmap.
        /// </summary>
        public Canvas(Bitmap bitmap) : this(new SKCanvas(bitmap.Live)) { m_bitmap = bitmap; }

        internal Canvas(SKCanvas canvas) { m_canvas = canvas; }

        // The pixels behind a recycled bitmap are gone; drawing into them is refused as on the platform.
        internal SKCanvas SkCanvas => m_bitmap != null && m_bitmap.IsRecycled
            ? throw new Java.Lang.RuntimeException("Canvas: trying to use a recycled bitmap " + m_bitmap) : m_canvas;

        protected override void Dispose(bool disposing) => m_canvas.Dispose();

        public Matrix Matrix => new Matrix(SkCanvas.TotalMatrix);

        public virtual int Save() => SkCanvas.Save();

        public virtual int Save(SaveFlags saveFlags) => SkCanvas.Save();

        public virtual void Restore() => SkCanvas.Restore();

        public virtual void Translate(float dx, float dy) => SkCanvas.Translate(dx, dy);

        public virtual void Rotate(float degrees) => SkCanvas.RotateDegrees(degrees);

        public virtual void Scale(float sx, float sy) => SkCanvas.Scale(sx, sy);

        public virtual void DrawColor(Color color) => SkCanvas.DrawColor(color.SkColor, SKBlendMode.SrcOver);

        public virtual void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint)
        {
            using (SKPaint p = paint.SkPaint()) SkCanvas.DrawLine(startX, startY, stopX, stopY, p);
        }

        public virtual void DrawRect(float left, float top, float right, float bottom, Paint paint)
        {
            using (SKPaint p = paint.SkPaint()) SkCanvas.DrawRect(SKRect.Create(left, top, right - left, bottom - top), p);
        }

        public virtual void DrawOval(RectF oval, Paint paint)
        {
            using (SKPaint p = paint.SkPaint()) SkCanvas.DrawOval(oval.SkRect, p);
        }

        public virtual void DrawCircle(float cx, float cy, float radius, Paint paint)
        {
            using (SKPaint p = paint.SkPaint()) SkCanvas.DrawCircle(cx, cy, radius, p);
        }

        public virtual void DrawPath(Path path, Paint paint)
        {
            using (SKPaint p = paint.SkPaint()) SkCanvas.DrawPath(path.SkPath, p);
        }

        public virtual void DrawText(string text, float x, float y, Paint paint)
        {
            using (SKPaint p = paint.SkPaint())
            using (SKFont font = paint.SkFont())
            {
                SkCanvas.DrawText(text, x, y, font, p);
                if (!paint.UnderlineText && !paint.StrikeThruText) return;
                float width = font.MeasureText(text);
                SKFontMetrics m = font.Metrics;
                p.Style = SKPaintStyle.Fill;
                if (paint.UnderlineText)
                    SkCanvas.DrawRect(x, y + (m.UnderlinePosition ?? font.Size / 9), width, m.UnderlineThickness ?? font.Size / 18, p);
                if (paint.StrikeThruText)
                    SkCanvas.DrawRect(x, y + (m.StrikeoutPosition ?? -font.Size / 3), width, m.StrikeoutThickness ?? font.Size / 18, p);
            }
        }

        public virtual void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) =>
            DrawBitmap(bitmap, null, SKRect.Create(left, top, bitmap.Width, bitmap.Height), paint);

        public virtual void DrawBitmap(Bitmap bitmap, Rect src, RectF dst, Paint paint) => DrawBitmap(bitmap, src?.SkRect, dst.SkRect, paint);

        public virtual void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint) => DrawBitmap(bitmap, src?.SkRect, dst.SkRect, paint);

        // The whole bitmap when there is no source rectangle.
        void DrawBitmap(Bitmap bitmap, SKRect? src, SKRect dst, Paint paint)
        {
            if (bitmap.IsRecycled) throw new Java.Lang.RuntimeException("Canvas: trying to use a recycled bitmap " + bitmap);
            using (SKPaint p = paint?.SkPaint())
            using (SKImage image = SKImage.FromBitmap(bitmap.SkBitmap))
            {
                if (p != null) p.Style = SKPaintStyle.Fill;
                SkCanvas.DrawImage(image, src ?? SKRect.Create(0, 0, bitmap.Width, bitmap.Height), dst, new SKSamplingOptions(SKFilterMode.Linear), p);
            }
        }
    }
}
