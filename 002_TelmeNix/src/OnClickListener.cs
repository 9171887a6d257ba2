using System;
using Android.Content;
using Android.Views;

namespace TelmeNix
{
    /// <summary>
    /// 单击监听事件(view)
    /// </summary>
    public class OnClickListener : Java.Lang.Object, View.IOnClickListener
    {
        /// <summary>
        /// Adapts a C# delegate to the Java click interface so a lambda or method group can be
        /// passed to SetOnClickListener.
        /// </summary>
        public delegate void OnClickDelegate(View v);

        private OnClickDelegate proc;

        public OnClickListener(OnClickDelegate handler)
        {
            proc = handler;
        }

        public void OnClick(View v)
        {
            // The handler is never checked, so constructing with null makes every click throw
            // here.
            proc.Invoke(v);
        }
    }

    /// <summary>
    /// 剪贴板监听事件
    /// </summary>
    public class ClipboardListner : Java.Lang.Object, ClipboardManager.IOnPrimaryClipChangedListener
    {
        /// <summary>
        /// Same adapter pattern for clipboard changes; the handler gets no arguments and must read
        /// the clipboard itself.
        /// </summary>
        public delegate void OnPrimaryClipChangedDelegate();

        private OnPrimaryClipChangedDelegate proc;

        public ClipboardListner(OnPrimaryClipChangedDelegate handler)
        {
            proc = handler;
        }

        public void OnPrimaryClipChanged()
        {
            proc.Invoke();
        }
    }
}
