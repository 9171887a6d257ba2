// Stand-in for the Android platform API (Mono.Android): Android.Graphics.Bitmap over a real SKBitmap (PNG/JPEG encoding by SkiaSharp).
using System;
using SkiaSharp;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        public sealed class Config : Java.Lang.Object
        {
            internal readonly SKColorType ColorType;
            internal readonly SKAlphaType AlphaType;
            internal readonly Format Format;

            Config(SKColorType c, SKAlphaType a, Format f) { ColorType = c; AlphaType = a; Format = f; }

            public static Config Argb8888 { get; } = new Config(SKImageInfo.PlatformColorType, SKAlphaType.Premul, Format.Rgba8888);
            public static Config Rgb565 { get; } = new Config(SKColorType.Rgb565, SKAlphaType.Opaque, Format.Rgb565);
            public static Config Argb4444 { get; } = new Config(SKColorType.Argb4444, SKAlphaType.Premul, Format.Rgba4444);
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            internal readonly SKEncodedImageFormat SkFormat;

            CompressFormat(SKEncodedImageFormat f) { SkFormat = f; }

            public static CompressFormat Jpeg { get; } = new CompressFormat(SKEncodedImageFormat.Jpeg);
            public static CompressFormat Png { get; } = new CompressFormat(SKEncodedImageFormat.Png);
        }

        internal SKBitmap SkBitmap { get; private set; }
        internal readonly Config BitmapConfig;

        internal Bitmap(SKBitmap bitmap, Config config)
        {
            SkBitmap = bitmap;
            BitmapConfig = config;
            Width = bitmap.Width;
            Height = bitmap.Height;
        }

        public int Width { get; }

        public int Height { get; }

        public bool IsRecycled => SkBitmap == null;

        public void Recycle()
        {
            SkBitmap?.Dispose();
            SkBitmap = null;
        }

        internal SKBitmap Live => SkBitmap ?? throw new InvalidOperationException("Can't use a recycled bitmap");

        public int GetPixel(int x, int y) => unchecked((int)(uint)Live.GetPixel(x, y));

        public bool Compress(CompressFormat format, int quality, System.IO.Stream stream) => Live.Encode(stream, format.SkFormat, quality);

        /// <summary>
        /// isMutable is ignored here, while Android gives an immutable copy when it is false.
        /// </summary>
        public Bitmap Copy(Config config, bool isMutable)
        {
            Bitmap copy = CreateBitmap(Width, Height, config);
            using (var c = new SKCanvas(copy.SkBitmap)) c.DrawBitmap(Live, 0, 0);
            return copy;
        }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            if (width <= 0 || height <= 0) throw new Java.Lang.IllegalArgumentException("width and height must be > 0");
            var bmp = new SKBitmap(new SKImageInfo(width, height, config.ColorType, config.AlphaType));
            bmp.Erase(SKColors.Transparent);
            return new Bitmap(bmp, config);
        }

        public static Bitmap CreateBitmap(Bitmap src) => CreateBitmap(src, 0, 0, src.Width, src.Height, null, false);

        /// <summary>
        /// Always makes a new bitmap here; Android can return source itself when the region is the
        /// whole bitmap and the matrix is null or identity.
        /// </summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            SKMatrix mx = m?.SkMatrix ?? SKMatrix.Identity;
            SKRect bounds = mx.MapRect(new SKRect(0, 0, width, height));
            Bitmap result = CreateBitmap((int)Math.Round(bounds.Width), (int)Math.Round(bounds.Height), source.BitmapConfig);
            using (var c = new SKCanvas(result.SkBitmap))
            using (var image = SKImage.FromBitmap(source.Live))
            {
                c.Translate(-bounds.Left, -bounds.Top);
                c.Concat(in mx);
                c.DrawImage(image, new SKRect(x, y, x + width, y + height), new SKRect(0, 0, width, height),
                    new SKSamplingOptions(filter ? SKFilterMode.Linear : SKFilterMode.Nearest), null);
            }
            return result;
        }

        public static Bitmap CreateBitmap(int[] colors, int width, int height, Config config)
        {
            Bitmap result = CreateBitmap(width, height, config);
            var pixels = new SKColor[width * height];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = new SKColor(unchecked((uint)colors[i]));
            result.SkBitmap.Pixels = pixels;
            return result;
        }
    }

    public struct AndroidBitmapInfo
    {
        public Format Format;
    }

    public static class AndroidBitmap
    {
        public static AndroidBitmapInfo GetBitmapInfo(this Bitmap bitmap) => new AndroidBitmapInfo { Format = bitmap.BitmapConfig.Format };
    }
}
