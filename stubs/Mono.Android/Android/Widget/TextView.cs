// Stand-in for the Android platform API (Mono.Android): TextView, EditText and Button (text held, measured and drawn; watchers told of each change).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public class TextView : View
    {
        public enum BufferType { Normal = 0 }

        public interface IOnEditorActionListener : Runtime.IJavaObject
        {
            bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e);
        }

        readonly TextPaint mPaint = new TextPaint { TextSize = 14, Color = Color.Black };
        readonly List<ITextWatcher> mWatchers = new List<ITextWatcher>();
        IOnEditorActionListener mEditorAction;
        Typeface mTypeface;
        Drawable mRight;
        string mText = "";
        internal GravityFlags mGravity = GravityFlags.Top | GravityFlags.Left;

        public TextView(Context context) : base(context) { }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (!(attrs is XmlAttributes a)) return;
            mText = a.GetText("text") ?? "";
            mPaint.TextSize = a.GetDimension("textSize", 14);
            var color = XmlAttributes.ParseColor(a.Get("textColor"));
            if (color != null) mPaint.Color = color.Value;
            var g = a.Get("gravity");
            if (g != null) mGravity = (g.Contains("center_vertical") || g == "center" ? GravityFlags.CenterVertical : GravityFlags.Top) | (g.Contains("center_horizontal") || g == "center" ? GravityFlags.CenterHorizontal : GravityFlags.Left);
        }

        public string Text
        {
            get => mText;
            set => SetText(value, BufferType.Normal);
        }

        public void SetText(string text, BufferType type) => Replace(0, mText.Length, text ?? "");

        public void Append(string text) => Replace(mText.Length, 0, text ?? "");

        void Replace(int start, int before, string insert)
        {
            var old = mText;
            foreach (var w in mWatchers.ToArray()) w.BeforeTextChanged(new Java.Lang.JavaString(old), start, before, insert.Length);
            mText = old.Substring(0, start) + insert + old.Substring(start + before);
            foreach (var w in mWatchers.ToArray()) w.OnTextChanged(new Java.Lang.JavaString(mText), start, before, insert.Length);
            foreach (var w in mWatchers.ToArray()) w.AfterTextChanged(new SpannableStringBuilder(mText));
            RequestLayout();
        }

        public virtual void AddTextChangedListener(ITextWatcher watcher) => mWatchers.Add(watcher);

        public virtual void SetOnEditorActionListener(IOnEditorActionListener l) => mEditorAction = l;

        public virtual void OnEditorAction(ImeAction actionCode) => mEditorAction?.OnEditorAction(this, actionCode, null);

        public virtual TextPaint Paint => mPaint;

        public virtual float TextSize
        {
            get => mPaint.TextSize;
            set { mPaint.TextSize = value; RequestLayout(); }
        }

        // A point is 1/72 inch; the screen has 160 pixels an inch (density 1).
        public virtual void SetTextSize(ComplexUnitType unit, float size) => TextSize = unit == ComplexUnitType.Pt ? size * 160 / 72 : size;

        public virtual void SetTextColor(Color color)
        {
            mPaint.Color = color;
            Invalidate();
        }

        public virtual Typeface Typeface
        {
            get => mTypeface;
            set { mTypeface = value; mPaint.SetTypeface(value); RequestLayout(); }
        }

        /// <summary>
        /// The style counts here only when tf is null; Android applies it to a given typeface too.
        /// </summary>
        public virtual void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = tf ?? Typeface.Create(null, style);

        public virtual int LineHeight
        {
            get
            {
                var m = mPaint.GetFontMetrics();
                return (int)Math.Round(m.Descent - m.Ascent);
            }
        }

        /// <summary>
        /// Only the right drawable is kept and drawn here; Android draws all four.
        /// </summary>
        public virtual void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom)
        {
            mRight = right;
            RequestLayout();
        }

        /// <summary>
        /// Lines break only at '\n' here; Android also wraps text at the view's width.
        /// </summary>
        string[] Lines => mText.Split('\n');

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int w = (int)Math.Ceiling(Lines.Max(l => mPaint.MeasureText(l))) + Math.Max(0, mRight?.IntrinsicWidth ?? 0);
            int h = Math.Max(Lines.Length * LineHeight, mRight?.IntrinsicHeight ?? 0);
            SetMeasuredDimension(ResolveSize(MinWidth(w), widthMeasureSpec), ResolveSize(MinHeight(h), heightMeasureSpec));
        }

        // The lines stand at the top left, or centred as the gravity says.
        protected override void OnDraw(Canvas canvas)
        {
            var lines = Lines;
            int w = Width - mPadL - mPadR - Math.Max(0, mRight?.IntrinsicWidth ?? 0), h = Height - mPadT - mPadB;
            float y = mPadT - mPaint.GetFontMetrics().Ascent + (((int)mGravity & 0x70) == 0x10 ? (h - lines.Length * LineHeight) / 2 : 0);
            foreach (var line in lines)
            {
                float x = mPadL + (((int)mGravity & 7) == 1 ? (w - mPaint.MeasureText(line)) / 2 : 0);
                canvas.DrawText(line, x, y, mPaint);
                y += LineHeight;
            }
            if (mRight == null) return;
            int dw = Math.Max(0, mRight.IntrinsicWidth), dh = Math.Max(0, mRight.IntrinsicHeight), top = (Height - dh) / 2;
            mRight.SetBounds(Width - mPadR - dw, top, Width - mPadR, top + dh);
            mRight.Draw(canvas);
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { Init(); }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { Init(); }

        void Init()
        {
            mClickable = true;
            Focusable = FocusableInTouchMode = true;
        }

        /// <summary>
        /// Does nothing here; Android moves the cursor and throws for an index outside the text.
        /// </summary>
        public void SetSelection(int index) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : this(context, null) { }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            mClickable = true;
            var a = attrs as XmlAttributes;
            if (a?.Get("gravity") == null) mGravity = GravityFlags.Center;
            if (a?.Get("background") == null) SetBackgroundDrawable(DefaultBackground);
            if (a?.Get("padding") == null) SetPadding(12, 8, 12, 8);
        }

        // The theme's plain button face.
        internal static ColorDrawable DefaultBackground => new ColorDrawable(new Color(unchecked((int)0xFFD6D7D7)));
    }
}
