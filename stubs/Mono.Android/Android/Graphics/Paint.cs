// Stand-in for the Android platform API (Mono.Android): Android.Graphics.Paint, its styles and text measuring over SKPaint/SKFont.
using System;
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;

namespace Android.Graphics
{
    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
        Dither = 4,
        UnderlineText = 8,
        StrikeThruText = 16,
    }

    public class Paint : Java.Lang.Object
    {
        public sealed class Style : Java.Lang.Object
        {
            internal readonly SKPaintStyle SkStyle;

            Style(SKPaintStyle s) { SkStyle = s; }

            public static Style Fill { get; } = new Style(SKPaintStyle.Fill);
            public static Style Stroke { get; } = new Style(SKPaintStyle.Stroke);
        }

        public sealed class Cap : Java.Lang.Object
        {
            internal readonly SKStrokeCap SkCap;

            Cap(SKStrokeCap c) { SkCap = c; }

            internal static Cap Butt { get; } = new Cap(SKStrokeCap.Butt);
            public static Cap Round { get; } = new Cap(SKStrokeCap.Round);
        }

        public sealed class Join : Java.Lang.Object
        {
            internal readonly SKStrokeJoin SkJoin;

            Join(SKStrokeJoin j) { SkJoin = j; }

            internal static Join Miter { get; } = new Join(SKStrokeJoin.Miter);
            public static Join Round { get; } = new Join(SKStrokeJoin.Round);
        }

        public class FontMetrics : Java.Lang.Object
        {
            public float Ascent;
            public float Descent;
        }

        Style m_style;
        PathEffect m_pathEffect;
        Typeface m_typeface;

        public Paint() { Reset(); }

        public void Reset()
        {
            Flags = 0;
            Color = Color.Black;
            m_style = Style.Fill;
            StrokeWidth = 0;
            StrokeCap = Cap.Butt;
            StrokeJoin = Join.Miter;
            m_pathEffect = null;
            m_typeface = null;
            TextSize = 12;
        }

        public PaintFlags Flags { get; set; }

        public Color Color { get; set; }

        public float StrokeWidth { get; set; }

        public Cap StrokeCap { get; set; }

        public Join StrokeJoin { get; set; }

        public float TextSize { get; set; }

        public bool AntiAlias { get => Has(PaintFlags.AntiAlias); set => SetFlag(PaintFlags.AntiAlias, value); }

        public bool Dither { get => Has(PaintFlags.Dither); set => SetFlag(PaintFlags.Dither, value); }

        public bool UnderlineText { get => Has(PaintFlags.UnderlineText); set => SetFlag(PaintFlags.UnderlineText, value); }

        public bool StrikeThruText { get => Has(PaintFlags.StrikeThruText); set => SetFlag(PaintFlags.StrikeThruText, value); }

        public void SetStyle(Style style) => m_style = style;

        public void SetARGB(int a, int r, int g, int b) => Color = Color.Argb(a, r, g, b);

        public PathEffect SetPathEffect(PathEffect effect) => m_pathEffect = effect;

        public Typeface SetTypeface(Typeface typeface) => m_typeface = typeface;

        public float MeasureText(string text)
        {
            using (SKFont font = SkFont()) return font.MeasureText(text);
        }

        public FontMetrics GetFontMetrics()
        {
            using (SKFont font = SkFont())
            {
                SKFontMetrics m = font.Metrics;
                return new FontMetrics { Ascent = m.Ascent, Descent = m.Descent };
            }
        }

        bool Has(PaintFlags f) => (Flags & f) != 0;

        void SetFlag(PaintFlags f, bool on) => Flags = on ? Flags | f : Flags & ~f;

        internal SKFont SkFont() => new SKFont((m_typeface ?? Typeface.Default).SkTypeface, TextSize);

        internal SKPaint SkPaint() => new SKPaint
        {
            Color = Color.SkColor,
            Style = m_style.SkStyle,
            StrokeWidth = StrokeWidth,
            StrokeCap = StrokeCap.SkCap,
            StrokeJoin = StrokeJoin.SkJoin,
            IsAntialias = AntiAlias,
            IsDither = Dither,
            PathEffect = m_pathEffect?.SkPathEffect,
        };
    }

    public class PathEffect : Java.Lang.Object
    {
        internal SKPathEffect SkPathEffect;
    }

    public class DashPathEffect : PathEffect
    {
        public DashPathEffect(float[] intervals, float phase) { SkPathEffect = SKPathEffect.CreateDash(intervals, phase); }
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3,
    }

    public class Typeface : Java.Lang.Object
    {
        internal readonly SKTypeface SkTypeface;

        Typeface(SKTypeface t) { SkTypeface = t; }

        public static Typeface Create(string familyName, TypefaceStyle style)
        {
            var s = new SKFontStyle((style & TypefaceStyle.Bold) != 0 ? SKFontStyleWeight.Bold : SKFontStyleWeight.Normal,
                SKFontStyleWidth.Normal, (style & TypefaceStyle.Italic) != 0 ? SKFontStyleSlant.Italic : SKFontStyleSlant.Upright);
            string key = familyName + "/" + style;
            lock (s_cache)
            {
                if (!s_cache.TryGetValue(key, out Typeface t))
                    s_cache[key] = t = new Typeface(SKTypeface.FromFamilyName(Family(familyName), s) ?? SKTypeface.Default);
                return t;
            }
        }

        static readonly Dictionary<string, Typeface> s_cache = new Dictionary<string, Typeface>();
        static readonly string[] s_families = SKFontManager.Default.FontFamilies.ToArray();
        internal static readonly Typeface Default = Create(null, TypefaceStyle.Normal);

        // An installed family of that name, else the installed family for Android's generic names, sans-serif by default.
        static string Family(string name)
        {
            string found = s_families.FirstOrDefault(f => string.Equals(f, name, StringComparison.OrdinalIgnoreCase));
            if (found != null) return found;
            Func<string, bool> generic = name == "serif" ? f => f.Contains("Serif")
                : name == "monospace" ? f => f.Contains("Mono")
                : f => f.Contains("Sans") && !f.Contains("Mono");
            return s_families.FirstOrDefault(generic) ?? s_families.FirstOrDefault();
        }
    }
}
