/*
 * Shows a popup beside the main activity's ibpen button for picking one of three stroke widths or
 * eight stroke colours, which are written to SvgLib.SvgManager.Instance before
 * MainView.OnPen(false) is called. Ini builds a fresh popup on every show and hooks its dismiss
 * event: when the popup closes without a new pick, the last pick is replayed through OnClick, or
 * black if no button in the popup has the remembered id. OnClick and that handler coordinate
 * through the static oldid and sameid and the per-instance dismisIn flag.
 */
using System;
using Android.Views;
using Android.Widget;

using Android.Content;

using Android.App;
using TelmeNix.Utils;

using DrawingColor = System.Drawing.Color;

namespace TelmeNix.UI.N
{
    /// <summary>
    /// Pen size and colour picker; like the shape picker, it remembers the last pick in static
    /// oldid and sameid, but only one id is kept, so a size pick replaces the remembered colour and
    /// the other way round.
    /// </summary>
    public class PenPopUp : Java.Lang.Object, View.IOnClickListener
    {
        private Context context;

        private ImageButton ibtBig, ibtMiddle, ibtSmall, iParentBt,
            ibtRed, ibtOrange, ibtYellow, ibtGreen, ibtCyan, ibtBlue,
            ibtPurple, ibtBlack;

        private PopupWindow pop;
        private int popHeight, popWidth;
        /// <summary>
        /// Id of the last button picked, shared by every PenPopUp instance; 0 until the first pick.
        /// </summary>
        private static int oldid = 0;
        /// <summary>
        /// Set true by the dismiss handler before a replay so OnClick does not ignore the repeated
        /// id; nothing sets it back to false on this instance.
        /// </summary>
        private bool dismisIn = false;

        public PenPopUp(Context context)
        {
            this.context = context;
        }

        public void showPopUpWindow(View v)
        {
            Ini();
            pop.ShowAsDropDown(v, v.Width, -v.Height);
        }

        void Ini()
        {
            LayoutInflater inflator = LayoutInflater.From(context);
            View view = inflator.Inflate(Resource.Layout.penpopup, null);
            // Measured before the window is built; popHeight drives the centring in
            // showPopUpAtLocation.
            GETWH(view, out popHeight, out popWidth);

            pop = new PopupWindow(view, ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, false);


            ibtBig = (ImageButton)view.FindViewById(Resource.Id.ibtBig);
            ibtMiddle = (ImageButton)view.FindViewById(Resource.Id.ibtMiddle);
            ibtSmall = (ImageButton)view.FindViewById(Resource.Id.ibtSmall);
            ibtRed = (ImageButton)view.FindViewById(Resource.Id.ibtRed);
            ibtOrange = (ImageButton)view.FindViewById(Resource.Id.ibtOrange);
            ibtYellow = (ImageButton)view.FindViewById(Resource.Id.ibtYellow);
            ibtGreen = (ImageButton)view.FindViewById(Resource.Id.ibtGreen);
            ibtCyan = (ImageButton)view.FindViewById(Resource.Id.ibtCyan);
            ibtBlue = (ImageButton)view.FindViewById(Resource.Id.ibtBlue);
            ibtPurple = (ImageButton)view.FindViewById(Resource.Id.ibtPurple);
            ibtBlack = (ImageButton)view.FindViewById(Resource.Id.ibtBlack);
            iParentBt = (ImageButton)MainActivity.Instance.FindViewById(Resource.Id.ibpen);

            ibtBig.SetOnClickListener(this);
            ibtMiddle.SetOnClickListener(this);
            ibtSmall.SetOnClickListener(this);
            ibtRed.SetOnClickListener(this);
            ibtOrange.SetOnClickListener(this);
            ibtYellow.SetOnClickListener(this);
            ibtGreen.SetOnClickListener(this);
            ibtCyan.SetOnClickListener(this);
            ibtBlue.SetOnClickListener(this);
            ibtPurple.SetOnClickListener(this);
            ibtBlack.SetOnClickListener(this);

            pop.Update();
            pop.AnimationStyle = Android.Resource.Style.AnimationDialog;
            pop.SetBackgroundDrawable(new Android.Graphics.Drawables.BitmapDrawable());
            pop.OutsideTouchable = false;
            pop.Focusable = true;

            int widthPixels = WindowManagerUtils.GetScreen(context).WidthPixels;
            // Trace of a fresh pick: OnClick sees a new id, sets sameid false and calls Dismiss,
            // so this handler skips the replay and sets sameid back to true. If the popup is
            // closed any other way, sameid is still true from the last close, and the last pick is
            // applied again.
            pop.DismissEvent += (s, e) =>
            {
                if (sameid == true)
                {
                    // oldid may come from a button of an earlier inflation; looking it up in this
                    // popup's view gives the matching button here, or null when none has that id.
                    var view1 = view.FindViewById(oldid);
                    dismisIn = true;
                    if (view1 != null)
                        OnClick(view1);
                    else
                    {
                        // With no match, black is replayed; its id differs from oldid, so OnClick
                        // records black as the new pick and applies it.
                        view1 = view.FindViewById(Resource.Id.ibtBlack);
                        OnClick(view1);
                    }
                }
                sameid = true;
            };
        }

