/*
 * Adapts a C# delegate to Android's touch listener interface: each touch event goes to the
 * delegate, and its result is returned unchanged.
 */
using System;
using Android.Views;
namespace TelmeNix.Popup
{
	/// <summary>
	/// 触碰事件监听
	/// </summary>
	public class OnTouchListener : Java.Lang.Object, View.IOnTouchListener
	{
		private OnTouchDeleate proc;

		public OnTouchListener(OnTouchDeleate handler)
			: base()
		{
			proc = handler;
		}

		public bool OnTouch(View v, MotionEvent e)
		{
			return proc(v, e);
		}

		public delegate Boolean OnTouchDeleate(View v, MotionEvent e);
	}
}
