// Stand-in for the Android platform API (Mono.Android): Activity, with the small activity manager that starts, stacks and finishes them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    public class Activity : ContextThemeWrapper, View.IOnCreateContextMenuListener
    {
        static readonly List<Activity> running = new List<Activity>();
        static readonly Handler main = new Handler();

        Activity caller;
        int requestCode = -1;
        Window window;
        bool started, resumed, shown, backTracking;

        // The activities alive, the last one on top.
        public static IReadOnlyList<Activity> Running => running;

        public static Activity Top => running.Count == 0 ? null : running[running.Count - 1];

        public virtual Intent Intent { get; set; }

        public bool IsFinishing { get; private set; }

        // What SetResult gave; the caller gets it when the activity finishes.
        public Result ResultCode { get; private set; } = Result.Canceled;

        public Intent ResultData { get; private set; }

        public Application Application => (Application)ApplicationContext;

        public virtual Window Window => window ??= new Window(this);

        public virtual IWindowManager WindowManager => (IWindowManager)GetSystemService(WindowService);

        // Starts the activity the intent names as the host does: created, started and resumed before it returns.
        public static Activity Start(Intent intent)
        {
            Looper.Enter();
            return Launch(intent, null, -1);
        }

        static Activity Launch(Intent intent, Activity caller, int requestCode)
        {
            var previous = Top;
            previous?.PerformPause();
            var a = (Activity)Activator.CreateInstance(intent.Component);
            a.Intent = intent;
            a.caller = caller;
            a.requestCode = requestCode;
            running.Add(a);
            Console.WriteLine("Activity started: " + intent.Component.FullName);
            a.OnCreate(null);
            if (a.IsFinishing) return a;
            a.started = true;
            a.OnStart();
            if (a.IsFinishing) return a;
            a.PerformResume();
            // A dialog-themed activity leaves the one below it visible, so that one is only paused.
            if (previous != null && !previous.IsFinishing && !(intent.Component.GetCustomAttribute<ActivityAttribute>()?.Theme ?? "").Contains("Dialog"))
                previous.PerformStop();
            return a;
        }

        void PerformResume()
        {
            if (!started)
            {
                started = true;
                OnRestart();
                OnStart();
            }
            resumed = true;
            OnResume();
            if (!shown)
            {
                shown = true;
                WindowManager.AddView(Window.DecorView, Window.Attributes);
            }
            Window.DecorView.Visibility = ViewStates.Visible;
        }

        void PerformPause()
        {
            if (!resumed) return;
            resumed = false;
            OnPause();
        }

        void PerformStop()
        {
            if (!started) return;
            started = false;
            if (shown) Window.DecorView.Visibility = ViewStates.Gone;
            OnStop();
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        protected virtual void OnRestart() { }

        protected virtual void OnStart() { }

        protected virtual void OnResume() { }

        protected virtual void OnPause() { }

        protected virtual void OnStop() { }

        protected virtual void OnDestroy() { }

        protected virtual void OnNewIntent(Intent intent) { }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        public virtual void SetContentView(int layoutResID) => Window.SetContentView(layoutResID);

        public virtual View FindViewById(int id) => Window.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public bool RequestWindowFeature(WindowFeatures featureId) => true;

        public void SetResult(Result resultCode) => SetResult(resultCode, null);

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        // The new activity comes up on the main looper once the current work is done.
        public virtual void StartActivityForResult(Intent intent, int requestCode) => main.Post(() => Launch(intent, this, requestCode));

        // Finishes the activities this one started with that request code.
        public virtual void FinishActivity(int requestCode)
        {
            foreach (var a in running.ToArray())
                if (a.caller == this && a.requestCode == requestCode) a.Finish();
        }

        // Pauses the activity, hands its result to the caller, brings back the one below and destroys this one.
        public virtual void Finish()
        {
            if (!Looper.OnMainThread) { main.Post(Finish); return; }
            if (IsFinishing) return;
            IsFinishing = true;
            bool top = Top == this;
            PerformPause();
            running.Remove(this);
            Console.WriteLine("Result: " + ResultCode + " " + (ResultData?.ToString() ?? "{}"));
            if (caller != null && requestCode >= 0 && running.Contains(caller))
                caller.OnActivityResult(requestCode, ResultCode, ResultData);
            if (top && Top != null && !Top.IsFinishing) Top.PerformResume();
            PerformStop();
            OnDestroy();
            if (shown) WindowManager.RemoveView(Window.DecorView);
        }

        public void RunOnUiThread(Action action)
        {
            if (Looper.OnMainThread) action();
            else main.Post(action);
        }

        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode != Keycode.Back) return false;
            backTracking = true;
            return true;
        }

        // Back acts when the key comes up after the base OnKeyDown saw it go down.
        public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            if (keyCode != Keycode.Back || !backTracking) return false;
            backTracking = false;
            OnBackPressed();
            return true;
        }

        public virtual void OnBackPressed() => Finish();

        public virtual bool DispatchKeyEvent(KeyEvent e) => e.Action == KeyEventActions.Down ? OnKeyDown(e.KeyCode, e) : OnKeyUp(e.KeyCode, e);

        public virtual bool OnTouchEvent(MotionEvent e) => false;

        public virtual void RegisterForContextMenu(View view) => view.SetOnCreateContextMenuListener(this);

        public virtual void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo) { }

        public virtual bool OnContextItemSelected(IMenuItem item) => false;
    }

    public class ListActivity : Activity
    {
        IListAdapter adapter;

        // The adapter goes to the first ListView of the content, whose item clicks come to OnListItemClick.
        public virtual IListAdapter ListAdapter
        {
            get => adapter;
            set
            {
                adapter = value;
                var list = Window.DecorView.Tree().OfType<ListView>().FirstOrDefault();
                list.Adapter = value;
                list.ItemClick += (s, e) => OnListItemClick(list, e.View, e.Position, e.Id);
            }
        }

        protected virtual void OnListItemClick(ListView l, View v, int position, long id) { }
    }
}
