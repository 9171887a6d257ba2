/*
 * Manages floating overlay views through a cached window manager and one shared layout params
 * object docked to the right edge. Added views are tracked in a set so they can be removed one at
 * a time, all but one, or all. GetWindowManager and GetWindowManagerParams must run before SetView
 * or SetViewWidth, which use the cached manager, params and screen size. Every add writes its
 * width into that one shared params object.
 */
using System;
using Android.Graphics;
using Android.Content;
using Android.Views;
using Android.App;
using Java.Lang;
using Android.Widget;
using Android.Util;
using Android.Runtime;
using Android.Views.InputMethods;
using System.Collections.Generic;

namespace TelmeNix.Utils
{
	/// <summary>
	/// 窗口管理器
	/// </summary>
	public class WindowManagerUtils
	{
		private HashSet<View> set = new HashSet<View>();


		public class Screen
		{
			public int WidthPixels { get; set; }
			public int HeightPixels { get; set; }

			public Screen()
			{

			}
			public Screen(int widthPixels, int heightPixels)
			{
				WidthPixels = widthPixels;
				HeightPixels = heightPixels;
			}
		}
		/// <summary>
		/// Static and filled once, so every instance and later call gets the first measured size
		/// whatever context is passed.
		/// </summary>
		private static Screen screen;
		/// <summary>
		/// 获取屏幕宽高
		/// </summary>
		/// <param name="context">上下文</param>
		/// <returns></returns>
		public static Screen GetScreen(Context context)
		{
			if (screen == null)
			{
				DisplayMetrics dm = new DisplayMetrics();
				context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>().DefaultDisplay.GetMetrics(dm);
				screen = new Screen(dm.WidthPixels, dm.HeightPixels);
			}
			return screen;
		}

		IWindowManager wManager;

		/// <summary>
		/// 获取窗口管理器
		/// </summary>
		/// <param name="context">上下文</param>
		/// <returns></returns>
		public IWindowManager GetWindowManager(Context context)
		{
			if (wManager == null)
			{
				wManager = context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
			}
			return wManager;
		}

		WindowManagerLayoutParams wmParams;

		/// <summary>
		/// 获取窗口管理器参数
		/// </summary>
		/// <param name="context">上下文</param>
		/// <returns></returns>
		public WindowManagerLayoutParams GetWindowManagerParams(Context context)
		{
			if (wmParams == null)
			{
				wmParams = new WindowManagerLayoutParams();

				// 设置window type
				wmParams.Type = WindowManagerTypes.SystemAlert;

				// 设置图片格式，效果为背景透明
				wmParams.Format = Android.Graphics.Format.Transparent;

				// 设置Window flag
				wmParams.Flags = WindowManagerFlags.NotTouchModal | WindowManagerFlags.HardwareAccelerated;


				// 调整悬浮窗口至右侧垂直居中
				wmParams.Gravity = GravityFlags.Right | GravityFlags.CenterVertical;
				// 设置x、y初始值
				wmParams.X = 0;
				wmParams.Y = 0;

				// 设置悬浮窗口长宽数据
				screen = GetScreen(context);
				// The panel is a fifth of the screen wide and full height, so a 1920 wide screen
				// gives 384 pixels.
				wmParams.Width = screen.WidthPixels / 5;
				wmParams.Height = WindowManagerLayoutParams.MatchParent;
			}
			return wmParams;
		}
		public bool IsViewSetEmpty()
		{
			return set.Count == 0;
		}
		public void SetView(View view)
		{
			set.Add(view);
			wmParams.Width = screen.WidthPixels / 5;
			wManager.AddView(view, wmParams);
		}
		public void SetViewWidth(View view, bool bLarge)
		{
			set.Add(view);
			// Large means half the screen width, otherwise a third, so 1920 gives 960 or 640.
			if (bLarge)
				wmParams.Width = screen.WidthPixels / 2;
			else
				wmParams.Width = screen.WidthPixels / 3;
			wManager.AddView(view, wmParams);
		}
		public void RemoveOtherView(View thisview)
		{
			// Iterates over a copy because views are removed from the set inside the loop.
			foreach (View removeview in new List<View>(set))
			{
				if (removeview != thisview)
				{
					wManager.RemoveView(removeview);
					set.Remove(removeview);
				}
			}
		}
		public void RemoveAllView()
		{
			// The set is only read in the loop and is cleared after it.
			foreach (View v in set)
			{
				wManager.RemoveView(v);
			}
			set.Clear();
		}

		public void RemoveView(View thisview)
		{
			if (thisview != null && set.Contains(thisview))
			{
				wManager.RemoveView(thisview);
				set.Remove(thisview);
			}
		}

		public bool HasView(View view)
		{
			return set.Contains(view);
		}

		public void UpdateView(View view, WindowManagerLayoutParams param)
		{
			// Does nothing until GetWindowManager has run, and the view does not need to be in the
			// set.
			if (wManager != null)
			{
				wManager.UpdateViewLayout(view, param);
			}
		}
	}
}
