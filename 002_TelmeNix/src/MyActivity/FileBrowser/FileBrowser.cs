/*
 * A dialog-style landscape activity for browsing storage. It starts at the SD path, or at a
 * caller-given path for the TBK type, and lists a folder into `_files`, which the `FileAdapter`
 * displays. Tapping a folder descends into it, and tapping a file returns its path to the caller.
 * A long press offers rename, copy, move, delete and info. Copy and move launch `PasteFile` for a
 * result, and that result's "CURRENTPATH" is listed on return. The private `ViewFiles` updates the
 * path and the list together only when `FileActivityHelper` succeeds, so the displayed path and
 * the rows stay in step.
 */
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using AlertDialog = Android.App.AlertDialog;
using Exception = System.Exception;
using File = Java.IO.File;
using Math = System.Math;
using String = System.String;
using Thread = Java.Lang.Thread;
namespace TelmeNix.MyActivity.FileBrowser
{
	[Activity (Label = "TelmeNix.MyActivity.FileBrowser.FileBrowser",
		ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden,
		ScreenOrientation = Android.Content.PM.ScreenOrientation.Landscape,
		Theme = "@android:style/Theme.Dialog")]			
	public class FileBrowser : Activity
	{
        /// <summary>
        /// This same list instance is filled by `FileActivityHelper.ViewFiles` and read by the
        /// adapter, so it must be refilled in place, not replaced.
        /// </summary>
        private List<FileInfo> _files = new List<FileInfo>();
        private TextView _filePath;
        private string TAG = "Main";
        private string ROOT_PATH = FileUtil.GetSDPath();
        private string _currentPath;
        private FileAdapter _adapter;
        private int temp_position = -1; 
        
		private const int MENU_RENAME = 1;
		private const int MENU_COPY = 4;
		private const int MENU_MOVE = 5;
		private const int MENU_DELETE = 6;
		private const int MENU_INFO = 7;
        private long _fileAllSize;
		public const string FILE_BROWSER_INTENT_FILE_TYPE = "_fileType";
		public const string FILE_BROWSER_INTENT_FILE_PATH = "_filePath";
        public const string FILE_BROWSER_INTENT_FILE_ALLSIZE = "_fileAllSize";
		public const int FILE_BROWSER_FILE_TYPE_ALL=0x0;
		public const int FILE_BROWSER_FILE_TYPE_PHOTO = 0x1;
		public const int FILE_BROWSER_FILE_TYPE_TBK = 0x2;
		private int _fileType;

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			RequestWindowFeature (WindowFeatures.NoTitle);
			SetContentView (Resource.Layout.file_brower);
			// A missing type extra reads as 0, which is `FILE_BROWSER_FILE_TYPE_ALL`.
			_fileType =Intent.Extras.GetInt (FILE_BROWSER_INTENT_FILE_TYPE);
            _fileAllSize = Intent.Extras.GetLong(FILE_BROWSER_INTENT_FILE_ALLSIZE);
			_filePath = FindViewById<TextView>(Resource.Id.file_tx_file_path);
			Button cancel = FindViewById<Button>(Resource.Id.file_btn_close);
			string tempPath;
			switch (_fileType) {
			case FILE_BROWSER_FILE_TYPE_TBK:
				tempPath = Intent.Extras.GetString (FILE_BROWSER_INTENT_FILE_PATH);
				_currentPath =tempPath;
				break;
			default:
				{
					_currentPath = FileUtil.GetSDPath ();
					break;
				}
			}

            var listView = (ListView)FindViewById(Resource.Id.file_list_views);
            _adapter = new FileAdapter(this, _files,_fileType);
            // After a delete from a row, the folder is listed again; if that listing fails, for
            // instance because the folder is gone, the browser closes.
            _adapter.setDelFileListener(new DelFileListener((f) =>
                {
                    FileActivityHelper.ShowDelPopupWindow(this, f, new Handler(m =>
                        {
                            if(!ViewFiles(_currentPath))
                            {
                                Exit();
                            }
                        }));
                }));
            listView.Adapter = _adapter;
            listView.ItemClick += listView_ItemClick;
            
            // When the first listing fails, the user gets a toast and the activity finishes.
            if(!ViewFiles(_currentPath))
            {
                Toast.MakeText(this, Application.GetString(Resource.String.open_file_error), ToastLength.Long).Show();
                Exit();
            }
            cancel.SetOnClickListener(new ButtonOnClickListener(v =>
                {
                    Exit();
                }));

		    RegisterForContextMenu(listView);
		}

