/*
 * Shows a popup beside the main activity's ibshape button for picking one of nine shape tools. A
 * pick dismisses the popup, puts the shape's icon on that button, stores a state in
 * MainView.LastShapeState and finally copies it to SvgManager.Instance.CurrentOperationState. Ini
 * rebuilds the popup on every show, and its dismiss handler replays the last pick through OnClick
 * when the popup closes without a new one, falling back to the ibtSQRT button. The static oldid
 * and sameid carry that last pick across popups and instances.
 */
using System;

using Android.Content;

using Android.App;
using Android.Views;
using Android.Widget;
using TelmeNix.Utils;
using SvgLib.Framework.Enum;
using TelmeNix.UI;

namespace TelmeNix.UI.N
{
    public class ShapePopUp : Java.Lang.Object, View.IOnClickListener
    {
        private Context context;

        private ImageButton ibtRect1, ibtOval, ibtTriangle
            , ibtTriangle90, ibtTrapezoidal, ibtPARALLELOGRAM, ibtPOLYGON, ibtELLIPSE, ibtLine, iParentBt;

        private PopupWindow pop;

        private int popHeight, popWidth;
        /// <summary>
        /// Last picked button id, static so a later popup or a different instance can replay it.
        /// </summary>
        private static int oldid = 0;
        /// <summary>
        /// Lets OnClick act on a repeated id during a replay; once the dismiss handler sets it, it
        /// stays true for this instance.
        /// </summary>
        private bool dismisIn = false;

