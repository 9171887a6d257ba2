// Stand-in for the Android platform API (Mono.Android): Intent and IntentFilter.
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.Content
{
    public class Intent : Java.Lang.Object
    {
        Bundle extras;

        public Intent() { }

        public Intent(string action) { Action = action; }

        public Intent(Context packageContext, Type type) { Component = type; }

        public Intent(Context packageContext, Java.Lang.Class cls) : this(packageContext, cls.Type) { }

        // The activity class an explicit intent starts.
        internal Type Component { get; private set; }

        public virtual string Action { get; set; }

        public virtual Bundle Extras => extras == null ? null : new Bundle(extras);

        public virtual Intent SetClass(Context packageContext, Java.Lang.Class cls)
        {
            Component = cls.Type;
            return this;
        }

        Intent Put(string name, object value)
        {
            (extras ??= new Bundle()).Map[name] = value;
            return this;
        }

        public virtual Intent PutExtra(string name, string value) => Put(name, value);

        public virtual Intent PutExtra(string name, string[] value) => Put(name, value);

        public virtual Intent PutExtra(string name, int value) => Put(name, value);

        public virtual Intent PutExtra(string name, long value) => Put(name, value);

        public virtual Intent PutExtra(string name, bool value) => Put(name, value);

        public virtual Intent PutExtras(Bundle extras)
        {
            foreach (var e in extras.Map) Put(e.Key, e.Value);
            return this;
        }

        public virtual Intent PutExtras(Intent src) => src.extras == null ? this : PutExtras(src.extras);

        public virtual string GetStringExtra(string name) => extras?.GetString(name);

        public virtual int GetIntExtra(string name, int defaultValue) => extras == null ? defaultValue : extras.GetInt(name, defaultValue);

        public virtual long GetLongExtra(string name, long defaultValue) => extras == null ? defaultValue : extras.Get(name, defaultValue);

        /// <summary>
        /// Shows only the extras here; Android's text also names the action and component.
        /// </summary>
        public override string ToString() => extras == null ? "{}" : extras.ToString();
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> actions = new List<string>();

        public IntentFilter(string action) { actions.Add(action); }

        public void AddAction(string action) => actions.Add(action);

        /// <summary>
        /// Only the action is matched here; Android also checks categories and data.
        /// </summary>
        internal bool Matches(Intent intent) => intent.Action != null && actions.Contains(intent.Action);
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute { }
}
