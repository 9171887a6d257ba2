using System.Collections;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using SvgLib;
using TelmeNix;

namespace TelmeNix.UI.Adapter
{
    /// <summary>
    /// Grid of student shares; entries are appended only through AddShare and are never removed
    /// here.
    /// </summary>
    public class ShareAdapter : BaseAdapter
    {

        private Context mContext;
        private LayoutInflater mLayoutInflater;
        /// <summary>
        /// Non-generic list, so every entry is cast to SvgManager.StudentShare on read.
        /// </summary>
        private ArrayList mListShares = new ArrayList();
    

        public ShareAdapter(Context context)
        {
            mLayoutInflater = LayoutInflater.From(context);
            mContext = context;
        }

        // Add one share to view
        public void AddShare(SvgManager.StudentShare share)
        {
            mListShares.Add(share);
            NotifyDataSetChanged();
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // The cast needs StudentShare to be a Java.Lang.Object.
            return (Java.Lang.Object)mListShares[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get
            {
                return mListShares.Count;
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var share = (SvgManager.StudentShare)mListShares[position];
            if (convertView == null)
            {
                // Inflate view from xml file
                convertView = mLayoutInflater.Inflate(Resource.Layout.share, null);
            }

            var imageView = convertView.FindViewById<ImageView>(Resource.Id.iconStudentShare);
            imageView.SetImageBitmap(share.ShareBitmap);

            // Add long click event handler
            imageView.LongClick -= ShareView_LongClick;
            // Removing the handler first keeps a recycled view from holding two subscriptions,
            // which would start two drags per long press.
            imageView.LongClick += ShareView_LongClick;
            // The long click handler reads the share back from this tag, so it must be set on
            // every bind.
            imageView.Tag = share;

            var txtView = convertView.FindViewById<TextView>(Resource.Id.txtStudentShare);
            txtView.Text = share.StudentName;

            return convertView;
        }

        // Long click event handler
        private void ShareView_LongClick(object sender, View.LongClickEventArgs e)
        {

            var shareView = (View)sender;
            var share = (SvgManager.StudentShare)shareView.Tag;
            // This item is built but never placed in the drag data.
            var item = new ClipData.Item(share.ShareContent);
            // The drag carries the share content as plain text under the label "TRACEBoard"; a
            // drop target reads the text from the clip.
            ClipData dragData = ClipData.NewPlainText("TRACEBoard", share.ShareContent);

            // Create the DragShadowBuilder
            var myShadow = new MyDragShadowBuilder(shareView);

            // Null local state and zero flags: the drop side gets only the clip data.
            shareView.StartDrag(dragData, myShadow, null, 0);
            
        }

        // Define a custom View.DragShadowBuilder
        private class MyDragShadowBuilder : View.DragShadowBuilder
        {
            /// <summary>
            /// Static, so every builder instance shares and replaces the same drawable.
            /// </summary>
            private static Drawable shadow;
            public MyDragShadowBuilder(View v)
            : base(v)
            {
                // Creates a draggable image that will fill the Canvas provided by the system.
                shadow = new ColorDrawable(Color.LightGray);
            }

            // Defines a callback that sends the drag shadow dimensions and touch point back to the system.
            public override void OnProvideShadowMetrics(Point shadowSize, Point shadowTouchPoint)
            {
                int width, height;

                // Size & Position
                width = View.Width/2;
                // The shadow is half the view size, touched at its centre; a 200 x 120 view gives
                // a 100 x 60 shadow held at (50, 30).
                height = View.Height /2;
                shadow.SetBounds(0, 0, width, height);
                shadowSize.Set(width,height );
                shadowTouchPoint.Set(width/2, height/2 );

            }

            // Defines a callback that draws the drag shadow in a Canvas that the system constructs
            // from the dimensions passed in onProvideShadowMetrics.
            public override void OnDrawShadow(Canvas canvas)
            {
                // Draws the ColorDrawable in the Canvas passed in from the system.
                shadow.Draw(canvas);
            }
        }
    }
}