	    public override void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo)
		{
		    base.OnCreateContextMenu(menu, v, menuInfo);
		    AdapterView.AdapterContextMenuInfo info;
		    try
		    {
		        info = (AdapterView.AdapterContextMenuInfo)menuInfo;
		    }
		    catch (ClassCastException)
		    {
		        return;
		    }
		    // `info.Position` indexes `_files` directly, since the adapter shows that list in
		    // order.
		    var fileIndo=_files[info.Position];
            menu.SetHeaderTitle(fileIndo.Name);
			menu.Add(0, MENU_RENAME, 1, GetString(Resource.String.file_menu_rename));
			menu.Add(0, MENU_COPY, 2, GetString(Resource.String.file_menu_copy));
			menu.Add(0, MENU_MOVE, 3, GetString(Resource.String.file_menu_move));
			menu.Add(0, MENU_DELETE, 4, GetString(Resource.String.file_menu_del));
			menu.Add(0, MENU_INFO, 5, GetString(Resource.String.file_menu_info));
		}

		public override bool OnContextItemSelected (IMenuItem item)
		{
			var info = (AdapterView.AdapterContextMenuInfo)item.MenuInfo;
            var file = new Java.IO.File(_files[info.Position].Path);
            switch (item.ItemId) {
			case MENU_RENAME:
                // The rename handler reloads the folder only when the message's What is 0.
                FileActivityHelper.RenameFile(this, file,new Handler(msg=>
                {
                    if(msg.What==0)
                    {
                        ViewFiles(_currentPath);
                    }
                }));
			    
				return true;
			case MENU_COPY:
			{
                PasteFile(file.Path, "COPY");
				return true;
			}
			case MENU_MOVE:
			{
                PasteFile (file.Path, "MOVE");
				return true;
			}
			case MENU_DELETE:
                {
                    // The delete is recursive for folders, and the list is rebuilt right after.
                    FileUtil.DeleteFile(file);
                    ViewFiles(_currentPath);
                    return true;
                }
			case MENU_INFO:
                {
                    FileActivityHelper.ViewFileInfo(this, file);
                    return true;
                }
			default:
			    return base.OnContextItemSelected (item);
			}
		}

		public override bool OnKeyDown (Keycode keyCode, KeyEvent e)
		{
            // Back is always consumed here, so the activity closes only when `back()` reaches the
            // root.
            if (keyCode == Keycode.Back)
            {
                back();
                return true;
            }
		    return base.OnKeyDown (keyCode, e);
		}


		/// <summary>
		/// The ALL type climbs and closes as the photo type does.
		/// </summary>
		private void back(){
			// The parent is taken before the type check; every branch climbs to it unless the
			// current path equals `ROOT_PATH` exactly.
			var parent = new File (_currentPath).Parent;
			switch (_fileType) {
			case FILE_BROWSER_FILE_TYPE_ALL:
			case FILE_BROWSER_FILE_TYPE_PHOTO:
                {
                    if (_currentPath!=null && !_currentPath.Equals(ROOT_PATH))
                    {
                        ViewFiles(parent);
                    }
                    else
                    {
                        Exit();
                    }
			    }
				break;
			
			case FILE_BROWSER_FILE_TYPE_TBK:
                {
                    if (_currentPath != null && !_currentPath.Equals(ROOT_PATH))
                    {
                        ViewFiles(parent);
                    }
                    else
                    {
                        Exit();
                    }
			    }
				break;
			
			}
		}

		/// <summary>
		/// Only `PasteFile` is started for a result. On Ok, the folder the paste went into is
		/// listed, which moves browsing there.
		/// </summary>
		protected override void OnActivityResult (int requestCode, Result resultCode, Intent data)
		{
			if (resultCode == Result.Ok) {
				Bundle bundle = data.Extras;
				if (bundle != null && bundle.ContainsKey ("CURRENTPATH")) {
					var currentpath = bundle.GetString("CURRENTPATH");
                    ViewFiles(currentpath);
				}

			}
		}


		/// <summary>
		/// Returns false without touching the path, label or adapter, so callers can decide to
		/// close.
		/// </summary>
		private bool ViewFiles(string filePath)
		{
            if (FileActivityHelper.ViewFiles(this, filePath, _fileType,_files))
            {
                _currentPath = filePath;
                _filePath.Text = filePath;
                _adapter.NotifyDataSetChanged();
                return true;
            }
		    return false;

		}

		/// <summary>
		/// The chosen file's path goes back to the caller under "filepath" with `Result.Ok`, and
		/// the browser finishes.
		/// </summary>
		private void OpenFile(string path){
		    long size = new Java.IO.File(path).Length();
            long mem = GetMemory();
                     
            var intent = new Intent ();
            intent.PutExtra ("filepath", path);
            SetResult (Result.Ok, intent);
            Finish ();
			return;
		}

		/// <summary>
		/// Returns the system's available memory in bytes, as reported by `ActivityManager`.
		/// </summary>
		public long GetMemory(){
			ActivityManager am = (ActivityManager) GetSystemService (ActivityService);
			var memoryInfo=new ActivityManager.MemoryInfo();
			am.GetMemoryInfo(memoryInfo);
			return memoryInfo.AvailMem;
		}

		/// <summary>
		/// Hands the source path and "COPY" or "MOVE" to `PasteFile` with request code 0;
		/// `OnActivityResult` handles the reply.
		/// </summary>
		private void PasteFile(string path,string action){
			Intent intent = new Intent ();
			Bundle bundle = new Bundle ();
            bundle.PutString("CURRENTPASTEFILEPATH", path);
            bundle.PutString("ACTION", action);
            intent.PutExtras (bundle);
            intent.SetClass (this, Java.Lang.Class.FromType ( typeof(PasteFile)));
			StartActivityForResult (intent, 0);
		}

		private void Exit(){
            Finish();
		}

		void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs ev)
		{
            var file = _files[ev.Position];
            if (file.IsDirectory)
            {
                ViewFiles(file.Path);
            }
            else
            {
                OpenFile(file.Path);
            }
		}
	}
}