        public ShapePopUp(Context context)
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
            View view = inflator.Inflate(Resource.Layout.shapepopup, null);
            // Measures the unattached view with unspecified specs so its wrap-content height is
            // known before showing.
            GETWH(view, out popHeight, out popWidth);
            pop = new PopupWindow(view, ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, false);
            ibtRect1 = (ImageButton)view.FindViewById(Resource.Id.ibtSQRT);
            ibtOval = (ImageButton)view.FindViewById(Resource.Id.ibtOval);
            ibtTriangle = (ImageButton)view.FindViewById(Resource.Id.ibtTriangle);
            ibtTriangle90 = (ImageButton)view.FindViewById(Resource.Id.ibtTRIANGLE90);
            ibtTrapezoidal = (ImageButton)view.FindViewById(Resource.Id.ibtTRAPEZOIDAL);
            ibtPARALLELOGRAM = (ImageButton)view.FindViewById(Resource.Id.ibtPARALLELOGRAM);
            ibtPOLYGON = (ImageButton)view.FindViewById(Resource.Id.ibtPOLYGON);
            ibtELLIPSE = (ImageButton)view.FindViewById(Resource.Id.ibtELLIPSE);
            ibtLine = (ImageButton)view.FindViewById(Resource.Id.ibtLine);
            // Found on MainActivity.Instance, which must already hold ibshape when Ini runs.
            iParentBt = (ImageButton)MainActivity.Instance.FindViewById(Resource.Id.ibshape);
            ibtRect1.SetOnClickListener(this);
            ibtOval.SetOnClickListener(this);
            ibtTriangle.SetOnClickListener(this);
            ibtTriangle90.SetOnClickListener(this);
            ibtTrapezoidal.SetOnClickListener(this);
            ibtPARALLELOGRAM.SetOnClickListener(this);
            ibtPOLYGON.SetOnClickListener(this);
            ibtELLIPSE.SetOnClickListener(this);
            ibtLine.SetOnClickListener(this);
            pop.Update();
            pop.AnimationStyle = Android.Resource.Style.AnimationDialog;
            pop.SetBackgroundDrawable(new Android.Graphics.Drawables.BitmapDrawable());
            pop.OutsideTouchable = false;
            pop.Focusable = true;
            int widthPixels = WindowManagerUtils.GetScreen(context).WidthPixels;
            // Example: the user taps the ellipse button while oldid holds the triangle id; OnClick
            // sets sameid false, applies the ellipse and dismisses, so this handler only resets
            // sameid to true. If the next popup is then closed without a pick, sameid is still
            // true and the ellipse is applied again through OnClick, icon and state included.
            pop.DismissEvent += (s, e) =>
            {
                if (sameid == true)
                {
                    var view1 = view.FindViewById(oldid);
                    dismisIn = true;
                    if (view1 != null)
                        OnClick(view1);
                    else
                    {
                        // No button in this popup has oldid, so the square button is replayed; its
                        // id differs from oldid, so OnClick takes it as a new pick.
                        view1 = view.FindViewById(Resource.Id.ibtSQRT);
                        OnClick(view1);
                    }
                }
                sameid = true;
            };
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
            // With a 48-high button and a 96-high popup, yoff = (-48 - 96) / 2 = -72, so the
            // popup's top sits 24 above the button and both middles line up; the 2 moves it clear
            // of the button's right edge.
            pop.ShowAsDropDown(iParentBt, iParentBt.Width + 2, (-iParentBt.Height - popHeight) / 2);
        }
        public void OnClick(View v)
        {
            // A tap on the already-picked button returns at once with the popup still open; only a
            // replay from the dismiss handler, with dismisIn set, goes on.
            if (v.Id == oldid)
            {
                sameid = true;
                if (dismisIn == false)
                    return;
            }
            else
                sameid = false;
            oldid = v.Id;

            // Each case here dismisses the popup first, which raises the dismiss handler while
            // sameid is already false from a new pick.
            switch (v.Id)
            {
                case Resource.Id.ibtSQRT:
                    {
                        pop.Dismiss();
                        iParentBt.SetImageResource(Resource.Drawable.icon_square);
                        MainActivity.Instance.MainView.LastShapeState = OperationState.STATE_RECT;


                        break;
                    }
                case Resource.Id.ibtOval:
                    {
                        pop.Dismiss();
                        iParentBt.SetImageResource(Resource.Drawable.icon_contour);
                        MainActivity.Instance.MainView.LastShapeState = OperationState.STATE_RECT;


                        break;
                    }
                case Resource.Id.ibtTriangle:
                    {
                        pop.Dismiss();
                        iParentBt.SetImageResource(Resource.Drawable.icon_trianglee);
                        MainActivity.Instance.MainView.LastShapeState = OperationState.STATE_TRIANGLE;

                        break;
                    }
                case Resource.Id.ibtTRIANGLE90:
                    {
                        pop.Dismiss();
                        iParentBt.SetImageResource(Resource.Drawable.icon_right_sangle);
                        MainActivity.Instance.MainView.LastShapeState = OperationState.STATE_RIGHT_ANGLED_TRIANGLE;


                        break;
                    }
                case Resource.Id.ibtTRAPEZOIDAL:
                    {
                        pop.Dismiss();
                        iParentBt.SetImageResource(Resource.Drawable.icon_scalene);
                        MainActivity.Instance.MainView.LastShapeState = OperationState.STATE_TRAPEZIA;

                        break;
                    }
                case Resource.Id.ibtELLIPSE:
                    {
                        pop.Dismiss();
                        iParentBt.SetImageResource(Resource.Drawable.icon_ellipse);
                        MainActivity.Instance.MainView.LastShapeState = OperationState.STATE_ELLIPSE;

                        break;
                    }
                case Resource.Id.ibtLine:
                    {
                        pop.Dismiss();
                        iParentBt.SetImageResource(Resource.Drawable.icon_undline);
                        MainActivity.Instance.MainView.LastShapeState = OperationState.STATE_LINE;

                        break;
                    }
                case Resource.Id.ibtPARALLELOGRAM:
                    {
                        pop.Dismiss();
                        iParentBt.SetImageResource(Resource.Drawable.icon_parallelogram);
                        MainActivity.Instance.MainView.LastShapeState = OperationState.STATE_PARALLELOGRAM;

                        break;
                    }
                case Resource.Id.ibtPOLYGON:
                    {
                        pop.Dismiss();
                        iParentBt.SetImageResource(Resource.Drawable.icon_pentagon);
                        MainActivity.Instance.MainView.LastShapeState = OperationState.STATE_POLYGON;

                        break;
                    }

            }
            // Runs for any id that gets past the early return and copies whatever LastShapeState
            // holds, so an id no case handles re-applies the previous shape state.
            SvgLib.SvgManager.Instance.CurrentOperationState = MainActivity.Instance.MainView.LastShapeState;
        }
        /// <summary>
        /// Starts true so the first close of a popup, even before any pick, triggers a replay.
        /// </summary>
        private static bool sameid = true;
    }
}
