// Stand-in for the Android platform API (Mono.Android): Java.Lang.Object, the root of all peer types.
using System;
using System.Threading;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject
    {
        static long s_nextHandle;

        public Object()
        {
            // The handle is only a counter here, not a JNI reference as on Android.
            Handle = new IntPtr(Interlocked.Increment(ref s_nextHandle));
        }

        public IntPtr Handle { get; private set; }

        public Class Class => Class.FromType(GetType());

        public void Dispose()
        {
            if (Handle == IntPtr.Zero) return;
            Dispose(true);
            Handle = IntPtr.Zero;
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) { }

        public static implicit operator Object(string value) => value == null ? null : new JavaString(value);

        public static implicit operator Object(int value) => new Integer(value);

        public static explicit operator string(Object value) => value?.ToString();
    }

    public sealed class JavaString : Object, ICharSequence
    {
        readonly string m_value;

        public JavaString(string value) { m_value = value; }

        public override string ToString() => m_value;
    }

    public sealed class Integer : Object
    {
        readonly int m_value;

        public Integer(int value) { m_value = value; }

        public static Integer ValueOf(string s)
        {
            if (!int.TryParse(s, System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture, out int v))
                throw new NumberFormatException("For input string: \"" + s + "\"");
            return new Integer(v);
        }

        public static explicit operator int(Integer value) => value.m_value;

        public override string ToString() => m_value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public sealed class Class : Object
    {
        internal readonly Type Type;

        Class(Type type) { Type = type; }

        public static Class FromType(Type type) => new Class(type);

        public override bool Equals(object obj) => obj is Class c && c.Type == Type;

        public override int GetHashCode() => Type.GetHashCode();
    }
}
