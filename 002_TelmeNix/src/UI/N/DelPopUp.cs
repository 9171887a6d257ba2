/*
 * Shows a small popup beside the main activity's ibdelete button with two delete choices: one
 * deletes the whole current page after a confirmation dialog, the other deletes the currently
 * selected objects. Each show method first calls Ini, which inflates a new layout, builds a new
 * PopupWindow, measures it and wires both buttons to OnClick, so every show gets fresh views.
 * OnClick dismisses the popup, sets the ibdelete icon to the chosen mode and then hands off to
 * Globals.View and the main view.
 */
using System;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.App;
using TelmeNix.Utils;

namespace TelmeNix.UI.N
{
    public class DelPopUp : Java.Lang.Object, View.IOnClickListener
    {
        private Context context;

        private ImageButton ibtMiBack, ibtTiBack, iParentBt;
        private PopupWindow pop;
        private int popHeight, popWidth;

        public DelPopUp(Context context)
        {
            this.context = context;
        }

        public void showPopUpWindow(View v)
        {
            Ini();
            // Shifting right by v.Width and up by v.Height puts the popup's top edge level with
            // the anchor's top, just to its right.
            pop.ShowAsDropDown(v, v.Width, -v.Height);
        }

        void Ini()
        {
            View view = LayoutInflater.From(context).Inflate(Resource.Layout.dodelpopup, null);
            pop = new PopupWindow(view, ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, false);

            // Measuring here, before the popup is shown, gives the height that showPopUpAtLocation
            // centres with.
            GETWH(view, out popHeight, out popWidth);

            ibtMiBack = (ImageButton)view.FindViewById(Resource.Id.ibtMiBack);
            ibtTiBack = (ImageButton)view.FindViewById(Resource.Id.ibtTiBack);
            // The anchor is looked up on MainActivity.Instance, so that activity must exist and
            // contain ibdelete when Ini runs.
            iParentBt = (ImageButton)MainActivity.Instance.FindViewById(Resource.Id.ibdelete);

            ibtMiBack.SetOnClickListener(this);
            ibtTiBack.SetOnClickListener(this);

            pop.Update();
            pop.AnimationStyle = Android.Resource.Style.AnimationDialog;
            pop.SetBackgroundDrawable(new Android.Graphics.Drawables.BitmapDrawable());
            pop.OutsideTouchable = false;
            pop.Focusable = true;


            int widthPixels = WindowManagerUtils.GetScreen(context).WidthPixels;
        }

        public void showPopUpAtLocation(View v)
        {
            Ini();
            // The y offset centres the popup on the button: for a button 60 high and a popup 120
            // high it is (-60 - 120) / 2 = -90, so the popup's top sits 30 above the button and
            // both middles line up; the +2 leaves a small gap to the right.
            pop.ShowAsDropDown(iParentBt, iParentBt.Width + 2, (-iParentBt.Height - popHeight) / 2);//显示在布局位置

        }
        void GETWH(View view, out int oheight, out int owidth)
        {
            // An unspecified spec of size 0 lets the view report its natural wrap-content size,
            // since it is not attached to a window yet.
            int w = View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            int h = View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            view.Measure(w, h);

            oheight = view.MeasuredHeight;
            owidth = view.MeasuredWidth;
        }
        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.ibtMiBack:
                    {
                        // The popup is closed before the dialog opens, and the icon change shows
                        // which delete mode was picked last.
                        pop.Dismiss();
                        iParentBt.SetImageResource(Resource.Drawable.tb_del_icon);
                        AlertDialog.Builder builder = new AlertDialog.Builder(context);
                        builder.SetTitle(Resource.String.titleDlg);
                        builder.SetMessage(context.GetString(Resource.String.deleteCurPage));
                        builder.SetPositiveButton(context.GetString(Resource.String.delete),
                            delegate
                            {
                                // The selection is cleared only when the page goes. -1 is passed as
                                // the page index; the page number display is refreshed right after
                                // the delete is started.
                                SvgLib.SvgManager.Instance.CurrentListIdOfSelectedObjects.Clear();
                                Globals.View.OnDeletePageAsync(-1);
                                Globals.View.UpdatePageNumber();
                            }
                            );
                        // Cancel does nothing, leaving the page and the selection untouched.
                        builder.SetNegativeButton(context.GetString(Resource.String.cancel), delegate { });
                        builder.Show();
                        break;

                    }
                case Resource.Id.ibtTiBack:
                    {
                        pop.Dismiss();
                        iParentBt.SetImageResource(Resource.Drawable.tb_del_tibet);
                        // With nothing selected, only a message is shown and no delete runs.
                        if (SvgLib.SvgManager.Instance.CurrentListIdOfSelectedObjects.Count == 0)
                        {
                            Globals.View.ShowMessage(context.GetString(Resource.String.NoObSelected));
                            break;
                        }
                        Globals.View.OnDelete();
                        MainActivity.Instance.MainView.GetFocusables(FocusSearchDirection.Backward);
                        MainActivity.Instance.MainView.SyncSurface(true);
                        break;

                    }
            }
        }

    }
}
