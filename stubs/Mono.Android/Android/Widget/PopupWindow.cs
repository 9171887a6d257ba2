// Stand-in for the Android platform API (Mono.Android): PopupWindow, shown as a window over the activity, and Toast, written to standard output.
using System;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Widget
{
    public class PopupWindow : Java.Lang.Object
    {
        // The popup's window root: it hands touches to the interceptor first and dismisses on a touch outside.
        sealed class PopupDecorView : FrameLayout
        {
            readonly PopupWindow mPopup;

            public PopupDecorView(PopupWindow popup) : base(popup.mContent.Context) { mPopup = popup; }

            public override bool DispatchTouchEvent(MotionEvent ev) =>
                mPopup.mInterceptor != null && mPopup.mInterceptor.OnTouch(this, ev) || base.DispatchTouchEvent(ev);

            public override bool OnTouchEvent(MotionEvent e)
            {
                if (e.Action == MotionEventActions.Outside || e.Action == MotionEventActions.Down && (e.GetX() < 0 || e.GetY() < 0 || e.GetX() >= Width || e.GetY() >= Height))
                {
                    mPopup.Dismiss();
                    return true;
                }
                return base.OnTouchEvent(e);
            }

            public override bool DispatchKeyEvent(KeyEvent e)
            {
                // Other keys return false here and never reach the content, unlike Android's
                // popup, which passes them on.
                if (e.KeyCode != Keycode.Back) return false;
                if (e.Action == KeyEventActions.Up) mPopup.Dismiss();
                return true;
            }
        }

        readonly View mContent;
        readonly int mWidth, mHeight;
        Drawable mBackground;
        View.IOnTouchListener mInterceptor;
        PopupDecorView mDecor;
        WindowManagerLayoutParams mParams;

        public PopupWindow(View contentView, int width, int height) : this(contentView, width, height, false) { }

        public PopupWindow(View contentView, int width, int height, bool focusable)
        {
            mContent = contentView;
            mWidth = width;
            mHeight = height;
            Focusable = focusable;
        }

        public virtual int AnimationStyle { get; set; } = -1;

        public virtual bool OutsideTouchable { get; set; }

        public virtual bool Focusable { get; set; }

        public virtual bool IsShowing => mDecor != null;

        public event EventHandler DismissEvent;

        public virtual void SetBackgroundDrawable(Drawable background) => mBackground = background;

        public virtual void SetTouchInterceptor(View.IOnTouchListener l) => mInterceptor = l;

        // Below the anchor's bottom left corner, moved by the offsets.
        public virtual void ShowAsDropDown(View anchor, int xoff, int yoff)
        {
            var loc = new int[2];
            anchor.GetLocationOnScreen(loc);
            Show(GravityFlags.Left | GravityFlags.Top, loc[0] + xoff, loc[1] + anchor.Height + yoff);
        }

        public virtual void ShowAtLocation(View parent, GravityFlags gravity, int x, int y) => Show(gravity, x, y);

        void Show(GravityFlags gravity, int x, int y)
        {
            if (IsShowing) return;
            mDecor = new PopupDecorView(this);
            mDecor.SetBackgroundDrawable(mBackground);
            mDecor.AddView(mContent, new ViewGroup.MarginLayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            mParams = new WindowManagerLayoutParams(mWidth, mHeight) { Gravity = gravity, X = x, Y = y, Flags = ComputeFlags(), WindowAnimations = AnimationStyle };
            WindowManagerImpl.Instance.AddView(mDecor, mParams);
            // Android's PopupWindow writes nothing; this stub prints the content's clickable view
            // ids on each show.
            var ids = mContent.Tree().Where(v => v.mClickable).Select(v => ResourceTable.Name("Id", v.Id)).Where(n => n != null);
            Console.WriteLine("Popup: " + string.Join(", ", ids));
        }

        WindowManagerFlags ComputeFlags() => WindowManagerFlags.LayoutInScreen | (Focusable ? 0 : WindowManagerFlags.NotFocusable) | (OutsideTouchable ? WindowManagerFlags.WatchOutsideTouch : 0);

        public virtual void Update()
        {
            if (!IsShowing) return;
            mParams.Flags = ComputeFlags();
            mParams.WindowAnimations = AnimationStyle;
            WindowManagerImpl.Instance.UpdateViewLayout(mDecor, mParams);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            WindowManagerImpl.Instance.RemoveView(mDecor);
            mDecor.RemoveView(mContent);
            mDecor = null;
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        readonly string mText;

        Toast(string text) { mText = text; }

        /// <summary>
        /// The duration is ignored here; Android keeps the toast up for a short or long time.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context.GetString(resId));

        public virtual void Show() => Console.WriteLine("Toast: " + mText);
    }
}
