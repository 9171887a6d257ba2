/*
 * Supplies grid cells for a list of ListViewbg items: a cell is inflated from the itembg layout or
 * reused from convertView, then gets a highlight background when the item's click type is 1. Its
 * image comes, in order, from the item's resource id, its bitmap, or a loading placeholder for an
 * http source. The item itself is left on the ImageView's Tag.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using TelmeNix.UI.Entity;
using TelmeNix.Utils;

namespace TelmeNix.UI.Adapter
{
	public class OfGridViewAdapterBG : BaseAdapter
	{
		private Context context;
		private List<ListViewbg> list;
		public OfGridViewAdapterBG (Context context, List<ListViewbg> list)
		{
			this.context = context;
			this.list = list;
		}
		
		public override int Count{

			get {
				
				return list.Count;
			}
		}
		
		public override Java.Lang.Object GetItem (int position)
		{
			return list [position];
		}
		public override long GetItemId (int position)
		{
			return position;
		}
		
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			// A recycled cell still carries its previous item's background, which is why both
			// branches below set it.
			if (convertView == null) {
				convertView = LayoutInflater.From (context).Inflate (Resource.Layout.itembg, null);
			}
			ImageView ivSnap = convertView.FindViewById<ImageView> (Resource.Id.ivsnap);
			if(list[position].getTypeClick() ==  1)
			{
				convertView.SetBackgroundDrawable(context.Resources.GetDrawable(Resource.Drawable.bg_item));
			}
			else
			{
				convertView.SetBackgroundDrawable(null);
			}
			if (list[position].getSourceId() >= 0) {
				ivSnap.SetImageResource(list[position].getSourceId ());
			} else if (list[position].getSourceFileNameBitmap() != null) {
				ivSnap.SetImageBitmap (list [position].getSourceFileNameBitmap ());
			} else if (list[position].getSourceFile().ToLower().StartsWith("http")) {
				string temp = list[position].getSourceFile().ToLower();
				if(temp.EndsWith(".jpg") || temp.EndsWith(".png"))
				{
					ivSnap.SetImageResource (Resource.Drawable.imgloading);
				}else
				{
					ivSnap.SetImageResource (Resource.Drawable.medialoading);
				}
			} 
			ivSnap.Tag = list[position];

			return convertView;
		}
	}
}
