/*
 * Gesture listener that sorts a fling into up, right, down or left and reports it through
 * OnGestureResult as 1 to 4. The screen size is read once in the constructor and sets the minimum
 * travel. Buile wraps this listener in a new GestureDetector, whose touch events the caller must
 * feed; the other callbacks do nothing.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Util;

namespace TelmeNix.Utils
{
	/// <summary>
	/// 使用系统手势识别，手势上下左右滑动事件切换图
	/// </summary>
	public class GestureSlideExt : Java.Lang.Object, GestureDetector.IOnGestureListener
	{
		private Context mContext;
		private OnGestureResult onGestureResult;

		//手势返回值
		public static int GESTURE_UP = 1;
		public static int GESTURE_RIGHT = 2;
		public static int GESTURE_DOWN = 3;
		public static int GESTURE_LEFT = 4;

		public GestureDetector Buile()
		{
			return new GestureDetector(mContext, this);
		}

		public class Screen : Java.Lang.Object
		{
			public int widthPixels;

			public int heightPixels;

			public Screen()
			{
			}

			public Screen(int widthPixels, int heightPixels)
			{
				this.widthPixels = widthPixels;
				this.heightPixels = heightPixels;
			}

			public override string ToString()
			{
				return "(" + widthPixels + "," + heightPixels + ")";
			}
		}

		Screen screen;

		/// <summary>
		/// Reads the default display's pixel size, making a new Screen on every call.
		/// </summary>
		public static Screen getScreenPix(Context context)
		{
			DisplayMetrics dm = new DisplayMetrics();
			context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>().DefaultDisplay.GetMetrics(dm);
			Screen screenPix = new Screen(dm.WidthPixels, dm.HeightPixels);
			return screenPix;
		}

		public interface OnGestureResult
		{
			void onGestureResult(int direction);
		}

		public GestureSlideExt(Context context, OnGestureResult onGestureResult)
		{
			this.mContext = context;
			this.onGestureResult = onGestureResult;
			this.screen = getScreenPix(context);
		}

		public void doResult(int result)
		{
			if (onGestureResult != null)
			{
				onGestureResult.onGestureResult(result);
			}
		}

		public bool OnDown(MotionEvent e)
		{
			return false;
		}

		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			// Thresholds are one eighth of the screen, with integer division before the float, so
			// a 1280 wide screen needs 160 pixels of horizontal travel.
			float minMove = screen.widthPixels / 8;
			float minMoveVertical = screen.heightPixels / 8;
			float beginX = e1.GetX();
			float beginY = e1.GetY();
			float endX = e2.GetX();
			float endY = e2.GetY();
			float disX = endX - beginX;
			float disY = endY - beginY;
			float xMoveDistance = Java.Lang.Math.Abs(disX);
			float yMoveDistance = Java.Lang.Math.Abs(disY);

			// The longer axis decides, and ties go horizontal. A fling from (100,100) to (300,150)
			// has disX 200 over disY 50, which beats 160, so GESTURE_RIGHT is reported.
			if (xMoveDistance >= yMoveDistance)
			{
				if (disX > minMove || disX < -minMove)
				{
					if (disX > 0)
					{
						doResult(GESTURE_RIGHT);
					}
					else if (disX <= 0)
					{
						doResult(GESTURE_LEFT);
					}
				}
			}
			else if (disY > minMoveVertical || disY < -minMoveVertical)
			{
				if (disY > 0)
				{
					doResult(GESTURE_DOWN);
				}
				else if (disY <= 0)
				{
					doResult(GESTURE_UP);
				}
			}
			// Velocity is ignored, and true is returned whether or not a direction was reported.
			return true;
		}

		public void OnLongPress(MotionEvent e)
		{
		}

		public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
		{
			return false;
		}

		public void OnShowPress(MotionEvent e)
		{
		}

		public bool OnSingleTapUp(MotionEvent e)
		{
			return false;
		}
	}
}
