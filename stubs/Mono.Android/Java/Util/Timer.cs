// Stand-in for the Android platform API (Mono.Android): Java.Util Timer and TimerTask; the timer runs its tasks on its own background thread.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Java.Util
{
    public abstract class TimerTask : Java.Lang.Object, Java.Lang.IRunnable
    {
        internal long NextRun;
        internal long Period;
        internal volatile bool Cancelled;

        public abstract void Run();

        public virtual bool Cancel()
        {
            bool was = !Cancelled;
            Cancelled = true;
            return was;
        }
    }

    public class Timer : Java.Lang.Object
    {
        readonly List<TimerTask> m_tasks = new List<TimerTask>();
        Thread m_thread;
        bool m_cancelled;

        static long Now => Environment.TickCount64;

        public virtual void Schedule(TimerTask task, long delay, long period)
        {
            lock (m_tasks)
            {
                if (m_cancelled) throw new InvalidOperationException("Timer already cancelled.");
                task.NextRun = Now + delay;
                task.Period = period;
                m_tasks.Add(task);
                if (m_thread == null)
                {
                    // Background, so it never keeps the process alive, unlike Java's non-daemon
                    // timer thread.
                    m_thread = new Thread(Loop) { IsBackground = true, Name = "Timer" };
                    m_thread.Start();
                }
                Monitor.PulseAll(m_tasks);
            }
        }

        public virtual void Cancel()
        {
            lock (m_tasks)
            {
                m_cancelled = true;
                m_tasks.Clear();
                Monitor.PulseAll(m_tasks);
            }
        }

        void Loop()
        {
            while (true)
            {
                TimerTask due;
                lock (m_tasks)
                {
                    m_tasks.RemoveAll(t => t.Cancelled);
                    if (m_cancelled) return;
                    if (m_tasks.Count == 0) { Monitor.Wait(m_tasks); continue; }
                    due = m_tasks[0];
                    foreach (TimerTask t in m_tasks) if (t.NextRun < due.NextRun) due = t;
                    long wait = due.NextRun - Now;
                    if (wait > 0) { Monitor.Wait(m_tasks, TimeSpan.FromMilliseconds(wait)); continue; }
                    // A zero period runs once; Java rejects non-positive periods.
                    if (due.Period > 0) due.NextRun = Now + due.Period;
                    else m_tasks.Remove(due);
                }
                due.Run();
            }
        }
    }
}
