// Stand-in for the Android platform API (Mono.Android): Dialog, AlertDialog (+Builder) and ProgressDialog, shown as windows.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        static readonly List<Dialog> showing = new List<Dialog>();
        static readonly Handler main = new Handler();

        readonly Context context;
        Window window;
        internal string title, message;
        internal bool cancelable = true;
        bool backDown;

        public Dialog(Context context) { this.context = context; }

        /// <summary>
        /// The theme is ignored here, while Android applies it to the dialog.
        /// </summary>
        public Dialog(Context context, int themeResId) : this(context) { }

        // The dialog on top of those on screen.
        public static Dialog Current => showing.Count == 0 ? null : showing[showing.Count - 1];

        public Context Context => context;

        public bool IsShowing => showing.Contains(this);

        public virtual Window Window
        {
            get
            {
                if (window == null)
                {
                    window = new Window(context);
                    window.Attributes.Width = window.Attributes.Height = ViewGroup.LayoutParams.WrapContent;
                    window.Attributes.Gravity = GravityFlags.Center;
                }
                return window;
            }
        }

        public virtual void SetContentView(View view) => Window.SetContentView(view);

        public virtual void SetTitle(int titleId) => SetTitle(context.GetString(titleId));

        public void SetTitle(string title) => this.title = title;

        /// <summary>
        /// Ignored in this stub; on Android it decides whether a touch outside the window cancels
        /// the dialog.
        /// </summary>
        public virtual void SetCanceledOnTouchOutside(bool cancel) { }

        internal virtual void OnCreate() { }

        public virtual void Show()
        {
            if (!Looper.OnMainThread) { main.Post(Show); return; }
            if (IsShowing) return;
            OnCreate();
            Console.WriteLine("Dialog: " + title + " — " + message);
            showing.Add(this);
            ((IWindowManager)context.GetSystemService(Context.WindowService)).AddView(Window.DecorView, Window.Attributes);
        }

        public virtual void Dismiss()
        {
            if (!Looper.OnMainThread) { main.Post(Dismiss); return; }
            if (!showing.Remove(this)) return;
            ((IWindowManager)context.GetSystemService(Context.WindowService)).RemoveView(Window.DecorView);
        }

        public virtual void Cancel() => Dismiss();

        // Back cancels the dialog on top when the key comes up after it went down here, unless it was made not cancelable.
        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            if (e.KeyCode == Keycode.Back && e.Action == KeyEventActions.Up && backDown && cancelable) Cancel();
            if (e.KeyCode == Keycode.Back) backDown = e.Action == KeyEventActions.Down;
            return e.KeyCode == Keycode.Back;
        }
    }

    public class AlertDialog : Dialog
    {
        readonly Dictionary<int, (string Text, Action<IDialogInterface, int> Handler)> buttons = new Dictionary<int, (string, Action<IDialogInterface, int>)>();
        readonly Dictionary<int, Button> views = new Dictionary<int, Button>();
        View view;
        TextView titleView, messageView;

        protected AlertDialog(Context context) : base(context) { }

        public virtual void SetMessage(string message) => this.message = message;

        // DialogButtonType: -1 positive, -2 negative.
        public Button GetButton(int whichButton) => views.TryGetValue(whichButton, out var b) ? b : null;

        // The title, message, the given view and the buttons, stacked; the texts are set again at each Show.
        internal override void OnCreate()
        {
            if (titleView == null)
            {
                var layout = new LinearLayout(Context) { Orientation = Orientation.Vertical };
                layout.AddView(titleView = new TextView(Context));
                layout.AddView(messageView = new TextView(Context));
                if (view != null) layout.AddView(view);
                var row = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
                foreach (int which in new[] { -2, -1 })
                    if (buttons.TryGetValue(which, out var b))
                    {
                        var button = new Button(Context) { Text = b.Text };
                        button.Click += (s, e) =>
                        {
                            b.Handler?.Invoke(this, which);
                            Dismiss();
                        };
                        views[which] = button;
                        row.AddView(button);
                    }
                layout.AddView(row);
                SetContentView(layout);
            }
            titleView.Text = title;
            titleView.Visibility = title == null ? ViewStates.Gone : ViewStates.Visible;
            messageView.Text = message;
            messageView.Visibility = message == null ? ViewStates.Gone : ViewStates.Visible;
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;

            public Builder(Context context) { dialog = new AlertDialog(context); }

            public virtual Builder SetTitle(int titleId)
            {
                dialog.SetTitle(titleId);
                return this;
            }

            public virtual Builder SetMessage(string message)
            {
                dialog.SetMessage(message);
                return this;
            }

            public virtual Builder SetView(View view)
            {
                dialog.view = view;
                return this;
            }

            Builder Button(int which, string text, Action<IDialogInterface, int> handler)
            {
                dialog.buttons[which] = (text, handler);
                return this;
            }

            public virtual Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-1, text, (d, w) => handler?.Invoke(d, new DialogClickEventArgs(w)));

            public virtual Builder SetPositiveButton(int textId, IDialogInterfaceOnClickListener listener) => Button(-1, dialog.Context.GetString(textId), (d, w) => listener?.OnClick(d, w));

            public virtual Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-2, text, (d, w) => handler?.Invoke(d, new DialogClickEventArgs(w)));

            public virtual Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(dialog.Context.GetString(textId), handler);

            public virtual AlertDialog Create() => dialog;

            public virtual AlertDialog Show()
            {
                dialog.Show();
                return dialog;
            }
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }

        /// <summary>
        /// indeterminate is ignored and no progress bar is shown, unlike Android's ProgressDialog.
        /// </summary>
        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate, bool cancelable)
        {
            var d = new ProgressDialog(context);
            d.SetTitle(title);
            d.SetMessage(message);
            d.cancelable = cancelable;
            d.Show();
            return d;
        }
    }
}
