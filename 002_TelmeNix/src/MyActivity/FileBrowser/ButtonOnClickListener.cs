/*
 * Adapts a C# delegate to Android's click listener, forwarding the clicked View to it on each
 * click.
 */
using Android.Views;

namespace TelmeNix.MyActivity.FileBrowser
{
	public class ButtonOnClickListener:Java.Lang.Object, View.IOnClickListener
	{
		private OnButtonClickDelegate _delegate;

		public delegate void OnButtonClickDelegate (View v);

		public ButtonOnClickListener(OnButtonClickDelegate proc) { 
			_delegate = proc; 
		}

		public void OnClick (View v)
		{
			_delegate(v);
		}
	}
}
