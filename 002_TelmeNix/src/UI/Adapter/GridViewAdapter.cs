/*
 * Adapts a list of drawable resource ids to a grid, with one image cell per id. Count, items and
 * ids all come straight from the list and its positions, so a change to the list shows only after
 * the owner refreshes the grid.
 */
using Java.Lang;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace TelmeNix.UI.Adapter
{
    public class GridViewAdapter : BaseAdapter
    {
        private Context context;
        private List<int> list;

        public GridViewAdapter(Context context, List<int> list)
        {
            this.context = context;
            this.list = list;
        }

        public override int Count
        {
            get
            {
                return list.Count;
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return (Java.Lang.Integer)list[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Each call inflates a new item view, with no parent passed, and sets its image from
            // the resource id at this position.
            convertView = LayoutInflater.From(this.context).Inflate(Resource.Layout.kejian_view_item, null);
            ((ImageView)convertView.FindViewById(Resource.Id.image_kejian_item)).SetImageResource(list[position]);
            return convertView;
        }
    }
}
