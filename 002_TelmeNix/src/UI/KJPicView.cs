/*
 * Shows a sliding panel of course files: a one-row grid of thumbnails, a large preview that is
 * either an image or a web view, and a handle. NotifyIntent refills the grid from the files passed
 * to MainActivity. A grid click highlights the item, picks the preview and stores the item in
 * image_show.Tag. A touch on the preview then drags a 220 px floating copy in its own window, and
 * a release far enough away reports the point and bitmap to the drop listener. Handle drags are
 * reported to the constructor's Handler, and double taps toggle full screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;

using SvgLib;

using TelmeNix.UI.Adapter;
using TelmeNix.UI.Entity;
using TelmeNix.MyView;
using Java.Lang;
using TelmeNix.Utils;

namespace TelmeNix.UI
{
    public class KJPicView : GuideLayout
    {
        /// <summary>
        /// Receives handle drag offsets. It is assigned only after the base constructor has already
        /// run InitWMAddView.
        /// </summary>
        private Handler handler;

        private int DRAGPOSITION;
        private ImageView dragImageView;
        private IWindowManager windowManager;
        private WindowManagerLayoutParams windowParams;

        private GridView gridView_kejian;

        /// <summary>
        /// Shared with the grid adapter and edited in place, so the adapter sees changes after
        /// NotifyDataSetChanged.
        /// </summary>
        public List<ListViewbg> list;
        private ImageView image_show;
        private WebShowView web_show;
        /// <summary>
        /// Xstart is the last handle X seen during a drag, and Xdown is the X where that drag
        /// began.
        /// </summary>
        private float Xstart;
        private float Xdown;
        /// <summary>
        /// Stores where the preview touch began, to tell a tap from a drag.
        /// </summary>
        private float XshowDown;
        private float YshowDown;

        private OfGridViewAdapterBG gridViewAdapter;

        /// <summary>
        /// This is a separate field from the base class's private handle, though both are looked up
        /// by the same id.
        /// </summary>
        public ImageView handle;

        public KJPicView(Context context, IAttributeSet attrs, Handler handler)
            : base(context, attrs, 0)
        {
            this.handler = handler;
        }

        public KJPicView(Context context, Handler handler)
            : base(context, null, 0)
        {
            this.handler = handler;
        }

        public KJPicView(Context context, IAttributeSet attrs, int defStyle, Handler handler)
            : base(context, attrs, defStyle)
        {
            this.handler = handler;
        }

        public override void InitWMAddView(Context context)
        {
            // With this view as the root, the inflated layout is attached to it and Inflate
            // returns this view, so addView is the panel itself.
            addView = LayoutInflater.From(context).Inflate(Resource.Layout.kejian_view, this);
            mainView = addView.FindViewById(Resource.Id.body_layout);
            // Starts hidden. ShowAnimator makes it visible when the slide-in runs.
            mainView.Visibility = ViewStates.Gone;
            handle = (ImageView)addView.FindViewById(Resource.Id.handle);
            // Init must run before AddListener, which hooks events onto the views that Init looks
            // up.
            Init();
            AddListener();
        }

        public void NotifyIntent()
        {
            foreach (ListViewbg listBg in list)
            {
                if (listBg.getSourceFileNameBitmap() != null)
                {
                    listBg.getSourceFileNameBitmap().Dispose();
                }
            }
            list.Clear();

            // Only a probe intent fills the list. Any other intent type leaves the grid empty.
            if (MainActivity.Instance.IntentType == MainActivity.IntentType_Probe)
            {
                if (MainActivity.Instance.IntentProbe_Argument_Files != null)
                {
                    foreach (var file in MainActivity.Instance.IntentProbe_Argument_Files)
                    {
                        list.Add(new ListViewbg(0, file));
                    }
                }

            }
            gridViewAdapter.NotifyDataSetChanged();
            // One column per item, in a single row. The width is count × (220 column + 6 spacing),
            // so 3 files give 678 px and no files give 0.
            LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(list.Count * (220 + 6), LinearLayout.LayoutParams.WrapContent);
            gridView_kejian.LayoutParameters = layoutParams;
            gridView_kejian.SetColumnWidth(220);
            gridView_kejian.SetHorizontalSpacing(6);
            gridView_kejian.StretchMode = StretchMode.NoStretch;
            gridView_kejian.SetNumColumns(list.Count);
            gridView_kejian.SetGravity(GravityFlags.Center);
            gridView_kejian.RequestLayout();
        }

        private void Init()
        {
            image_show = (ImageView)FindViewById(Resource.Id.image_show);
            image_show.Touch += image_show_Touch;
            web_show = (WebShowView)FindViewById(Resource.Id.web_show);
            gridView_kejian = (GridView)FindViewById(Resource.Id.gridview_kejian);

            list = new List<ListViewbg>();
            gridViewAdapter = new OfGridViewAdapterBG(this.Context, list);
            gridView_kejian.Adapter = gridViewAdapter;
        }

        private void image_show_Touch(object sender, View.TouchEventArgs e)
        {
            // The image's own touch handling still runs, so a tap reaches image_show_Click; only
            // a release that drops the image, and closes the panel, is kept from it.
            e.Handled = false;
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    XshowDown = e.Event.RawX;
                    YshowDown = e.Event.RawY;
                    // Offsetting by 110, half of the 220 px floating image, centres it under the
                    // finger. Until a grid item is chosen there is no image to drag.
                    if (image_show.Tag != null)
                        startDrag((int)(e.Event.RawX) - 110, (int)(e.Event.RawY) - 110);
                    break;
                case MotionEventActions.Move:
                    if (dragImageView != null)
                        onDrag((int)(e.Event.RawX) - 110, (int)(e.Event.RawY) - 110);
                    break;
                case MotionEventActions.Up:
                    if (dragImageView != null)
                    {
                        // The floating image is removed before the drop is reported. onDrop uses
                        // the raw, uncentred touch point. Less than 10 px of travel is a tap, which
                        // drops nothing.
                        stopDrag();
                        if (System.Math.Abs(XshowDown - e.Event.RawX) >= 10 || System.Math.Abs(YshowDown - e.Event.RawY) >= 10)
                        {
                            e.Handled = true;
                            onDrop((int)(e.Event.RawX), (int)(e.Event.RawY));
                        }
                    }
                    break;
                case MotionEventActions.Cancel:
                    stopDrag();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Moves the floating copy to the centred point at 80% opacity. A call with no drag in
        /// progress is ignored.
        /// </summary>
        private void onDrag(int x, int y)
        {
            if (dragImageView != null)
            {
                windowParams.Alpha = 0.8f;
                windowParams.X = x;
                windowParams.Y = y;
                windowManager.UpdateViewLayout(dragImageView, windowParams);
            }
        }

        /// <summary>
        /// Receives the drop point in raw screen pixels together with the dragged bitmap. Drops
        /// come both from the preview drag and from the web view's own drag.
        /// </summary>
        public interface IDocumentDragDropListenter
        {
            void OnDocumentDragDrop(int x, int y, Bitmap bmp);
        }

        private IDocumentDragDropListenter stopDragListenter;

        /// <summary>
        /// Only one listener is kept. A later call replaces it, and null stops drop reports.
        /// </summary>
        public void SetOnStopDragListenter(IDocumentDragDropListenter dragDropListenter)
        {
            stopDragListenter = dragDropListenter;
        }

        private void onDrop(int x, int y)
        {
            // Tag holds the item chosen last in the grid. Its bitmap may be null, either for a
            // resource item or for an image that is still downloading.
            ListViewbg bg = (ListViewbg)image_show.Tag;
            if (null != stopDragListenter)
            {
                stopDragListenter.OnDocumentDragDrop(x, y, bg.getSourceFileNameBitmap());
            }
        }

        /// <summary>
        /// Builds a 220 × 220 drag shadow from the tagged item's bitmap, held under the finger at
        /// its centre, (110, 110).
        /// </summary>
        private class MyDragShadowBuilder : View.DragShadowBuilder
        {
            /// <summary>
            /// This field is static, so each new builder replaces the drawable that every instance
            /// draws.
            /// </summary>
            private static Drawable shadow;

            public MyDragShadowBuilder(View v)
                : base(v)
            {
                shadow = new BitmapDrawable(((ListViewbg)v.Tag).getSourceFileNameBitmap());
            }

            public override void OnProvideShadowMetrics(Point shadowSize, Point shadowTouchPoint)
            {
                var width = 220;
                var height = 220;
                shadow.SetBounds(0, 0, width, height);
                shadowSize.Set(width, height);
                shadowTouchPoint.Set(width / 2, height / 2);
            }

            public override void OnDrawShadow(Canvas canvas)
            {
                shadow.Draw(canvas);
            }
        }

        /// <summary>
        /// Removes and releases the floating copy and clears the field, so later Move and Up events
        /// skip drag handling. It does nothing when no drag is active.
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

        private void startDrag(int x, int y)
        {
            // The window settings are built once, on the first drag, and reused after that. The
            // window manager is fetched along with them.
            if (windowManager == null)
            {
                windowParams = new WindowManagerLayoutParams();
                windowParams.Gravity = GravityFlags.Left | GravityFlags.Top;
                windowParams.Height = ViewGroup.LayoutParams.WrapContent;
                windowParams.Width = ViewGroup.LayoutParams.WrapContent;
                // The window is not focusable and not touchable, so touches keep going to
                // image_show, which goes on receiving the Move and Up events.
                windowParams.Flags = WindowManagerFlags.NotFocusable | WindowManagerFlags.NotTouchable | WindowManagerFlags.KeepScreenOn | WindowManagerFlags.LayoutInScreen;
                windowParams.Format = Android.Graphics.Format.Translucent;
                windowParams.WindowAnimations = 0;
                windowParams.Type = WindowManagerTypes.SystemAlert;
                windowManager = Context.GetSystemService("window").JavaCast<IWindowManager>();
            }

            windowParams.X = x;
            windowParams.Y = y;
            // A fixed 220 px size replaces the wrap-content defaults and matches the 110 px offset
            // that the caller applies.
            windowParams.Width = 220;
            windowParams.Height = 220;
            ImageView imageView = new ImageView(Context);
            imageView.SetImageBitmap(((ListViewbg)image_show.Tag).getSourceFileNameBitmap());
            windowManager.AddView(imageView, windowParams);
            dragImageView = imageView;
        }

        private void gridView_kejian_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Clears every item's click flag and marks the chosen item with 1, so the adapter
            // redraws the highlight after NotifyDataSetChanged.
            foreach (ListViewbg lv in list)
            {
                lv.setTypeClick(0);
            }
            ListViewbg cur = list[e.Position];
            cur.setTypeClick(1);
            gridViewAdapter.NotifyDataSetChanged();
            // The preview is chosen in this order. A resource id of 0 or more shows the drawable.
            // Otherwise a loaded bitmap is shown. Otherwise an http URL ending in .jpg or .png
            // shows the placeholder while its download is pending, and any other http URL, such as
            // one ending in .html, opens in the web view. A local file that did not decode changes
            // only the tag.
            if (list[e.Position].getSourceId() >= 0)
            {
                image_show.SetImageDrawable(this.Resources.GetDrawable(list[e.Position].getSourceId()));
                web_show.Visibility = ViewStates.Gone;
                web_show.RequestLayout();
                image_show.Visibility = ViewStates.Visible;
                image_show.RequestLayout();
            }
            else if (list[e.Position].getSourceFileNameBitmap() != null)
            {
                image_show.SetImageBitmap(list[e.Position].getSourceFileNameBitmap());
                web_show.Visibility = ViewStates.Gone;
                web_show.RequestLayout();
                image_show.Visibility = ViewStates.Visible;
                image_show.RequestLayout();
            }
            else if (list[e.Position].getSourceFile().ToLower().StartsWith("http"))
            {
                // The URL is lower-cased only for the extension test. The web view receives the
                // URL as stored.
                var url = list[e.Position].getSourceFile().ToLower();
                if (url.EndsWith(".jpg") || url.EndsWith(".png"))
                {
                    image_show.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.kejian_view_defaultpic));
                    web_show.Visibility = ViewStates.Gone;
                    web_show.RequestLayout();
                    image_show.Visibility = ViewStates.Visible;
                    image_show.RequestLayout();
                }
                else
                {
                    image_show.Visibility = ViewStates.Gone;
                    image_show.RequestLayout();
                    web_show.Visibility = ViewStates.Visible;
                    web_show.RequestLayout();
                    web_show.OpenURL(list[e.Position].getSourceFile());
                }
            }
            // Set last, so the next drag and drop use this item whichever branch ran.
            image_show.Tag = cur;
        }

        private void handle_Touch(object sender, View.TouchEventArgs e)
        {
            MotionEventActions action = e.Event.Action;
            switch (action)
            {
                case MotionEventActions.Down:
                    Xstart = e.Event.RawX;
                    Xdown = e.Event.RawX;
                    break;
                case MotionEventActions.Move:
                    // A positive offX means the finger moved left since the last event. Moving
                    // from X 300 to 290 sends What 0 with Arg1 10. A move to the right sends What
                    // 1 with a negative or zero Arg1.
                    float offX = Xstart - e.Event.RawX;
                    Xstart = e.Event.RawX;
                    if (offX > 0)
                    {
                        Message message = handler.ObtainMessage();
                        message.What = 0;
                        message.Arg1 = (int)offX;
                        handler.SendMessage(message);
                    }
                    else
                    {
                        Message message = handler.ObtainMessage();
                        message.What = 1;
                        message.Arg1 = (int)offX;
                        handler.SendMessage(message);
                    }
                    break;
                case MotionEventActions.Up:
                    // Less than 10 px between press and release counts as a tap and closes the
                    // panel. After a real drag, a visible web view is laid out again.
                    if (System.Math.Abs(Xdown - e.Event.RawX) < 10)
                        CloseRightView();
                    else if (web_show.Visibility == ViewStates.Visible)
                        web_show.Relayout();
                    break;
            }

        }

        /// <summary>
        /// Starts at construction time. Each preview click measures against the click before it.
        /// </summary>
        private long click_time = JavaSystem.CurrentTimeMillis();

        private void AddListener()
        {
            gridView_kejian.ItemClick += gridView_kejian_ItemClick;
            handle.Touch += handle_Touch;
            image_show.Click += image_show_Click;
            // Double taps on the web view and on the preview both toggle full screen.
            web_show.SetDoubleClickHandler(new WebShowView.OnDoubleClickDelegate(() =>
            {
                ToggleFullScreen();
            }));
            // Drops from inside the web view go to the same listener, with their coordinates
            // truncated to int.
            web_show.OnDragDrop = new MyWebView.OnDragDropDelegate((x, y, bmp) => {
                if (null != stopDragListenter)
                {
                    stopDragListenter.OnDocumentDragDrop((int)x, (int)y, bmp);
                }
            });
        }

        private void image_show_Click(object sender, EventArgs e)
        {
            // Two clicks less than 600 ms apart count as a double tap. The time is updated on
            // every click, so a quick third click pairs with the second.
            var time = JavaSystem.CurrentTimeMillis() - click_time;
            click_time = JavaSystem.CurrentTimeMillis();
            if (time < 600)
            {
                ToggleFullScreen();
            }
        }

        /// <summary>
        /// False while the panel has its normal half-screen size.
        /// </summary>
        bool bFullScreen = false;
        void ToggleFullScreen()
        {
            // Leaving full screen shows the handle and the grid strip again and restores the 220
            // px bottom margin below the preview. The window goes back to half the screen width at
            // full height, for example 960 px on a screen 1920 px wide.
            if (bFullScreen)
            {
                handle.Visibility = ViewStates.Visible;
                ((ViewGroup.MarginLayoutParams)addView.FindViewById(Resource.Id.show_image).LayoutParameters).BottomMargin = 220;
                addView.FindViewById(Resource.Id.kejian).Visibility = ViewStates.Visible;
                var wManagerParams = MainActivity.Instance.LocalWindowManagerInstance.GetWindowManagerParams(Context);
                wManagerParams.X = 0;
                wManagerParams.Y = 0;
                wManagerParams.Width = WindowManagerUtils.GetScreen(Context).WidthPixels / 2;
                wManagerParams.Height = WindowManagerUtils.GetScreen(Context).HeightPixels;
                MainActivity.Instance.LocalWindowManagerInstance.UpdateView(this, wManagerParams);
                this.RequestLayout();
            }
            else
            {
                // Entering full screen hides the handle and the grid, removes the margin, and
                // stretches the window over the whole screen from the top-left corner.
                handle.Visibility = ViewStates.Gone;
                ((ViewGroup.MarginLayoutParams)addView.FindViewById(Resource.Id.show_image).LayoutParameters).BottomMargin = 0;
                addView.FindViewById(Resource.Id.kejian).Visibility = ViewStates.Gone;
                var wManagerParams = MainActivity.Instance.LocalWindowManagerInstance.GetWindowManagerParams(Context);
                wManagerParams.X = 0;
                wManagerParams.Y = 0;
                wManagerParams.Width = WindowManagerUtils.GetScreen(Context).WidthPixels;
                wManagerParams.Height = WindowManagerUtils.GetScreen(Context).HeightPixels;
                MainActivity.Instance.LocalWindowManagerInstance.UpdateView(this, wManagerParams);
                this.RequestLayout();
            }
            // The flag flips after the layout change, so the next call takes the other branch.
            bFullScreen = !bFullScreen;
        }

        public override void OpenSetView()
        {
            // Opens the panel through the base show path with the large-width flag set.
            SendMessageWidth(true);
        }
    }
}
