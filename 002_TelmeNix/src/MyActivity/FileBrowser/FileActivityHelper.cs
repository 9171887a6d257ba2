/*
 * Lists a directory for a file browser and changes single entries in it. The two listing methods
 * pass each directory entry through a Java file filter, turn every accepted entry into a FileInfo,
 * and sort the result. The dialog and popup methods create, rename, describe or delete one entry.
 * The changing actions report success by sending message 0 to the caller's Handler, which tells
 * the caller to reload; failures stay local as toasts. ViewFiles refills a list the caller owns,
 * in place, but only when the directory yields entries, and one static field holds the delete
 * popup for every call.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.IO;
using Java.Lang;
using Java.Text;
using Java.Util;
using TelmeNix.MyActivity;
using TelmeNix.Popup;
using DialogInterface = Android.Content.IDialogInterface;

namespace TelmeNix.MyActivity.FileBrowser
{
    class FileActivityHelper
    {
        /// <summary>
        /// Returns the directories in path plus PNG files whose names contain today's date. When
        /// the directory cannot be listed, it shows a toast and returns null.
        /// </summary>
        public static List<FileInfo> GetScreenshotFilesByToday(Context activity,string path)
        {
            var file = new Java.IO.File(path);
            // The pattern is a four-digit year, month and day joined by hyphens, formatted in the
            // device's default time zone.
            SimpleDateFormat formatter = new SimpleDateFormat("yyyy-MM-dd");
            Date date = new Date();//取当前日期
            string today = formatter.Format(date);

            var filter = new FileFilter((pathname) => {
                var name = pathname.Name;
                // Because && binds tighter than ||, a directory is accepted outright, while a file
                // must pass both tests. Each IndexOf must be above 0, so a name that starts with
                // the date does not match. The extension test ignores case; the date must appear
                // exactly.
                if (pathname.IsDirectory ||
                        name.IndexOf(today) > 0 
                            && name.ToLower().IndexOf(".png") > 0)
                {
                    return true;
                }
                return false;
            });
            // ListFiles returns null, not an empty array, when path is not a readable directory.
            // An empty directory gives an empty array, and so an empty list rather than null.
            var files = file.ListFiles(filter);
            if (files == null)
            {
                // The resource string is used as a format pattern, with path as its argument.
                Toast.MakeText(activity, string.Format(activity.GetString(Resource.String.no_file_in_directory), path), ToastLength.Short)
                    .Show();
                return null;
            }
            var list = new List<FileInfo>();

            for (int i = 0; i < files.Length; i++)
            {
                var temp = files[i];
                var fileInfo = new FileInfo()
                {
                    Name = temp.Name,
                    IsDirectory = temp.IsDirectory,
                    Path = temp.Path,
                    Size = temp.Length(),
                    modifiedTime = temp.LastModified(),
                };
                list.Add(fileInfo);
            }
            // The using block releases the comparator's Java peer once sorting is done; the order
            // itself comes from FileComparator.
            using(var comparator=new FileComparator())
                Collections.Sort(list, comparator);
            return list;
        }
        /// <param name="type">指定ファイル：遷移可能；JPGファイル帰る</param>
        public static List<FileInfo> GetFiles(Activity activity,string path,int type)
        {
            // Same flow as GetScreenshotFilesByToday, except that the filter depends on type,
            // compared against TransitionFileTypeEnum values.
            var file = new Java.IO.File(path);

            var filter = new FileFilter((pathname) => {
                var name = pathname.Name;
                switch (type)
                {
                    // Directories stay visible so the user can move through folders. Names
                    // containing .jpg, .jpeg or .png pass, in any letter case.
                    case (int)TransitionFileTypeEnum.JpgFile:
                        if (pathname.IsDirectory ||
                            name.ToLower().IndexOf(".jpg") > 0||
                            name.ToLower().IndexOf(".jpeg") > 0||
                            name.ToLower().IndexOf(".png") > 0)
                        {
                            return true;
                        }
                        break;
                    case (int)TransitionFileTypeEnum.BookFile:
                        // Unlike the image case, the .tbk test is case-sensitive, so a name with
                        // .TBK is filtered out.
                        if (pathname.IsDirectory ||
                            name.IndexOf(".tbk") > 0)
                        {
                            return true;
                        }
                        break;
                    case (int)TransitionFileTypeEnum.All:
                        return true;
                }
                // A type that matches no case reaches here for every entry, giving an empty list
                // rather than null.
                return false;
            });
            var files = file.ListFiles(filter);
            if (files == null)
            {
                Toast.MakeText(activity, string.Format(activity.GetString(Resource.String.no_file_in_directory), path), ToastLength.Short)
                    .Show();
                return null;
            }
            var list = new List<FileInfo>();

            for (int i = 0; i < files.Length; i++)
            {
                var temp = files[i];
                var fileInfo = new FileInfo()
                {
                    Name = temp.Name,
                    IsDirectory = temp.IsDirectory,
                    Path = temp.Path,
                    Size = temp.Length(),
                    modifiedTime = temp.LastModified(),
                };
                list.Add(fileInfo);
            }
            Collections.Sort(list, new FileComparator() );
            return list;
        }

        /// <summary>
        /// Asks for a folder name and creates that folder as a child of path. hander receives
        /// message 0 only when Mkdir reports success.
        /// </summary>
        public static void CreateDir(Activity activity, string path,Handler hander)
        {
            var dialog=new Android.App.AlertDialog.Builder(activity);
            var contentView = LayoutInflater.From(activity).Inflate(Resource.Layout.create_dir_dialog, null);
            var edittxt = contentView.FindViewById<EditText>(Resource.Id.fileName);
            dialog.SetView(contentView);
            // AlertDialog buttons close the dialog after this callback runs. Each early return
            // below therefore ends the attempt, and the user has to open the dialog again.
            dialog.SetPositiveButton(Resource.String.okText, new DialogInterfaceOnClickListener((dialoginterface, i) =>
            {
                var text = edittxt.Text.ToString().Trim();
                if (text.Length == 0)
                {
                    Toast.MakeText(activity, Resource.String.pleaseInputText, ToastLength.Short).Show();
                    return;
                }
                // The trimmed text is joined to path by FileUtil.CombinePath. Mkdir creates only
                // this last level, so the parent must already exist.
                var currentDir = new Java.IO.File(FileUtil.CombinePath(path, text));
                if (currentDir.Exists())
                {
                    Toast.MakeText(activity, Resource.String.file_exist, ToastLength.Short).Show();
                    return;
                }
                try
                {
                    bool mkResult = currentDir.Mkdir();
                    if (mkResult)
                    {
                        hander.SendEmptyMessage(0);
                        return;
                    }
                    Toast.MakeText(activity, Resource.String.create_fail, ToastLength.Short).Show();
                }
                catch (System.Exception e)
                {
                    // Any exception thrown while creating the folder is shown as its message
                    // instead of leaving the click callback.
                    Toast.MakeText(activity, e.Message, ToastLength.Short).Show();
                }
            })).SetNegativeButton(Resource.String.cancelText, (sender, e) =>
            {
                
            });
            var diagle = dialog.Create();
            diagle.SetTitle(Resource.String.create_folder);
            diagle.Show();
        }

        /// <summary>
        /// Shows a rename dialog filled with f's current name and renames f within its parent
        /// directory. hander gets message 0 on success.
        /// </summary>
        public static void RenameFile(Activity activity, Java.IO.File f, Handler hander)
        {
            var dialog = new Android.App.AlertDialog.Builder(activity);
            var contentView = LayoutInflater.From(activity).Inflate(Resource.Layout.rename_dialog, null);
            var edittxt = contentView.FindViewById<EditText>(Resource.Id.fileName);
            edittxt.Text = f.Name;
            dialog.SetView(contentView);
            dialog.SetPositiveButton(Resource.String.okText, new DialogInterfaceOnClickListener((dialoginterface, i) =>
            {
                var path = f.ParentFile.Path;
                var text = edittxt.Text.ToString().Trim();
                // Entering the old name again, in any letter case, counts as no change and closes
                // silently. For example, renaming a.txt to A.txt is never attempted.
                if (text.Equals(f.Name, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    return;
                }
                if (text.Length == 0)
                {
                    Toast.MakeText(activity, Resource.String.pleaseInputText, ToastLength.Short).Show();
                    return;
                }
                var current = new Java.IO.File(FileUtil.CombinePath(path, text));
                // An existing target gets the file_exist message here, before RenameTo is tried.
                if (current.Exists())
                {
                    Toast.MakeText(activity, Resource.String.file_exist, ToastLength.Short).Show();
                    return;
                }
                try
                {
                    // RenameTo signals failure by returning false, which leads to the rename_fail
                    // toast below.
                    bool result = f.RenameTo(current);
                    if (result)
                    {
                        hander.SendEmptyMessage(0);
                        return;
                    }
                    Toast.MakeText(activity, Resource.String.rename_fail, ToastLength.Short).Show();
                }
                catch (System.Exception e)
                {
                    Toast.MakeText(activity, e.Message, ToastLength.Short).Show();
                }
            })).SetNegativeButton(Resource.String.cancelText, (sender, e) =>
            {
                
            });
            var diagle = dialog.Create();
            diagle.SetTitle(Resource.String.menu_rename);
            diagle.Show();
        }
        /// <summary>
        /// Shows f's name, local modification time and formatted size in a dialog; the OK button
        /// just cancels it.
        /// </summary>
        public static void ViewFileInfo(Activity activity, Java.IO.File f)
        {
            var dialog=new Android.App.AlertDialog.Builder(activity);
            var contentView = LayoutInflater.From(activity).Inflate(Resource.Layout.file_info_view, null);
            var info = FileUtil.GetFileInfo(f);
            var fileName = contentView.FindViewById<TextView>(Resource.Id.fileName);
            var fileModifyTime = contentView.FindViewById<TextView>(Resource.Id.fileModifyTime);
            var fileSize = contentView.FindViewById<TextView>(Resource.Id.fileSize);
            var fileSubSize = contentView.FindViewById<TextView>(Resource.Id.fileSubSize);
            fileName.Text = f.Name;
            fileModifyTime.Text = new Date(f.LastModified()).ToLocaleString();
            fileSize.Text = FileUtil.FormatFileSize(info.Size);
            if (f.IsDirectory)
            {
                // A directory with 2 subfolders and 5 files reads "Folder 2, File 5". For a plain
                // file, this view keeps its layout text.
                fileSubSize.Text = "Folder " + info.FolderCount + ", File " + info.FileCount;
            }
            dialog.SetView(contentView);
            dialog.SetPositiveButton(Resource.String.okText, new DialogInterfaceOnClickListener((dialoginterface, i) =>
            {
                dialoginterface.Cancel();
            }));
            var diagle = dialog.Create();
            diagle.SetTitle(Resource.String.menu_info);
            diagle.Show();
        }

        /// <summary>
        /// Holds the popup most recently opened by ShowDelPopupWindow; every call shares it, and
        /// each new call replaces it.
        /// </summary>
        private static Android.Widget.PopupWindow delPopupWindow;

        /// <summary>
        /// Opens a centred confirmation popup. Confirming deletes the file at f.Path and then sends
        /// message 0 to handler.
        /// </summary>
        public static void ShowDelPopupWindow(Context ctx, FileInfo f, Handler handler)
        {
            // ウィンドウの大きさ
            int width = MainActivity.ScreenWidth / 3;
            // Integer division: on a 1920 by 1080 screen, the popup is 640 by 360.
            int height = MainActivity.ScreenHeight / 3;

            // ビューの作成
            var contentView = LayoutInflater.From(ctx).Inflate(Resource.Layout.popup_delete, null);
            delPopupWindow = new TRACEPopupWindow(ctx, contentView, width, height);
            delPopupWindow.AnimationStyle = Resource.Style.AnimationFade;

			contentView.FindViewById<TextView> (Resource.Id.tvMessage).Text = (ctx.Resources.GetString (Resource.String.confirm_delete_message));

			var okBtn = contentView.FindViewById<Button> (Resource.Id.buttonOK);
			var cancelBtn =  contentView.FindViewById<Button>(Resource.Id.buttonCancel);

            // 確認ボタン
            var okButtonChangeListener = new ButtonOnClickListener(
                (View v) =>
                {
                    // The popup is dismissed before deleting. handler is notified whatever
                    // FileUtil.DeleteFile does.
                    if (delPopupWindow != null)
                        delPopupWindow.Dismiss();
                    
                    FileUtil.DeleteFile(new Java.IO.File(f.Path));
                    handler.SendEmptyMessage(0);

                });
            okBtn.SetOnClickListener(okButtonChangeListener);

            // キャンセルボタンを押してポップアップウィンドウを閉じる
            var cancelButtonClicked = new ButtonOnClickListener(
                (View v) =>
                {
                    if (delPopupWindow != null)
                        delPopupWindow.Dismiss();
                });
            cancelBtn.SetOnClickListener(cancelButtonClicked);


            // 画面上で 中央表示
            delPopupWindow.ShowAtLocation(contentView, GravityFlags.Center, 0, 0);
        }


        /// <summary>
        /// オフィシャルファイルを開く
        /// </summary>
        /// <returns>遷移できない場合、falseを返す</returns>
        public static bool ViewFiles(Activity activity, string filePath, int fileType, List<FileInfo> files)
        {
            bool b = false;
            // Lists filePath with GetFiles and replaces the contents of files in place. This
            // happens only when at least one entry comes back, so anything holding the same list
            // object sees the new entries.
            var temp = FileActivityHelper.GetFiles(activity, filePath, fileType);

            if (temp != null&&temp.Count > 0)
            {
                files.Clear();
                files.AddRange(temp);
				// Clearing temp empties only the local list; files already holds the entries.
				temp.Clear();
				// This second sort uses FileInfo's default comparer and sets the final order,
				// overriding the FileComparator order from GetFiles.
				files.Sort();
				return true;
            }
			// Returns false for a directory that is unreadable or yields no entries, leaving files
			// unchanged.
			return b;
        }


        /// <summary>
        /// Adapts a C# delegate to Java's FileFilter interface so a lambda can be given to
        /// ListFiles. ListFiles calls Accept once per directory entry.
        /// </summary>
        private class FileFilter : Java.Lang.Object, IFileFilter
        {
            public delegate bool AcceptDelegate(Java.IO.File file);
            private AcceptDelegate _delegate;
            public	FileFilter(AcceptDelegate proc)
            {
                _delegate = proc;
            }

            public bool Accept(Java.IO.File pathname)
            {
                return _delegate(pathname);
            }
        }
        /// <summary>
        /// The same adapter for dialog button clicks; which identifies the pressed button.
        /// </summary>
        private class DialogInterfaceOnClickListener : Java.Lang.Object, IDialogInterfaceOnClickListener
        {
            public delegate void OnClickDelegate(IDialogInterface dialog, int which);
            private OnClickDelegate _delegate;
            public DialogInterfaceOnClickListener(OnClickDelegate proc)
            {
                _delegate = proc;
            }
            public void OnClick(IDialogInterface dialog, int which)
            {
                _delegate(dialog, which);
            }
        }
    }
}
