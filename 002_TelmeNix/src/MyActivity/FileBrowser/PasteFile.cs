/*
 * A dialog-style activity for choosing where to paste. It receives a source path
 * ("CURRENTPASTEFILEPATH") and an "ACTION", browses folders, and can create new ones. Paste checks
 * the source and target, then copies or moves on a background thread behind a progress dialog.
 * When the work ends, `progressHandler` runs on the UI thread, returns Ok with "CURRENTPATH" set
 * to the destination folder, and finishes. Cancel returns Canceled.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Lang;
using File = Java.IO.File;
namespace TelmeNix.MyActivity.FileBrowser
{

	
    [Activity(Label = "TelmeNix.MyActivity.FileBrowser.PasteFile",
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden,
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Landscape,
        Theme = "@android:style/Theme.Dialog")]
    public class PasteFile : ListActivity
	{
		private const string TAG = "PasteFile";
		private List<FileInfo> _files = new List<FileInfo>();

        /// <summary>
        /// `_rootPath` bounds the Back navigation; browsing starts at the same SD path.
        /// </summary>
        private string _rootPath=FileUtil.GetSDPath();
        private string _currentPath = FileUtil.GetSDPath();
        private string _currentPasteFilePath = "";
		private string _action="";
		private TextView _filePath;
        private ProgressDialog progressDialog;
        private FileAdapter adapter;
        private int type;
        private Handler progressHandler;


		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			SetContentView (Resource.Layout.paste_file);
			var bundle = Intent.Extras;
            _currentPasteFilePath = bundle.GetString("CURRENTPASTEFILEPATH");
			_action = bundle.GetString ("ACTION");
			// `FileBrowser` sends no "type" extra, so it reads as 0, the all-types value.
			type = Intent.Extras.GetInt ("type");

			
			_filePath = (TextView)FindViewById(Resource.Id.file_tx_file_path);
			Button maikdir = FindViewById<Button> (Resource.Id.btn_make_dir);
			maikdir.SetOnClickListener(new ButtonOnClickListener(v =>
				{
                    // The new folder's list is reloaded only when the helper's message What is 0.
                    FileActivityHelper.CreateDir(this, _currentPath, new Handler(msg =>
						{
							if (msg.What == 0)
							{
                                ViewFiles(_currentPath);
							}
						}));
				}));

            Button paste = FindViewById<Button>(Resource.Id.btn_paste);
            paste.SetOnClickListener(new ButtonOnClickListener(v =>
                {
					var src = new Java.IO.File(_currentPasteFilePath);
                    if (!src.Exists())
                    {
                        Toast.MakeText(ApplicationContext, Resource.String.file_not_exists, ToastLength.Short).Show();
                        return;
                    }
                    var path = FileUtil.CombinePath(_currentPath, src.Name);
					var tar = new Java.IO.File (path);
					// An existing item of the same name in the destination is refused with a toast
					// rather than overwritten.
					if (tar.Exists ()) {
						Toast.MakeText (ApplicationContext, Resource.String.file_already_exits, ToastLength.Short).Show ();
						return;
					}
                    // The dialog is indeterminate and cannot be cancelled, so the user waits until
                    // `progressHandler` dismisses it.
                    progressDialog = ProgressDialog.Show(this, "", "Please wait...", true,false);
                    new Thread(new Runnable(() =>
                    {
                        // Any action other than "MOVE" is treated as a copy.
                        if ("MOVE".Equals(_action))
                        {
                            try
                            {
                                FileUtil.MoveFile(src, tar);
                            }
                            catch (System.Exception e)
                            {
                                // Errors are shown through `RunOnUiThread` because toasts need the
                                // UI thread; the completion message is still sent afterward.
                                RunOnUiThread(() => Toast.MakeText(ApplicationContext, e.Message, ToastLength.Short).Show());
                            }
                            
                        }
                        else
                        {
                            try
                            {
                                FileUtil.CopyFile(src, tar);
                            }
                            catch (System.Exception e)
                            {
                                RunOnUiThread(() => Toast.MakeText(ApplicationContext, e.Message, ToastLength.Short).Show());
                            }
                          
                        }
                        // `progressHandler` is assigned later in `OnCreate`, before any click can
                        // occur. It is bound to the UI thread, so the dismiss and finish run
                        // there, with Ok even after an error.
                        progressHandler.SendEmptyMessage(0);
                    })).Start();
				}));

			Button cancel = FindViewById<Button> (Resource.Id.btn_cancel);
			cancel.SetOnClickListener (new ButtonOnClickListener (v => {
				SetResult(Result.Canceled);
				Finish ();
			}));
            adapter = new FileAdapter(this, _files,type);

            adapter.setDelFileListener(new DelFileListener(f =>
                {
                    FileActivityHelper.ShowDelPopupWindow(this, f, new Handler(m =>
                        {
                            ViewFiles(_currentPath);
                        }));
                }));

            ListAdapter = adapter;


		    // A Handler created in `OnCreate` uses the main looper, which lets the worker thread
		    // signal completion to the UI.
		    progressHandler = new Handler(msg =>
		        {
                    progressDialog.Dismiss();
		            Intent intent = new Intent();
		            Bundle bundle = new Bundle();
		            bundle.PutString("CURRENTPATH", _currentPath);
		            intent.PutExtras(bundle);
		            SetResult(Result.Ok, intent);
		            Finish();
		        });

            ViewFiles(_currentPath);

		}


		protected override void OnListItemClick (ListView l, View v, int position, long id)
		{
            // Only folders respond to taps; tapping a file does nothing here.
            var file = _files[position];
            if (file.IsDirectory)
            {
                ViewFiles(file.Path);
            }
		}

        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
		{
		    if (keyCode == Keycode.Back)
		    {
		        var parentPath = new File(_currentPath).Parent;
                // The view climbs only while the parent still contains `_rootPath`. With a root of
                // /storage/emulated/0, the view climbs from its DCIM subfolder to the root, but
                // not above it. Back never closes this screen.
                if (parentPath != null && parentPath.Contains(_rootPath))
                {
                    ViewFiles(parentPath);
                }

		        return true;
		    }
		    return base.OnKeyDown(keyCode, e);
		}


        /// <summary>
        /// Always lists every file type, and updates the path, label and adapter together only on
        /// success.
        /// </summary>
        private void ViewFiles(string filePath)
        {
            if (FileActivityHelper.ViewFiles(this, filePath, FileBrowser.FILE_BROWSER_FILE_TYPE_ALL, _files))
            {
                _currentPath = filePath;
                _filePath.Text = filePath;
                adapter.NotifyDataSetChanged();
            }
        }
	}
}
