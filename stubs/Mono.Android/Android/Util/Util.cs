// Stand-in for the Android platform API (Mono.Android): Android.Util DisplayMetrics, IAttributeSet, ComplexUnitType and FloatMath.
namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels;
        public int HeightPixels;
    }

    public interface IAttributeSet : Android.Runtime.IJavaObject
    {
        int AttributeCount { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);
    }

    public enum ComplexUnitType
    {
        Pt = 3,
    }

    public class FloatMath : Java.Lang.Object
    {
        public static float Sqrt(float value) => (float)System.Math.Sqrt(value);
    }
}
