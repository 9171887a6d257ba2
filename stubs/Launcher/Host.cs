// Stand-in for the Android launcher and the touch screen: starts the app's main activity, or the one named, with Intent extras and does what Android would do for each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Launcher
{
    public class Host
    {
        sealed class Usage : Exception { }

        static readonly Dictionary<int, string> idNames = typeof(TelmeNix.Resource.Id).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(f => f.FieldType == typeof(int)).GroupBy(f => (int)f.GetValue(null)).ToDictionary(g => g.Key, g => g.First().Name);

        readonly Dictionary<View, string> popups = new Dictionary<View, string>();
        View touchView;
        float[] finger1, finger2;
        long downTime;
        bool quit;

        public Application App { get; private set; }

        // The activity the launcher started.
        public Activity Main { get; private set; }

        // The status the app gave to JavaSystem.Exit.
        public int? ExitCode { get; private set; }

        // Until quit, the app's exit, or its last activity finishing.
        public bool Running => !quit && ExitCode == null && Activity.Running.Count > 0;

        public Activity Start(string[] args)
        {
            Java.Lang.JavaSystem.ExitHandler = code => ExitCode = code;
            App = new TelmeNix.MyApp(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            App.OnCreate();
            var types = App.GetType().Assembly.GetTypes();
            var type = types.First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var intent = new Intent();
            for (int i = 0; i < args.Length; i++)
                if (args[i] == "--extra" && i + 1 < args.Length && args[i + 1].Contains('=')) Extra(intent, args[++i]);
                else if (args[i] == "--activity" && i + 1 < args.Length)
                {
                    string name = args[++i];
                    type = types.FirstOrDefault(t => t.FullName == name && t.IsSubclassOf(typeof(Activity)));
                    if (type == null) { Console.WriteLine("No activity in the app: " + name); return null; }
                }
                else Console.WriteLine("Unknown argument: " + args[i]);
            Main = Activity.Start(new Intent(App, type).PutExtras(intent));
            Settle();
            return Main;
        }

        // Typed as the app reads each key: string[] for lists, int, bool, else string.
        static void Extra(Intent intent, string arg)
        {
            string key = arg.Substring(0, arg.IndexOf('=')), value = arg.Substring(key.Length + 1);
            if (new[] { "_Files", "_Icons", "_Names", "_IDs" }.Any(key.EndsWith)) intent.PutExtra(key, value.Split(','));
            else if (int.TryParse(value, out int n)) intent.PutExtra(key, n);
            else if (bool.TryParse(value, out bool b)) intent.PutExtra(key, b);
            else intent.PutExtra(key, value);
        }

        public void Execute(string line)
        {
            line = line.Trim();
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return;
            try
            {
                Run(w, line);
            }
            catch (Usage)
            {
                Console.WriteLine("Unknown command: " + line);
            }
            Settle();
        }

        void Run(string[] w, string line)
        {
            switch (w[0])
            {
                case "tap": Tap(Arg(w, 1), 0); break;
                case "longpress": Tap(Arg(w, 1), ViewConfiguration.LongPressTimeout + 100); break;
                case "down": Touch(0, MotionEventActions.Down, w); break;
                case "move": Touch(0, MotionEventActions.Move, w); break;
                case "up": Touch(0, MotionEventActions.Up, w); break;
                case "down2": Touch(1, MotionEventActions.Down, w); break;
                case "move2": Touch(1, MotionEventActions.Move, w); break;
                case "up2": Touch(1, MotionEventActions.Up, w); break;
                case "type":
                case "clear":
                    if (w[0] == "type") Arg(w, 1);
                    if (WindowManagerImpl.FocusedView is not EditText edit) Console.WriteLine("No edit box has the focus");
                    else if (w[0] == "clear") edit.Text = "";
                    else edit.Append(Rest(line, 1).Replace("\\n", "\n"));
                    break;
                case "back": Back(); break;
                case "dialog":
                    int which = Array.IndexOf(new[] { "", "positive", "negative", "neutral" }, Arg(w, 1));
                    if (which < 1) throw new Usage();
                    var button = (Dialog.Current as AlertDialog)?.GetButton(-which);
                    if (button == null) Console.WriteLine("No " + w[1] + " button on screen");
                    else button.PerformClick();
                    break;
                case "clip":
                    Arg(w, 2);
                    ((ClipboardManager)App.GetSystemService("clipboard")).PrimaryClip = ClipData.NewPlainText(w[1], Rest(line, 2));
                    break;
                case "broadcast": App.SendBroadcast(new Intent(Arg(w, 1))); break;
                case "drop": Drop(w); break;
                case "wait": Looper.RunFor((long)Num(w, 1)); break;
                case "screenshot": Screenshot(Arg(w, 1)); break;
                case "tree":
                    foreach (var v in WindowManagerImpl.Windows) Walk(v, 0, true, (x, depth, shown) => Console.WriteLine(new string(' ', 2 * depth) + Describe(x)));
                    break;
                case "quit": quit = true; break;
                default: throw new Usage();
            }
        }

        static string Arg(string[] w, int i) => i < w.Length ? w[i] : throw new Usage();

        static float Num(string[] w, int i) => float.TryParse(Arg(w, i), NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : throw new Usage();

        // The line after its first n words.
        static string Rest(string line, int n)
        {
            for (int i = 0; i < n; i++) line = line.Substring(line.IndexOf(' ') + 1).TrimStart();
            return line;
        }

        // A finger on the view's middle, lifted after hold ms.
        void Tap(string id, int hold)
        {
            var v = Find(id);
            if (v == null) return;
            Touch(0, MotionEventActions.Down, new[] { "", (v.Width / 2).ToString(), (v.Height / 2).ToString(), id });
            Looper.RunFor(hold);
            Touch(0, MotionEventActions.Up, new[] { "", (v.Width / 2).ToString(), (v.Height / 2).ToString(), id });
        }

        // w: command x y [id]; x, y are on the view (the drawing surface when none is named, or the one the first finger went down on).
        void Touch(int finger, MotionEventActions action, string[] w)
        {
            float x = Num(w, 1), y = Num(w, 2);
            var view = w.Length > 3 ? Find(w[3]) : action == MotionEventActions.Down && finger == 0 ? Find("content") : touchView;
            if (view == null) return;
            var point = OnScreen(view, x, y);
            long now = SystemClock.UptimeMillis();
            if (finger == 0)
            {
                if (action == MotionEventActions.Down) { downTime = now; touchView = view; finger2 = null; }
                finger1 = point;
            }
            else if (finger1 == null) { Console.WriteLine("No first finger down"); return; }
            else finger2 = point;
            MotionEvent e;
            if (finger2 == null) e = MotionEvent.Obtain(downTime, now, action, point[0], point[1], 0);
            else e = MotionEvent.Obtain(downTime, now, finger == 1 && action == MotionEventActions.Down ? MotionEventActions.PointerDown : finger == 1 && action == MotionEventActions.Up ? MotionEventActions.PointerUp : action, finger, finger1.Concat(finger2).ToArray());
            if (finger == 1 && action == MotionEventActions.Up) finger2 = null;
            if (finger == 0 && action == MotionEventActions.Up) finger1 = null;
            WindowManagerImpl.DispatchTouchEvent(e);
        }

        // Back goes to the top window that takes keys: a popup, a dialog or the activity.
        static void Back()
        {
            WindowManagerImpl.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, Keycode.Back));
            WindowManagerImpl.DispatchKeyEvent(new KeyEvent(KeyEventActions.Up, Keycode.Back));
        }

        // drop <label> <text> <x> <y> [<id>]: the text may hold spaces, so the place is read from the end.
        void Drop(string[] w)
        {
            int n = float.TryParse(w[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? w.Length : w.Length - 1;
            if (n < 5) throw new Usage();
            var view = Find(n < w.Length ? w[^1] : "content");
            if (view == null) return;
            var at = OnScreen(view, Num(w, n - 2), Num(w, n - 1));
            WindowManagerImpl.DropClip(ClipData.NewPlainText(w[1], string.Join(" ", w, 2, n - 4)), at[0], at[1]);
        }

        // The point x y of the view, on the screen.
        static float[] OnScreen(View view, float x, float y)
        {
            var at = new int[2];
            view.GetLocationOnScreen(at);
            return new[] { at[0] + x, at[1] + y };
        }

        static void Screenshot(string file)
        {
            using var stream = File.Create(file);
            WindowManagerImpl.DrawScreen().Compress(Bitmap.CompressFormat.Png, 100, stream);
        }

        // The shown view with that id name, looked for from the top window down.
        static View Find(string name)
        {
            View found = null;
            bool visible = false;
            int id = idNames.FirstOrDefault(e => e.Value == name).Key;
            foreach (var root in WindowManagerImpl.Windows.Reverse())
                Walk(root, 0, true, (v, depth, shown) =>
                {
                    if (id != 0 && v.Id == id && (found == null || shown && !visible)) { found = v; visible = shown; }
                });
            if (found == null) Console.WriteLine("No view: " + name);
            else if (!visible) Console.WriteLine("Not shown: " + name);
            return visible ? found : null;
        }

        static void Walk(View v, int depth, bool shown, Action<View, int, bool> visit)
        {
            shown &= v.Visibility == ViewStates.Visible && v.Width > 0 && v.Height > 0;
            visit(v, depth, shown);
            if (v is ViewGroup g)
                for (int i = 0; i < g.ChildCount; i++) Walk(g.GetChildAt(i), depth + 1, shown, visit);
        }

        static string Describe(View v) => v.GetType().Name + (idNames.TryGetValue(v.Id, out var id) ? " #" + id : "")
            + (v.Visibility != ViewStates.Visible ? " " + v.Visibility.ToString().ToLowerInvariant() : "")
            + (v is TextView t && !string.IsNullOrEmpty(t.Text) ? " \"" + t.Text.Replace("\n", "\\n") + "\"" : "");

        // Runs what is due, then tells of the windows opened (popups tell of themselves) or closed, other than activities' and dialogs'.
        void Settle()
        {
            Looper.RunPending();
            var now = WindowManagerImpl.Windows;
            foreach (var v in now.Where(v => !popups.ContainsKey(v) && !Activity.Running.Any(a => a.Window.DecorView == v) && Dialog.Current?.Window.DecorView != v))
            {
                popups[v] = Describe(Content(v));
                if (v.GetType().DeclaringType != typeof(PopupWindow)) Console.WriteLine("Window: " + popups[v]);
            }
            foreach (var v in popups.Keys.Except(now).ToList())
            {
                Console.WriteLine("Window closed: " + popups[v]);
                popups.Remove(v);
            }
        }

        // The view a window was made for, inside the platform's frames wrapped around it.
        static View Content(View v)
        {
            while (v.GetType().Assembly == typeof(View).Assembly && v.Id == -1 && v is ViewGroup g && g.ChildCount == 1) v = g.GetChildAt(0);
            return v;
        }
    }
}
