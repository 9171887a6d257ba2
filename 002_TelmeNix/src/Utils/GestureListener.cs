/*
 * Touch listener that feeds each event to its GestureDetector and turns horizontal flings into
 * calls to left or right, which subclasses override. Neither the touch nor the fling is consumed.
 */
using System;
using Android.Content;
using Android.Views;

namespace TelmeNix.Utils
{
	/// <summary>
	/// 手势识别监听
	/// </summary>
	public class GestureListener : GestureDetector.SimpleOnGestureListener, View.IOnTouchListener
	{
		public int Distance { get; set; }
		public int Velocity { get; set; }
		public GestureDetector GestureDetector { get; set; }

		/// <summary>
		/// 初始化手势识别参数
		/// </summary>
		/// <param name="context">上下文</param>
		public GestureListener(Context context)
			: base()
		{
			this.Distance = 100;
			this.Velocity = 200;
			this.GestureDetector = new GestureDetector(context, this);
		}

		public virtual bool left()
		{
			return false;
		}

		public virtual bool right()
		{
			return false;
		}

		public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			// A fling must travel more than Distance pixels (default 100) and exceed Velocity
			// (default 200 px/s) horizontally. For example, RawX 500 to 350 is 150 to the left, so
			// left runs.
			if (e1.RawX - e2.RawX > Distance && Math.Abs(velocityX) > Velocity)
			{
				this.left();
			}
			if (e2.RawX - e1.RawX > Distance && Math.Abs(velocityX) > Velocity)
			{
				this.right();
			}
			return false;
		}

		public bool OnTouch(View v, MotionEvent e)
		{
			this.GestureDetector.OnTouchEvent(e);
			return false;
		}
	}
}
