// Stand-in for the Android platform API (Mono.Android): Android.Graphics.BitmapFactory, decoding real image data with SkiaSharp.
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public class BitmapFactory : Java.Lang.Object
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds;
            public int InSampleSize;
            public Bitmap.Config InPreferredConfig;
            public bool InPurgeable;
            public bool InInputShareable;
            public int OutWidth;
            public int OutHeight;
        }

        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id) => (res.GetDrawable(id) as Drawables.BitmapDrawable)?.Bitmap;

        public static Bitmap DecodeFile(string pathName) => DecodeFile(pathName, null);

        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            byte[] data;
            try { data = System.IO.File.ReadAllBytes(pathName); }
            catch (Exception) { return null; }
            return Decode(data, opts);
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => DecodeByteArray(data, offset, length, null);

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts) => Decode(data.AsSpan(offset, length).ToArray(), opts);

        public static Bitmap DecodeStream(Stream @is) => DecodeStream(@is, null, null);

        public static Bitmap DecodeStream(Stream @is, Rect outPadding, Options opts)
        {
            var ms = new MemoryStream();
            @is.CopyTo(ms);
            return Decode(ms.ToArray(), opts);
        }

        static Bitmap Decode(byte[] data, Options opts)
        {
            if (opts != null) opts.OutWidth = opts.OutHeight = -1;
            using (SKData skData = SKData.CreateCopy(data))
            using (SKCodec codec = SKCodec.Create(skData))
            {
                if (codec == null) return null;
                int sample = 1;
                while (opts != null && sample * 2 <= opts.InSampleSize) sample *= 2;
                int w = Math.Max(1, codec.Info.Width / sample), h = Math.Max(1, codec.Info.Height / sample);
                if (opts != null)
                {
                    opts.OutWidth = w;
                    opts.OutHeight = h;
                    if (opts.InJustDecodeBounds) return null;
                }
                // The bitmap always uses the platform colour type and reports Argb8888, ignoring
                // InPreferredConfig, which Android honours where it can.
                SKBitmap full = SKBitmap.Decode(codec, new SKImageInfo(codec.Info.Width, codec.Info.Height, SKImageInfo.PlatformColorType, SKAlphaType.Premul));
                if (full == null) return null;
                if (sample > 1)
                {
                    SKBitmap scaled = full.Resize(new SKImageInfo(w, h, SKImageInfo.PlatformColorType, SKAlphaType.Premul), new SKSamplingOptions(SKFilterMode.Linear));
                    full.Dispose();
                    full = scaled;
                }
                return new Bitmap(full, Bitmap.Config.Argb8888);
            }
        }
    }
}
