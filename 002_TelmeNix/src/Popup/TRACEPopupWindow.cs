/*
 * Builds popup windows around a given view, where each constructor picks the size, background,
 * animation and focus. Every form installs a touch interceptor that dismisses the popup on a touch
 * outside it, consuming only that event; all other events return false and get normal handling.
 */
using System;
using Android.Widget;
using Android.Views;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Content.Res;

namespace TelmeNix.Popup
{
	/// <summary>
	/// popu窗口
	/// </summary>
	public class TRACEPopupWindow:PopupWindow
	{
		public TRACEPopupWindow(Context context, View view):base(view, LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent) {
			// This is the only form without a background drawable or animation style, and it is
			// focusable, so it takes key input.
			this.OutsideTouchable   = false;
			this.Focusable          = true;
			this.SetTouchInterceptor(new OnTouchListener((v,e)=>
				{
					if (e.Action == MotionEventActions.Outside)
					{
						this.Dismiss();
						return true;
				    }
					return false;
				}
			));
		}

		public TRACEPopupWindow(Context context, View view, bool isoutside):base(view, LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent) {
			// An empty drawable gives the window a background, which PopupWindow needs on older
			// Android versions to react to outside touches and the back key.
			this.SetBackgroundDrawable(new BitmapDrawable());
			this.OutsideTouchable   = true;
			this.AnimationStyle     = Resource.Style.MenuPopupAnim;
			this.Focusable          = true;
			this.SetTouchInterceptor(new OnTouchListener((v, e) =>
				{
					if (e.Action == MotionEventActions.Outside)
					{
						this.Dismiss();
						return true;
					}
					return false;
				}
			));
		}

		/// <summary>
		/// Width is fixed at 300 pixels and height wraps the content. The caller picks the
		/// animation style, and the window is not focusable, so key input stays with the window
		/// behind it.
		/// </summary>
		public TRACEPopupWindow(Context context, View view, bool isoutside, int animation) : base(view, 300, LinearLayout.LayoutParams.WrapContent) {
			this.SetBackgroundDrawable(new BitmapDrawable());
			this.OutsideTouchable   = true;
			this.AnimationStyle     = animation;
			this.Focusable          = false;
			this.SetTouchInterceptor(new OnTouchListener((v,e)=>
				{
					if (e.Action == MotionEventActions.Outside)
					{
						this.Dismiss();
						return true;
					}
					return false;
				}
			));
        }

		/// <summary>
		/// The caller gives the exact width and height, in pixels or layout constants; no
		/// background is set here.
		/// </summary>
		public TRACEPopupWindow(Context context, View view, int width, int height) : base(view, width, height) {
			this.OutsideTouchable   = true;
			this.AnimationStyle     = Resource.Style.MenuPopupAnim;
			Focusable          = true;
			this.SetTouchInterceptor(new OnTouchListener((v,e)=>{
				if(e.Action==MotionEventActions.Outside){
					this.Dismiss();
					return true;
				}
				return false;
			}));
		}

		public TRACEPopupWindow(Context context, View view, Drawable background) : base(view, LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent) {
			// A null background keeps the window's default; this form uses the left-side menu
			// animation.
			if(background!=null){
				this.SetBackgroundDrawable(background);
			}
			this.OutsideTouchable   = true;
			this.AnimationStyle     = Resource.Style.MenuPopupAnimLeft;
			this.Focusable          = true;
			this.SetTouchInterceptor(new OnTouchListener((v,e)=>{
				if(e.Action==MotionEventActions.Outside){
					this.Dismiss();
					return true;
				}
				 return false;
			}));
		}
	}
}
