// Stand-in for the Android platform API (Mono.Android): adapters and the views that show them (ListView, GridView), with item clicks and item context menus.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum StretchMode { NoStretch = 0, StretchColumnWidth = 2 }

    public interface IAdapter : Runtime.IJavaObject
    {
        int Count { get; }
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter { }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        internal event Action Changed;

        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public abstract class AdapterView : ViewGroup
    {
        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(View view, int position, long id)
            {
                View = view; Position = position; Id = id;
            }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class AdapterContextMenuInfo : Java.Lang.Object, IContextMenuContextMenuInfo
        {
            /// <summary>
            /// Only the position is carried here, while Android's menu info also gives the target
            /// view and the item id.
            /// </summary>
            internal AdapterContextMenuInfo(int position) { Position = position; }

            public int Position;
        }

        protected AdapterView(Context context) : base(context) { }

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        /// <summary>
        /// This is always 0 here, because every item is a child. In Android it is the position of
        /// the first row on screen after scrolling.
        /// </summary>
        public virtual int FirstVisiblePosition => 0;

        public virtual int PointToPosition(int x, int y)
        {
            for (int i = Children.Count - 1; i >= 0; i--)
            {
                var c = Children[i];
                if (c.Visibility == ViewStates.Visible && x >= c.Left && x < c.Left + c.Width && y >= c.Top && y < c.Top + c.Height) return FirstVisiblePosition + i;
            }
            return -1;
        }

        public virtual bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null) return false;
            ItemClick(this, new ItemClickEventArgs(view, position, id));
            return true;
        }
    }

    // Every item of the adapter is a child, laid out in rows of Columns cells.
    public abstract class AbsListView : AdapterView
    {
        IListAdapter mAdapter;
        bool mDataChanged;
        int mMotionPosition = -1;
        bool mLongPressed;
        Java.Lang.Runnable mLongPress;

        protected AbsListView(Context context) : base(context) { }

        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public virtual IListAdapter Adapter
        {
            get => mAdapter;
            set
            {
                if (mAdapter is BaseAdapter old) old.Changed -= DataChanged;
                mAdapter = value;
                if (value is BaseAdapter b) b.Changed += DataChanged;
                DataChanged();
            }
        }

        void DataChanged()
        {
            mDataChanged = true;
            RequestLayout();
        }

        // Each row asks the adapter for its view, handing back the view that stood at that position before.
        void Populate()
        {
            mDataChanged = false;
            var old = Children.ToList();
            foreach (var c in old) RemoveView(c);
            // Every item gets a view at once here, while Android builds only the rows on screen
            // and recycles them.
            for (int i = 0; i < (mAdapter?.Count ?? 0); i++)
            {
                var v = mAdapter.GetView(i, i < old.Count ? old[i] : null, this);
                (v.mParent)?.RemoveView(v);
                AddView(v, v.LayoutParameters ?? new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            }
        }

        internal abstract int Columns(int width);

        internal virtual int ColumnWidth(int width, int columns) => width;

        internal virtual int Spacing => 0;

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            if (mDataChanged) Populate();
            int avail = View.MeasureSpec.GetMode(widthMeasureSpec) == MeasureSpecMode.Unspecified ? int.MaxValue / 4 : View.MeasureSpec.GetSize(widthMeasureSpec) - mPadL - mPadR;
            int cols = Columns(avail), colW = ColumnWidth(avail, cols), height = 0, rowH = 0;
            for (int i = 0; i < Children.Count; i++)
            {
                var c = Children[i];
                c.Measure(View.MeasureSpec.MakeMeasureSpec(colW, MeasureSpecMode.Exactly), GetChildMeasureSpec(View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified), 0, c.LayoutParameters.Height));
                rowH = Math.Max(rowH, c.MeasuredHeight);
                if (i % cols == cols - 1 || i == Children.Count - 1) { height += rowH; rowH = 0; }
            }
            int width = Math.Min(avail, cols * colW + (cols - 1) * Spacing);
            SetMeasuredDimension(ResolveSize(MinWidth(width), widthMeasureSpec), ResolveSize(MinHeight(height), heightMeasureSpec));
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            int avail = r - l - mPadL - mPadR, cols = Columns(avail), colW = ColumnWidth(avail, cols), y = mPadT, rowH = 0;
            for (int i = 0; i < Children.Count; i++)
            {
                var c = Children[i];
                int x = mPadL + (i % cols) * (colW + Spacing);
                c.Layout(x, y, x + c.MeasuredWidth, y + c.MeasuredHeight);
                rowH = Math.Max(rowH, c.MeasuredHeight);
                if (i % cols == cols - 1) { y += rowH; rowH = 0; }
            }
        }

        // A tap on a row clicks the item; a long press opens the context menu registered for the list.
        public override bool OnTouchEvent(MotionEvent e)
        {
            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    mMotionPosition = PointToPosition((int)e.GetX(), (int)e.GetY());
                    mLongPressed = false;
                    mLongPress ??= new Java.Lang.Runnable(() =>
                    {
                        int p = mMotionPosition;
                        if (p < 0) return;
                        mLongPressed = ShowContextMenu(new AdapterContextMenuInfo(p));
                    });
                    if (mMotionPosition >= 0) PostDelayed(mLongPress, ViewConfiguration.LongPressTimeout);
                    break;
                case MotionEventActions.Up:
                    if (mLongPress != null) RemoveCallbacks(mLongPress);
                    int pos = mMotionPosition;
                    mMotionPosition = -1;
                    if (pos >= 0 && !mLongPressed && PointToPosition((int)e.GetX(), (int)e.GetY()) == pos)
                    {
                        var child = GetChildAt(pos - FirstVisiblePosition);
                        Post(() => PerformItemClick(child, pos, mAdapter.GetItemId(pos)));
                    }
                    break;
                case MotionEventActions.Cancel:
                    if (mLongPress != null) RemoveCallbacks(mLongPress);
                    mMotionPosition = -1;
                    break;
            }
            return true;
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal override int Columns(int width) => 1;
    }

    public class GridView : AbsListView
    {
        int mNumColumns = -1, mColumnWidth, mHorizontalSpacing;

        public GridView(Context context) : base(context) { }

        public GridView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (!(attrs is XmlAttributes a)) return;
            mNumColumns = a.Get("numColumns") == "auto_fit" ? -1 : a.GetDimension("numColumns", -1);
            mColumnWidth = a.GetDimension("columnWidth", 0);
            mHorizontalSpacing = a.GetDimension("horizontalSpacing", 0);
        }

        public GridView(Context context, IAttributeSet attrs, int defStyle) : this(context, attrs) { }

        public virtual StretchMode StretchMode { get; set; } = StretchMode.StretchColumnWidth;

        public virtual void SetNumColumns(int numColumns) { mNumColumns = numColumns; RequestLayout(); }

        public virtual void SetColumnWidth(int columnWidth) { mColumnWidth = columnWidth; RequestLayout(); }

        public virtual void SetHorizontalSpacing(int horizontalSpacing) { mHorizontalSpacing = horizontalSpacing; RequestLayout(); }

        /// <summary>
        /// The gravity is ignored here, while Android's GridView uses it to align items within
        /// their cells.
        /// </summary>
        public virtual void SetGravity(GravityFlags gravity) { }

        internal override int Spacing => mHorizontalSpacing;

        internal override int Columns(int width) => mNumColumns > 0 ? mNumColumns : mColumnWidth > 0 ? Math.Max(1, (width + mHorizontalSpacing) / (mColumnWidth + mHorizontalSpacing)) : 2;

        internal override int ColumnWidth(int width, int columns) =>
            mColumnWidth > 0 && (StretchMode != StretchMode.StretchColumnWidth || mNumColumns > 0) ? mColumnWidth : Math.Max(0, (width - (columns - 1) * mHorizontalSpacing) / columns);
    }
}
