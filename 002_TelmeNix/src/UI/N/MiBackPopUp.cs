/*
 * Offers a popup of three background choices for the current SVG document beside an anchor button.
 * Ini inflates popUp_MiBack, measures it, builds a new pop and hooks this object to the buttons,
 * and both show methods call it first. A choice dismisses the popup, sets the ibmiback button
 * icon, and sets the document background to MiZi, TianGe or none. After any click the alignment is
 * reset, the document is marked dirty and the main surface is synced.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using SvgLib;
using static SvgLib.Framework.SvgAttribute;

namespace TelmeNix.UI.N
{
    public class MiBackPopUP : Java.Lang.Object, View.IOnClickListener
    {
        private Context context;

        private ImageButton ibtMiBack;
        private ImageButton ibtTiBack;
        private ImageButton ibtBlank;

        private ImageButton iParentBt; //Parent Button

        private PopupWindow pop;

        private int popHeight;
        private int popWidth;

        public MiBackPopUP(Context context)
        {
            this.context = context;
        }

        public void showPopUpWindow(View v)
        {
            Ini();

            // Places the popup's top-left at the anchor's top-right corner.
            pop.ShowAsDropDown(v, v.Width, -v.Height);
        }

        void Ini()
        {
            View contentView = LayoutInflater.From(context).Inflate(Resource.Layout.popUp_MiBack, null);
            pop = new PopupWindow(contentView, WindowManagerLayoutParams.WrapContent, WindowManagerLayoutParams.WrapContent, false);
            // Measures the content's natural size so that showPopUpAtLocation can centre it
            // vertically.
            GETWH(contentView, out popHeight, out popWidth);

            ibtMiBack = (ImageButton)contentView.FindViewById(Resource.Id.btMiBack);
            ibtTiBack = (ImageButton)contentView.FindViewById(Resource.Id.btTiBack);
            ibtBlank = (ImageButton)contentView.FindViewById(Resource.Id.btBlank);
            iParentBt = (ImageButton)MainActivity.Instance.FindViewById(Resource.Id.ibmiback);

            ibtMiBack.SetOnClickListener(this);
            ibtTiBack.SetOnClickListener(this);
            ibtBlank.SetOnClickListener(this);

            pop.Update();
            pop.AnimationStyle = Android.Resource.Style.AnimationDialog;
            pop.SetBackgroundDrawable(new BitmapDrawable());
            pop.OutsideTouchable = false;
            pop.Focusable = true;

            int screenWidth = Utils.WindowManagerUtils.GetScreen(context).WidthPixels;
        }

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
            Ini();

            // Offsets of width + 2 and (-height - popHeight) / 2 place the popup 2 pixels right of
            // ibmiback and centred vertically on it. For heights 60 and 200 the offset is -130.
            pop.ShowAsDropDown(iParentBt, (iParentBt.Width + 2), (((-iParentBt.Height) - popHeight) / 2));
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.btMiBack:
                    pop.Dismiss();
                    iParentBt.SetImageResource(Resource.Drawable.MiBack);

                    SvgManager.Instance.CurrentSvgDocument.BackgroundImage = SvgBackgroundImage.MiZi;
                    break;
                case Resource.Id.btTiBack:
                    pop.Dismiss();
                    iParentBt.SetImageResource(Resource.Drawable.TiBack);

                    SvgManager.Instance.CurrentSvgDocument.BackgroundImage = SvgBackgroundImage.TianGe;
                    break;
                case Resource.Id.btBlank:
                    pop.Dismiss();
                    iParentBt.SetImageResource(Resource.Drawable.btnMiBlank);

                    SvgManager.Instance.CurrentSvgDocument.BackgroundImage = SvgBackgroundImage.None;
                    break;
                default:
                    break;
            }
            // These lines run for every click, including unmatched ids, so the surface is resynced
            // even when no background changed.
            SvgManager.Instance.CurrentSvgDocument.BackgroundImageAlign = ImageAlign.None;
            SvgManager.Instance.IsDirty = true;
            MainActivity.Instance.MainView.SyncSurface(true);
        }
    }
}
