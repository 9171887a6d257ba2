/*
 * Shows each StuShareData entry as a row with its thumbnail and student name, and highlights the
 * row for the student currently chosen in the main activity's group share view. The adapter reads
 * the list it was given directly and uses the position as the item id.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using TelmeNix.UI.Entity;

namespace TelmeNix.UI.Adapter
{
    //学生共享数据的adapter
    public class StuShareDataAdapter : BaseAdapter
    {
        private Context context;
        private List<StuShareData> list;
        private LayoutInflater inflater;
        public StuShareDataAdapter (Context context,List<StuShareData> list)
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
            return list[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Rows are always freshly inflated, which is why the highlight needs no branch that
            // clears it.
            convertView = inflater.Inflate(Resource.Layout.studentsharedataitem,null);

            TextView tv = (TextView)convertView.FindViewById(Resource.Id.ssdivstudentname);
            LinearLayout linear = (LinearLayout)convertView.FindViewById(Resource.Id.ssdivlin);
            // Needs MainActivity.Instance.groupShareData to be a GroupShareDataView with
            // currentStudent set; otherwise the as-cast gives null and this line throws. The match
            // is a plain case-sensitive string compare, so every row carrying the same name is
            // highlighted.
            if (((MainActivity.Instance.groupShareData as GroupShareDataView).currentStudent.StudentName == list[position].getStudentName()))
            {
                linear.SetBackgroundResource(Resource.Drawable.ssdataitembg);
            }
            (convertView.FindViewById(Resource.Id.ssdiviicstuthumbnail) as ImageView).SetImageBitmap(list[position].getThumbnail());
            tv.Text = list[position].getStudentName();
            return convertView;
        }
    }
}
