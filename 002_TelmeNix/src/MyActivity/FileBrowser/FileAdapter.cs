/*
 * Binds a list of FileInfo entries to rows that show a name, an icon and a delete button. A delete
 * click is passed to the listener set through setDelFileListener.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using TelmeNix.MyView;
using Android.Widget;
using Android.Views;
using Android.Graphics;
using Java.Lang;

namespace TelmeNix.MyActivity.FileBrowser
{
	/// <summary>
	/// Wraps a delegate so C# code can supply an IDelFileListener.
	/// </summary>
	public class DelFileListener:Java.Lang.Object,FileAdapter.IDelFileListener
	{
		public delegate void DelFileDelegate(FileInfo fi);
		private DelFileDelegate _delegate;
		public DelFileListener(DelFileDelegate proc)
		{
			_delegate = proc;
		}

		public void delFile(FileInfo f)
		{
			_delegate(f);
		}
	}

	public class FileAdapter : BaseAdapter
	{
		public interface IDelFileListener
		{
			void delFile(FileInfo f);
		}

		private LayoutInflater _inflater;
		private List<FileInfo> _files;
		private int _type;

		/// <summary>
		/// Keeps a reference to files, not a copy, so Count and the rows follow later changes made
		/// to that list.
		/// </summary>
		public FileAdapter(Context context, List<FileInfo> files, int type)
		{
			_files = files;
			_type = type;
			_inflater = LayoutInflater.From(
				context);
		}


		public override int Count { get { return _files.Count; } }

		public override Java.Lang.Object GetItem(int position)
		{
			return _files[position];
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		private IDelFileListener delFileListener;

		/// <summary>
		/// Reuses convertView and its tagged ViewHolder when one is given. For types other than
		/// JpgFile and BookFile, the delete button keeps whatever visibility the reused row had
		/// before.
		/// </summary>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			ViewHolder holder = null;
			if (convertView == null)
			{
				convertView = _inflater.Inflate(Resource.Layout.filebrowser_item_layout, null);
                

				holder = new ViewHolder();
				holder.name = convertView.FindViewById<TextView>(Resource.Id.fileName);
				holder.icon = convertView.FindViewById<ImageView>(Resource.Id.folderIcon);
				holder.ibDel = convertView.FindViewById<Button>(Resource.Id.imageBtnDel);

				convertView.Tag = holder;
			}
			else
			{
				holder = (ViewHolder)convertView.Tag;
			}
			switch(_type)
			{
				case (int)TransitionFileTypeEnum.JpgFile:
					holder.ibDel.Visibility = ViewStates.Gone;
					break;
				case (int)TransitionFileTypeEnum.BookFile:
					holder.ibDel.Visibility = ViewStates.Visible;
					break;
			}

            var f = _files[position];
            holder.name.Text = f.Name;
            holder.icon.SetImageResource(f.GetIconResourceId());

            //削除処理
            holder.ibDel.SetOnClickListener(new OnClickListener((View v) =>
            {
                // Each bind attaches a new listener that captures this row's entry.
                // setDelFileListener must be called before any delete button is clicked.
                delFileListener.delFile(f);
            }));

			return convertView;
		}

		public void setDelFileListener(IDelFileListener delFileListener) {
			this.delFileListener = delFileListener;
		}


        private class ViewHolder : Java.Lang.Object
        {
            public TextView name;
            public ImageView icon;
            public Button ibDel;
        }
    }
}
