// Stand-in for the Android platform API (Mono.Android): Android.Graphics.Matrix, a 3x3 affine transform over SKMatrix (Android's pre/post order).
using SkiaSharp;

namespace Android.Graphics
{
    public class Matrix : Java.Lang.Object
    {
        internal SKMatrix SkMatrix = SKMatrix.Identity;

        public Matrix() { }

        internal Matrix(SKMatrix m) { SkMatrix = m; }

        public void Reset() => SkMatrix = SKMatrix.Identity;

        public bool PreTranslate(float dx, float dy) => Pre(SKMatrix.CreateTranslation(dx, dy));

        public bool PreRotate(float degrees) => Pre(SKMatrix.CreateRotationDegrees(degrees));

        public bool PostScale(float sx, float sy) => Post(SKMatrix.CreateScale(sx, sy));

        public bool PostRotate(float degrees) => Post(SKMatrix.CreateRotationDegrees(degrees));

        public void MapPoints(float[] pts)
        {
            for (int i = 0; i + 1 < pts.Length; i += 2)
            {
                SKPoint p = SkMatrix.MapPoint(pts[i], pts[i + 1]);
                pts[i] = p.X;
                pts[i + 1] = p.Y;
            }
        }

        bool Pre(SKMatrix m)
        {
            SkMatrix = SKMatrix.Concat(SkMatrix, m);
            return true;
        }

        bool Post(SKMatrix m)
        {
            SkMatrix = SKMatrix.Concat(m, SkMatrix);
            return true;
        }
    }
}
