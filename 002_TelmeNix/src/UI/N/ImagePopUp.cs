/*
 * Offers a popup with picture and camera buttons beside an anchor button. Each show method
 * inflates popUp_Image anew, replaces pop and the button fields, and registers this object for
 * clicks, so OnClick always acts on the most recent popup. A choice dismisses the popup, swaps the
 * main ibimage button's icon to match, and starts image insertion or the camera on the main view.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Provider;
using Java.IO;
using Android.App;

namespace TelmeNix.UI.N
{
    public class ImagePopUp : Java.Lang.Object, View.IOnClickListener
    {
        private Context context;

        private ImageButton ibtPicture;
        private ImageButton ibtCamera;

        /// <summary>
        /// Looked up from the main activity on every show; its icon shows the last choice.
        /// </summary>
        private ImageButton iParentBt; //Parent Button

        private PopupWindow pop;

        private int popHeight;
        private int popWidth;

        public ImagePopUp(Context context)
        {
            this.context = context;
        }

        public void showPopUpWindow(View v)
        {
            View contentView = LayoutInflater.From(context).Inflate(Resource.Layout.popUp_Image, null);
            // Width wraps the content and height fills the parent. Unlike showPopUpAtLocation,
            // this path does not measure the size.
            pop = new PopupWindow(contentView, WindowManagerLayoutParams.WrapContent, WindowManagerLayoutParams.FillParent, false);

            ibtPicture = (ImageButton)contentView.FindViewById(Resource.Id.btPicture);
            ibtCamera = (ImageButton)contentView.FindViewById(Resource.Id.btCamera);
            iParentBt = (ImageButton)MainActivity.Instance.FindViewById(Resource.Id.ibimage);

            ibtPicture.SetOnClickListener(this);
            ibtCamera.SetOnClickListener(this);

            pop.Update();
            pop.AnimationStyle = Android.Resource.Style.AnimationDialog;
            pop.SetBackgroundDrawable(new BitmapDrawable());
            pop.OutsideTouchable = false;
            pop.Focusable = true;

            int screenWidth = Utils.WindowManagerUtils.GetScreen(context).WidthPixels;

            // Offsets of the anchor's width and minus its height put the popup's top-left at the
            // anchor's top-right corner.
            pop.ShowAsDropDown(v, v.Width, -v.Height);

        }

        /// <summary>
        /// Measures with unspecified specs to get the content's natural size. The out order is
        /// height, then width.
        /// </summary>
        private void GETWH(View view, out int oheight, out int owidth)
        {
            int h = View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            int w = View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            view.Measure(w, h);
            oheight = view.MeasuredHeight;
            owidth = view.MeasuredWidth;
        }

        public void showPopUpAtLocation(View v)
        {
            View contentView = LayoutInflater.From(context).Inflate(Resource.Layout.popUp_Image, null);
            GETWH(contentView, out popHeight, out popWidth);
            
            pop = new PopupWindow(contentView, WindowManagerLayoutParams.WrapContent, WindowManagerLayoutParams.WrapContent, false);

            ibtPicture = (ImageButton)contentView.FindViewById(Resource.Id.btPicture);
            ibtCamera = (ImageButton)contentView.FindViewById(Resource.Id.btCamera);
            iParentBt = (ImageButton)MainActivity.Instance.FindViewById(Resource.Id.ibimage);

            ibtPicture.SetOnClickListener(this);
            ibtCamera.SetOnClickListener(this);

            pop.Update();
            pop.SetBackgroundDrawable(new BitmapDrawable());
            pop.OutsideTouchable = false;
            pop.Focusable = true;

            int screenWidth = Utils.WindowManagerUtils.GetScreen(context).WidthPixels;

            // Starts 2 pixels right of the anchor and centres vertically on it. With an anchor 60
            // high and a popup 200 high, the offset is (-60 - 200) / 2 = -130, so the popup's
            // centre sits 30 above the anchor's bottom, at the anchor's middle.
            pop.ShowAsDropDown(iParentBt, (iParentBt.Width + 2), (((-iParentBt.Height) - popHeight) / 2));
        }

        /// <summary>
        /// Reached only after a show, since the listeners are registered there. Ids other than the
        /// two buttons are ignored.
        /// </summary>
        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.btPicture:
                    pop.Dismiss();
                    iParentBt.SetImageResource(Resource.Drawable.InsertImage);
                    MainActivity.Instance.MainView.OnInsertImage();
                    break;
                case Resource.Id.btCamera:
                    pop.Dismiss();
                    iParentBt.SetImageResource(Resource.Drawable.TakePhotoButton);
                    MainActivity.Instance.MainView.OnCamera();
                    break;
                default:
                    break;
            }
        }

    }
}
