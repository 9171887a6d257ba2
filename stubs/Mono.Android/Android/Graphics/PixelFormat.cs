// Stand-in for the Android platform API (Mono.Android): Android.Graphics pixel formats, PixelFormat and Picture.
using SkiaSharp;

namespace Android.Graphics
{
    public enum Format
    {
        Translucent = -3,
        Transparent = -2,
        Rgba8888 = 1,
        Rgb565 = 4,
        Rgba4444 = 7,
        Jpeg = 256,
    }

    public enum ImageFormatType
    {
        Jpeg = 256,
    }

    public class PixelFormat : Java.Lang.Object
    {
        public int BytesPerPixel;

        public static void GetPixelFormatInfo(Format format, PixelFormat info) =>
            info.BytesPerPixel = format == Format.Rgba8888 ? 4 : format == Format.Rgb565 || format == Format.Rgba4444 ? 2 : 0;
    }

    public class Picture : Java.Lang.Object
    {
        readonly SKPicture m_picture;

        internal Picture(int width, int height, SKPicture picture)
        {
            Width = width;
            Height = height;
            m_picture = picture;
        }

        public int Width { get; }

        public int Height { get; }

        public void Draw(Canvas canvas)
        {
            if (m_picture != null) canvas.SkCanvas.DrawPicture(m_picture);
        }
    }
}
