// Stand-in for the Android platform API (Mono.Android): Java.Lang runnables, threads, boxes and small helpers.
using System;
using System.Text;
using Android.Runtime;

namespace Java.Lang
{
    public interface IRunnable : IJavaObject
    {
        void Run();
    }

    public interface ICharSequence : IJavaObject { }

    public class Runnable : Object, IRunnable
    {
        readonly Action m_handler;

        public Runnable(Action handler) { m_handler = handler; }

        public void Run() => m_handler();
    }

    public class Thread : Object
    {
        public interface IUncaughtExceptionHandler : IJavaObject
        {
            void UncaughtException(Thread t, Throwable e);
        }

        readonly IRunnable m_runnable;

        public Thread(IRunnable runnable) { m_runnable = runnable; }

        /// <summary>
        /// Background, so it never keeps the process alive, unlike a non-daemon Java thread.
        /// </summary>
        public virtual void Start() => new System.Threading.Thread(m_runnable.Run) { IsBackground = true }.Start();
    }

    public sealed class Math : Object
    {
        public static float Abs(float a) => System.Math.Abs(a);

        public static double ToDegrees(double angrad) => angrad * 180.0 / System.Math.PI;
    }

    public sealed class StringBuffer : Object
    {
        readonly StringBuilder m_text = new StringBuilder();

        public StringBuffer Append(string str)
        {
            lock (m_text) m_text.Append(str);
            return this;
        }

        public override string ToString()
        {
            lock (m_text) return m_text.ToString();
        }
    }
}
