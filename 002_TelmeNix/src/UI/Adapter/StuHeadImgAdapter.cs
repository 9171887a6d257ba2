/*
 * Shows each Student as a row with the student's icon bitmap and name, and marks a row whose
 * selecting flag is 1 with the s_bg_item background. Count, GetItem and GetItemId read straight
 * from the list passed to the constructor, with the position as the id, so the adapter reflects
 * whatever the caller's list holds.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using TelmeNix.UI.Entity;

namespace TelmeNix.UI.Adapter
{
    public class StuHeadImgAdapter:BaseAdapter
    {
        private Context context;
        private List<Student> list;
        private LayoutInflater inflater;
        public StuHeadImgAdapter(Context context,List<Student> list)
        {
            this.context = context;
            this.list = list;
            this.inflater = LayoutInflater.From(context);
        }

        public override int Count
        {
            get
            {
                return this.list.Count;
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return this.list[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A new row is inflated on every call and convertView is overwritten, so nothing from
            // a recycled row carries over.
            convertView = inflater.Inflate(Resource.Layout.stuheadimgitem,null);
            ( convertView.FindViewById(Resource.Id.siivicon) as ImageView).SetImageBitmap(list[position].getStudentIcon());
            //当为选中时，设置所在布局的背景
            LinearLayout linear = (LinearLayout)convertView.FindViewById(Resource.Id.siivlin);

            // Any selecting value other than 1 takes the else branch and clears the background.
            if (list[position].getSelecting() == 1)
            {
                linear.SetBackgroundResource(Resource.Drawable.s_bg_item);
            }
            else {
                linear.SetBackgroundDrawable(null);
            }
            (convertView.FindViewById(Resource.Id.siivstudentname) as TextView).Text=list[position].getStudentName();
            return convertView;
        }

    }
}