        void GETWH(View view, out int oheight, out int owidth)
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
            // The y offset (-buttonHeight - popHeight) / 2 puts the popup's middle level with the
            // button's middle, and the +2 moves it two pixels right of the button.
            pop.ShowAsDropDown(iParentBt, iParentBt.Width + 2, (-iParentBt.Height - popHeight) / 2);//显示在布局位置

        }
        public void OnClick(View v)
        {
            // Tapping the button already picked leaves the popup open and changes nothing, unless
            // dismisIn is set, in which case the pick is applied again.
            if (v.Id == oldid)
            {
                sameid = true;
                if (dismisIn == false)
                    return;
            }
            else
                sameid = false;
            // Any id passed in is stored, even one the switch below does not handle.
            oldid = v.Id;
            switch (v.Id)
            {
                case Resource.Id.ibtBig:
                    {
                        pop.Dismiss();
                        SvgLib.SvgManager.Instance.StrokeWidth = 10f;
                        break;
                    }
                case Resource.Id.ibtMiddle:
                    {
                        pop.Dismiss();
                        SvgLib.SvgManager.Instance.StrokeWidth = 6f;
                        break;
                    }
                case Resource.Id.ibtSmall:
                    {
                        pop.Dismiss();
                        SvgLib.SvgManager.Instance.StrokeWidth = 2f;
                        break;
                    }
                case Resource.Id.ibtBlack:
                    {
                        pop.Dismiss();
                        SvgLib.SvgManager.Instance.StrokeColor = DrawingColor.Black;

                        break;
                    }

                case Resource.Id.ibtBlue:
                    {
                        pop.Dismiss();
                        SvgLib.SvgManager.Instance.StrokeColor = DrawingColor.Blue;

                        break;
                    }
                case Resource.Id.ibtRed:
                    {
                        pop.Dismiss();
                        SvgLib.SvgManager.Instance.StrokeColor = DrawingColor.Red;

                        break;
                    }
                case Resource.Id.ibtOrange:
                    {
                        pop.Dismiss();
                        SvgLib.SvgManager.Instance.StrokeColor = DrawingColor.Orange;
                        break;
                    }
                case Resource.Id.ibtYellow:
                    {
                        pop.Dismiss();
                        SvgLib.SvgManager.Instance.StrokeColor = DrawingColor.Yellow;

                        break;
                    }
                case Resource.Id.ibtGreen:
                    {
                        pop.Dismiss();
                        SvgLib.SvgManager.Instance.StrokeColor = DrawingColor.Green;

                        break;
                    }
                case Resource.Id.ibtCyan:
                    {
                        pop.Dismiss();
                        SvgLib.SvgManager.Instance.StrokeColor = DrawingColor.Cyan;

                        break;
                    }
                case Resource.Id.ibtPurple:
                    {
                        pop.Dismiss();
                        SvgLib.SvgManager.Instance.StrokeColor = DrawingColor.Purple;

                        break;
                    }

            }
            // Runs for every id that gets past the early return, handled by the switch or not.
            MainActivity.Instance.MainView.OnPen(false);

        }
        /// <summary>
        /// Shared across instances; starts true so even the first close of a popup, before any
        /// pick, triggers a replay.
        /// </summary>
        private static bool sameid = true;
    }
}
