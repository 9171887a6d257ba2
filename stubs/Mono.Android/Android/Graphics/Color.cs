// Stand-in for the Android platform API (Mono.Android): Android.Graphics.Color, an ARGB colour value.
using SkiaSharp;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int m_argb;

        public Color(int argb) { m_argb = argb; }

        public static Color Argb(int alpha, int red, int green, int blue) =>
            new Color((alpha & 0xFF) << 24 | (red & 0xFF) << 16 | (green & 0xFF) << 8 | blue & 0xFF);

        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color Red => new Color(unchecked((int)0xFFFF0000));
        public static Color Green => new Color(unchecked((int)0xFF00FF00));
        public static Color Blue => new Color(unchecked((int)0xFF0000FF));
        public static Color Yellow => new Color(unchecked((int)0xFFFFFF00));
        public static Color LightGray => new Color(unchecked((int)0xFFCCCCCC));

        public int ToArgb() => m_argb;

        internal SKColor SkColor => new SKColor(unchecked((uint)m_argb));
    }
}
