// Stand-in for the Android platform API (Mono.Android): Context and ContextWrapper (services, resources, broadcasts).
using System.Collections.Generic;
using Android.Content.Res;
using Android.OS;
using Android.Util;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string WindowService = "window";
        public const string InputMethodService = "input_method";
        public const string AudioService = "audio";
        public const string ActivityService = "activity";

        public abstract Resources Resources { get; }

        public abstract Context ApplicationContext { get; }

        public abstract Java.Lang.Object GetSystemService(string name);

        public abstract Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter);

        public abstract void UnregisterReceiver(BroadcastReceiver receiver);

        public abstract void SendBroadcast(Intent intent);

        public string GetString(int resId) => Resources.GetString(resId);

        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs) => new TypedArray(set, attrs);
    }

    public class ContextWrapper : Context
    {
        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();
        static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> receivers = new List<(BroadcastReceiver, IntentFilter, Context)>();
        static readonly Handler main = new Handler();

        public ContextWrapper()
        {
            if (GetType().Assembly != typeof(Context).Assembly) ResourceTable.Use(GetType().Assembly);
        }

        public override Resources Resources => Resources.Instance;

        public override Context ApplicationContext => App.Application.Current ?? new App.Application();

        public override Java.Lang.Object GetSystemService(string name)
        {
            lock (services)
            {
                if (!services.TryGetValue(name, out var service))
                {
                    service = name switch
                    {
                        "clipboard" => new ClipboardManager(),
                        "window" => Views.WindowManagerImpl.Instance,
                        "input_method" => new Views.InputMethods.InputMethodManager(),
                        "audio" => new Media.AudioManager(),
                        "activity" => new App.ActivityManager(),
                        _ => null,
                    };
                    if (service != null) services[name] = service;
                }
                return service;
            }
        }

        /// <summary>
        /// Always returns null here; Android returns the last matching sticky broadcast, if any.
        /// </summary>
        public override Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            receivers.Add((receiver, filter, this));
            return null;
        }

        /// <summary>
        /// A receiver that was never registered is ignored here; Android throws
        /// IllegalArgumentException.
        /// </summary>
        public override void UnregisterReceiver(BroadcastReceiver receiver) => receivers.RemoveAll(r => r.Receiver == receiver);

        // Each registered receiver whose filter takes the action gets the intent on the main looper.
        public override void SendBroadcast(Intent intent)
        {
            foreach (var r in receivers.ToArray())
                if (r.Filter.Matches(intent))
                    main.Post(() => r.Receiver.OnReceive(r.Context, intent));
        }
    }
}
