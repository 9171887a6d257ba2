/*
 * Shows a small pop-up with picture and camera buttons next to an anchor view. A button press goes
 * to the main view's insert-image or camera action. Each show builds a new PopupWindow from the
 * same layout and keeps it in pop, so OnClick dismisses whichever pop-up was shown last.
 */
using Android.Content;
using Android.Views;
using Android.Widget;

namespace TelmeNix.UI
{
    public class PicPopUp : Java.Lang.Object, View.IOnClickListener
    {
        private Context context;
        private Button btnPicture, btnCamera;
        private PopupWindow pop;

        public PicPopUp(Context context)
        {
            this.context = context;
        }

        public void showPopUpWindow(View v)
        {
            View popView = LayoutInflater.From(context).Inflate(Resource.Layout.pop_window, null);
            // Wrap width and full parent height. It is not focusable at construction and is made
            // focusable below.
            pop = new PopupWindow(popView, WindowManagerLayoutParams.WrapContent, WindowManagerLayoutParams.MatchParent, false);
            btnPicture = (Button)popView.FindViewById(Resource.Id.btnPicture);
            btnCamera = (Button)popView.FindViewById(Resource.Id.btnCamera);
            btnPicture.SetOnClickListener(this);
            btnCamera.SetOnClickListener(this);
            pop.Update();
            pop.AnimationStyle = Android.Resource.Style.AnimationDialog;
            pop.SetBackgroundDrawable(new Android.Graphics.Drawables.BitmapDrawable());
            pop.OutsideTouchable = false;
            pop.Focusable = true;
            int width = Utils.WindowManagerUtils.GetScreen(context).WidthPixels;
            // The drop-down offsets put the pop-up to the right of the anchor and raise it by the
            // anchor's height, so both tops line up.
            pop.ShowAsDropDown(v, v.Width, -v.Height);
        }

        public void showPopUpAtLocation(View v)
        {
            View popView = LayoutInflater.From(context).Inflate(Resource.Layout.pop_window, null);
            pop = new PopupWindow(popView, WindowManagerLayoutParams.WrapContent, WindowManagerLayoutParams.WrapContent, false);
            btnPicture = (Button)popView.FindViewById(Resource.Id.btnPicture);
            btnCamera = (Button)popView.FindViewById(Resource.Id.btnCamera);
            btnPicture.SetOnClickListener(this);
            btnCamera.SetOnClickListener(this);
            pop.Update();
            pop.SetBackgroundDrawable(new Android.Graphics.Drawables.BitmapDrawable());
            pop.OutsideTouchable = false;
            pop.Focusable = true;
            int width = Utils.WindowManagerUtils.GetScreen(context).WidthPixels;
            // Puts the pop-up's left edge 160 px left of the anchor's centre, and lifts it by half
            // the anchor's height plus 60 px. A 100 × 80 anchor gives offsets (−110, −100).
            pop.ShowAsDropDown(v, v.Width / 2 - 160, -60 - v.Height / 2);
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.btnCamera:
                    // The pop-up is dismissed before the action runs.
                    pop.Dismiss();
                    MainActivity.Instance.MainView.OnCamera();
                    break;
                case Resource.Id.btnPicture:
                    pop.Dismiss();
                    MainActivity.Instance.MainView.OnInsertImage();
                    break;
            }
        }
    }
}
