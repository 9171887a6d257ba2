/*
 * Grid view that lets the user drag an item. A press on an item snapshots it into a bitmap in a
 * floating window, moves make the image follow the finger, and release removes it and reports the
 * screen drop point and dragged position to the registered StopDragListenter.
 * OnInterceptTouchEvent starts the drag, OnTouchEvent handles move, up and cancel, and stopDrag
 * removes the image.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace TelmeNix.UI
{
	/// <summary>
	/// 可拖拽的网格视图
	/// </summary>
	public class DragGridView : GridView
	{
		/// <summary>
		/// Static, so every grid instance shares it; -1 means the press hit no item.
		/// </summary>
		public static int DRAGPOSITION;
		private int dropPosition;
		private int dragPointX;
		private int dragPointY;
		private int dragOffsetX;
		private int dragOffsetY;
		private ImageView dragImageView;
		private IWindowManager windowManager;
		private WindowManagerLayoutParams windowParams;
		private ClickDragGridView clickDragGridView;
		public string stuid;
		private StopDragListenter stopDragListenter;
		private bool isDrag = true;

		public void Click_PreceCut(ClickDragGridView clickDragGridView)
		{
			this.clickDragGridView = clickDragGridView;
		}

		public DragGridView(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
		}

		public DragGridView(Context context)
			: base(context)
		{
		}

		public DragGridView(Context context, IAttributeSet attrs, int defStyle)
			: base(context, attrs, defStyle)
		{
		}

		public override bool OnInterceptTouchEvent(MotionEvent ev)
		{
			if (isDrag && ev.Action == MotionEventActions.Down)
			{
				int x = (int)ev.GetX();
				int y = (int)ev.GetY();
				DRAGPOSITION = dropPosition = PointToPosition(x, y);
				if (DRAGPOSITION == -1)
				{
					return base.OnInterceptTouchEvent(ev);
				}
				// Children are indexed from the first visible item, so position 12 with 10 first
				// visible is child 2.
				ViewGroup itemView = (ViewGroup)GetChildAt(DRAGPOSITION - FirstVisiblePosition);
				// dragPoint is the finger's spot inside the item; dragOffset is the grid's screen
				// offset, found as raw minus local coordinates.
				dragPointX = x - itemView.Left;
				dragPointY = y - itemView.Top;
				dragOffsetX = (int)(ev.RawX - x);
				dragOffsetY = (int)(ev.RawY - y);
				// Rebuilding the drawing cache makes the snapshot match the item as it is drawn
				// now.
				itemView.DestroyDrawingCache();
				itemView.DrawingCacheEnabled = true;
				Bitmap bitmap = Bitmap.CreateBitmap(itemView.DrawingCache);
				startDrag(bitmap, x, y);
				// False leaves the press with the grid's normal handling while the image shows.
				return false;
			}
			return base.OnInterceptTouchEvent(ev);
		}

		/// <summary>
		/// 开始拖拽，在窗口上显示拖拽的图像
		/// </summary>
		private void startDrag(Bitmap bm, int x, int y)
		{
			// Removing any earlier image keeps at most one on screen.
			stopDrag();
			if (windowManager == null)
			{
				windowParams = new WindowManagerLayoutParams();
				windowParams.Gravity = GravityFlags.Top | GravityFlags.Left;
				windowParams.Height = ViewGroup.LayoutParams.WrapContent;
				windowParams.Width = ViewGroup.LayoutParams.WrapContent;
				// NotTouchable lets touches pass through the image to the grid beneath.
				windowParams.Flags = WindowManagerFlags.NotFocusable | WindowManagerFlags.NotTouchable | WindowManagerFlags.KeepScreenOn | WindowManagerFlags.LayoutInScreen;
				windowParams.Format = Format.Translucent;
				windowParams.WindowAnimations = 0;
				windowParams.Type = WindowManagerTypes.SystemAlert;
				windowManager = Context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
			}
			// Keeps the item's corner under the same spot of the finger. For example, item left
			// 100, touch x 130 and grid at screen x 400 give X = 130 - 30 + 400 = 500.
			windowParams.X = x - dragPointX + dragOffsetX;
			windowParams.Y = y - dragPointY + dragOffsetY;
			ImageView imageView = new ImageView(Context);
			imageView.SetImageBitmap(bm);
			windowManager.AddView(imageView, windowParams);
			dragImageView = imageView;
		}

		public override bool OnTouchEvent(MotionEvent ev)
		{
			if (isDrag && dragImageView != null && DRAGPOSITION != -1)
			{
				int x = (int)ev.GetX();
				int y = (int)ev.GetY();
				switch (ev.Action)
				{
					case MotionEventActions.Move:
						onDrag(x, y);
						break;
					case MotionEventActions.Up:
						stopDrag();
						// The image is removed before the listener runs, and the listener gets raw
						// screen coordinates.
						onDrop((int)ev.RawX, (int)ev.RawY);
						break;
					case MotionEventActions.Cancel:
						stopDrag();
						break;
				}
			}
			return base.OnTouchEvent(ev);
		}

		/// <summary>
		/// 拖拽中，移动拖拽图像
		/// </summary>
		private void onDrag(int x, int y)
		{
			if (dragImageView != null)
			{
				windowParams.Alpha = 0.8f;
				windowParams.X = x - dragPointX + dragOffsetX;
				windowParams.Y = y - dragPointY + dragOffsetY;
				windowManager.UpdateViewLayout(dragImageView, windowParams);
			}
		}

		/// <summary>
		/// False stops new drags from starting and stops move tracking.
		/// </summary>
		public void setDrag(bool isDrag)
		{
			this.isDrag = isDrag;
		}

		public void SetOnStopDragListenter(StopDragListenter stopDragListenter)
		{
			this.stopDragListenter = stopDragListenter;
		}

		/// <summary>
		/// 拖拽结束，通知放下的位置
		/// </summary>
		private void onDrop(int x, int y)
		{
			if (stopDragListenter != null)
			{
				stopDragListenter.OnDropPosition(x, y, DRAGPOSITION);
			}
		}

		/// <summary>
		/// 停止拖拽，移除拖拽图像
		/// </summary>
		public void stopDrag()
		{
			if (dragImageView != null)
			{
				windowManager.RemoveView(dragImageView);
				dragImageView.Dispose();
				dragImageView = null;
			}
		}

		public interface ClickDragGridView
		{
			void RemovePrece_CutFlag();
		}

		public interface StopDragListenter
		{
			void OnDropPosition(int x, int y, int position);
		}
	}
}
