// Stand-in for the Android platform API (Mono.Android): Android.Text text watchers, editable text and the text paint.
namespace Android.Text
{
    public interface INoCopySpan : Runtime.IJavaObject { }

    public interface IEditable : Java.Lang.ICharSequence { }

    public interface ITextWatcher : INoCopySpan
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after);
        void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count);
    }

    public class SpannableStringBuilder : Java.Lang.Object, IEditable
    {
        readonly string mText;

        public SpannableStringBuilder(string text) { mText = text; }

        public override string ToString() => mText;
    }

    public class TextPaint : Graphics.Paint
    {
        public TextPaint() { AntiAlias = true; }
    }
}
