// Stand-in for the Android platform API (Mono.Android): the main thread's message queue and its handlers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.OS
{
    public static class Looper
    {
        sealed class Work
        {
            public long When, Seq;
            public Handler Target;
            public object Token;
            public Message Msg;
            public Action Run;
        }

        static readonly List<Work> queue = new List<Work>();
        static long seq;
        static Thread thread;

        // Milliseconds the looper has run; the clock stands still between runs.
        internal static long Now { get; private set; }

        // The part of duration that has passed since start, from 0 to 1.
        internal static float Progress(long start, long duration) => duration <= 0 ? 1 : Math.Min(1f, (Now - start) / (float)duration);

        internal static bool OnMainThread => thread == null || thread == Thread.CurrentThread;

        // The thread that starts activities and runs the looper is the main thread.
        internal static void Enter() => thread = Thread.CurrentThread;

        internal static bool Enqueue(Handler target, long delay, Action run, object token, Message msg)
        {
            lock (queue)
            {
                queue.Add(new Work { When = Now + Math.Max(0, delay), Seq = seq++, Target = target, Token = token, Msg = msg, Run = run });
                Monitor.PulseAll(queue);
            }
            return true;
        }

        // Runs the work on the main thread and waits for it there, for other threads that draw views.
        internal static void Invoke(Action run)
        {
            if (OnMainThread) { run(); return; }
            using var done = new ManualResetEventSlim();
            Enqueue(null, 0, () => { try { run(); } finally { done.Set(); } }, null, null);
            done.Wait();
        }

        // Main-thread work and input: what they throw reaches the app's unhandled-exception handlers, then ends the app.
        internal static T Deliver<T>(Func<T> run)
        {
            try { return run(); }
            catch (Exception e) { Android.Runtime.AndroidEnvironment.Raise(e); throw; }
        }

        internal static void Remove(Handler target, object token)
        {
            lock (queue)
                queue.RemoveAll(w => w.Target == target && w.Token != null && w.Token == token);
        }

        internal static bool Has(Handler target, int what)
        {
            lock (queue)
                return queue.Exists(w => w.Target == target && w.Msg != null && w.Msg.What == what);
        }

        // Runs the work that is due now, including work it posts for now.
        public static int RunPending() => RunFor(0);

        // Runs the looper for ms milliseconds: each piece of work runs in order when its time comes,
        // and work that other threads post meanwhile is taken as it arrives.
        public static int RunFor(long ms)
        {
            Enter();
            var clock = Stopwatch.StartNew();
            long start = Now, end = Now + ms;
            int n = 0;
            while (true)
            {
                Work next = null;
                lock (queue)
                {
                    Now = Math.Max(Now, Math.Min(end, start + clock.ElapsedMilliseconds));
                    long first = end;
                    foreach (var w in queue)
                    {
                        if (w.When <= Now && (next == null || w.When < next.When || w.When == next.When && w.Seq < next.Seq)) next = w;
                        first = Math.Min(first, w.When);
                    }
                    if (next == null)
                    {
                        if (Now >= end) break;
                        Monitor.Wait(queue, (int)Math.Max(1, first - Now));
                        continue;
                    }
                    queue.Remove(next);
                }
                Deliver(() => { next.Run(); return true; });
                n++;
            }
            return n;
        }
    }

    public class Handler : Java.Lang.Object
    {
        readonly Action<Message> callback;

        public Handler() { }

        public Handler(Action<Message> handler) { callback = handler; }

        public bool Post(Action action) => PostDelayed(action, 0);

        public bool PostDelayed(Action action, long delayMillis) => Looper.Enqueue(this, delayMillis, action, action, null);

        public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis) => Looper.Enqueue(this, delayMillis, r.Run, r, null);

        public void RemoveCallbacks(Java.Lang.IRunnable r) => Looper.Remove(this, r);

        public bool SendMessage(Message msg) => SendMessageDelayed(msg, 0);

        public bool SendMessageDelayed(Message msg, long delayMillis)
        {
            msg.Target = this;
            return Looper.Enqueue(this, delayMillis, () => callback?.Invoke(msg), null, msg);
        }

        public bool SendEmptyMessage(int what) => SendMessage(ObtainMessage(what));

        public bool HasMessages(int what) => Looper.Has(this, what);

        public Message ObtainMessage() => new Message { Target = this };

        public Message ObtainMessage(int what) => new Message { Target = this, What = what };

        public Message ObtainMessage(int what, Java.Lang.Object obj) => new Message { Target = this, What = what, Obj = obj };

        public Message ObtainMessage(int what, int arg1, int arg2, Java.Lang.Object obj) => new Message { Target = this, What = what, Arg1 = arg1, Arg2 = arg2, Obj = obj };
    }

    public sealed class Message : Java.Lang.Object
    {
        public int What;
        public int Arg1;
        public int Arg2;
        public Java.Lang.Object Obj;

        public Handler Target { get; set; }

        public void SendToTarget() => Target.SendMessage(this);
    }
}
