/*
 * Shows a two-button popup beside the main activity's ibdoedit button offering undo and redo. Each
 * show call rebuilds the popup through Ini, and a click dismisses it, switches the parent button's
 * icon to the chosen action and runs OnUndo or OnRedo on the main view. After either action the
 * current document's background alignment is reset to None, the document is marked dirty and the
 * surface is synced.
 */
using System;
using Android.App;
using Android.Views;
using Android.Widget;
using TelmeNix.Utils;
using Android.Content;
using static SvgLib.Framework.SvgAttribute;

namespace TelmeNix.UI.N
{
    public class DoEditPopUp : Java.Lang.Object, View.IOnClickListener
    {
        private Context context;
        private ImageButton ibtUnDo, ibtReDo, iParentBt;
        private PopupWindow pop;
        private int popHeight, popWidth;

        public DoEditPopUp(Context context)
        {
            this.context = context;
        }

        public void showPopUpWindow(View v)
        {
            Ini();
            // The popup appears just right of v, with its top level with v's top.
            pop.ShowAsDropDown(v, v.Width, -v.Height);
        }

        private void Ini()
        {
            View view = LayoutInflater.From(context).Inflate(Resource.Layout.douserpopup, null);
            pop = new PopupWindow(view, ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, false);

            // The measured height feeds the vertical centring in showPopUpAtLocation.
            GETWH(view, out popHeight, out popWidth);

            ibtUnDo = (ImageButton)view.FindViewById(Resource.Id.ibtUndo);
            ibtReDo = (ImageButton)view.FindViewById(Resource.Id.ibtRedo);
            iParentBt = (ImageButton)MainActivity.Instance.FindViewById(Resource.Id.ibdoedit);

            ibtUnDo.SetOnClickListener(this);
            ibtReDo.SetOnClickListener(this);

            pop.Update();
            pop.AnimationStyle = Android.Resource.Style.AnimationDialog;
            pop.SetBackgroundDrawable(new Android.Graphics.Drawables.BitmapDrawable());
            pop.OutsideTouchable = false;
            pop.Focusable = true;


            int widthPixels = WindowManagerUtils.GetScreen(context).WidthPixels;
        }

        private void GETWH(View view, out int oheight, out int owidth)
        {
            int w = View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            int h = View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            view.Measure(w, h);

            oheight = view.MeasuredHeight;
            owidth = view.MeasuredWidth;
        }
        public void showPopUpAtLocation(View v)
        {
            Ini();
            // Centres the popup on the parent button: with a 50-high button and a 100-high popup
            // the offset is (-50 - 100) / 2 = -75, putting the popup's middle level with the
            // button's middle.
            pop.ShowAsDropDown(iParentBt, iParentBt.Width + 2, (-iParentBt.Height - popHeight) / 2);//显示在布局位置

        }
        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.ibtUndo:
                    {
                        pop.Dismiss();
                        iParentBt.SetImageResource(Resource.Drawable.tb_undo_icon);
                        MainActivity.Instance.MainView.OnUndo();
                        break;
                    }
                case Resource.Id.ibtRedo:
                    {
                        pop.Dismiss();
                        iParentBt.SetImageResource(Resource.Drawable.tb_redo_icon);
                        MainActivity.Instance.MainView.OnRedo();
                        break;
                    }
            }
            //解决undo回去导致背景消失
            SvgLib.SvgManager.Instance.CurrentSvgDocument.BackgroundImageAlign = ImageAlign.None;
            // Only the two popup buttons are wired to this handler, so these lines follow every
            // undo and every redo alike.
            SvgLib.SvgManager.Instance.IsDirty = true;
            MainActivity.Instance.MainView.SyncSurface(true);
        }
    }
}
