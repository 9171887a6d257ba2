// Stand-in for the Android platform API (Mono.Android): context menus, built by the view's listener and shown as a window of item buttons.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Widget;

namespace Android.Views
{
    public interface IMenuItem : Runtime.IJavaObject
    {
        int ItemId { get; }
        IContextMenuContextMenuInfo MenuInfo { get; }
    }

    public interface IMenu : Runtime.IJavaObject
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
    }

    public interface IContextMenu : IMenu
    {
        IContextMenu SetHeaderTitle(string title);
    }

    public interface IContextMenuContextMenuInfo : Runtime.IJavaObject { }

    public partial class View
    {
        public interface IOnCreateContextMenuListener : Runtime.IJavaObject
        {
            void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo);
        }

        IOnCreateContextMenuListener mOnCreateContextMenu;

        public void SetOnCreateContextMenuListener(IOnCreateContextMenuListener l)
        {
            mOnCreateContextMenu = l;
            mLongClickable = true;
        }

        internal bool ShowContextMenu(IContextMenuContextMenuInfo menuInfo)
        {
            View v = this;
            while (v != null && v.mOnCreateContextMenu == null) v = v.mParent;
            if (v == null) return false;
            var menu = new ContextMenu(menuInfo);
            v.mOnCreateContextMenu.OnCreateContextMenu(menu, v, menuInfo);
            return menu.Show(Context);
        }
    }

    sealed class ContextMenu : Java.Lang.Object, IContextMenu
    {
        sealed class Item : Java.Lang.Object, IMenuItem
        {
            public int ItemId { get; set; }
            public int Order;
            public string Title;
            public IContextMenuContextMenuInfo MenuInfo { get; set; }
        }

        readonly List<Item> items = new List<Item>();
        readonly IContextMenuContextMenuInfo info;
        string header;

        public ContextMenu(IContextMenuContextMenuInfo info) { this.info = info; }

        /// <summary>
        /// groupId is ignored in this stub.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new Item { ItemId = itemId, Order = order, Title = title, MenuInfo = info };
            items.Add(item);
            return item;
        }

        public IContextMenu SetHeaderTitle(string title)
        {
            header = title;
            return this;
        }

        // The items stand as buttons (id = item id) in a window; a tap closes it and goes to the activity's OnContextItemSelected.
        public bool Show(Content.Context context)
        {
            if (items.Count == 0) return false;
            var sorted = items.OrderBy(i => i.Order).ToList();
            var layout = new LinearLayout(context) { Orientation = Orientation.Vertical };
            layout.AddView(new TextView(context) { Text = header });
            foreach (var item in sorted)
            {
                var button = new Button(context) { Text = item.Title, Id = item.ItemId };
                button.Click += (s, e) =>
                {
                    WindowManagerImpl.Instance.RemoveView(layout);
                    (context as App.Activity)?.OnContextItemSelected(item);
                };
                layout.AddView(button);
            }
            Console.WriteLine("Context menu: " + header + " — " + string.Join(", ", sorted.Select(i => i.Title)));
            WindowManagerImpl.Instance.AddView(layout, new WindowManagerLayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent) { Gravity = GravityFlags.Center });
            return true;
        }
    }
}
