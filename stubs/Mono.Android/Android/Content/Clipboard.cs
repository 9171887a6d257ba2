// Stand-in for the Android platform API (Mono.Android): the clipboard service and its clips.
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
    public class ClipboardManager : Java.Lang.Object
    {
        readonly List<IOnPrimaryClipChangedListener> listeners = new List<IOnPrimaryClipChangedListener>();
        readonly Handler main = new Handler();
        ClipData clip;

        internal ClipboardManager() { }

        public interface IOnPrimaryClipChangedListener : IJavaObject
        {
            void OnPrimaryClipChanged();
        }

        public virtual bool HasPrimaryClip => clip != null;

        // Each listener hears of a new clip on the main looper, as from the system service.
        public virtual ClipData PrimaryClip
        {
            get => clip;
            // Setting null clears the clip here, where Android rejects a null clip.
            set
            {
                clip = value;
                var item = value?.GetItemAt(0);
                Console.WriteLine("Clipboard: " + value?.Description.Label + " = " + (item?.Text ?? item?.Intent?.ToString()));
                lock (listeners)
                    foreach (var l in listeners) main.Post(l.OnPrimaryClipChanged);
            }
        }

        public virtual void AddPrimaryClipChangedListener(IOnPrimaryClipChangedListener what)
        {
            lock (listeners) listeners.Add(what);
        }
    }

    public class ClipData : Java.Lang.Object
    {
        readonly List<Item> items = new List<Item>();

        internal ClipData(string label, Item item)
        {
            Description = new ClipDescription(label);
            items.Add(item);
        }

        public ClipDescription Description { get; }

        public static ClipData NewPlainText(string label, string text) => new ClipData(label, new Item(text));

        public static ClipData NewIntent(string label, Intent intent) => new ClipData(label, new Item(intent));

        public Item GetItemAt(int index) => items[index];

        public class Item : Java.Lang.Object
        {
            public Item(string text) { Text = text; }

            public Item(Intent intent) { Intent = intent; }

            public string Text { get; }

            public Intent Intent { get; }
        }
    }

    public class ClipDescription : Java.Lang.Object
    {
        public ClipDescription(string label) { Label = label; }

        public string Label { get; }
    }
}
