/*
 * Forwards each of three view constructors unchanged to DragGridView and adds no behaviour of its
 * own, so layouts can use this type name.
 */
using Android.Content;
using SvgLib;

namespace TelmeNix.UI
{
    public class MyGridView : DragGridView
    {
        public MyGridView(Context context, Android.Util.IAttributeSet attrs)
            : base(context, attrs)
        {

        }

        public MyGridView(Context context)
            : base(context)
        {

        }

        public MyGridView(Context context, Android.Util.IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {

        }
    }
}
