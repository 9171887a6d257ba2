using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Launcher;
using SvgLib;
using SvgLib.Framework;
using TelmeNix.MyActivity.FileBrowser;
using Xunit;

namespace TelmeNix.Tests
{
    // Save, open, the file browser, quitting and the splash screen, as a person or a host app does them.
    [Collection("App")]
    public class DocumentTests
    {
        readonly AppFixture app;

        public DocumentTests(AppFixture app) { this.app = app; }

        static string Notes => MainView.NotePath;

        // Notes holding only the given files and folders (a name ending in '/'), the first newest.
        static void SetNotes(params string[] names)
        {
            // Emptied first, as Storage outlives each test and leftover notes would change the
            // rows and the offered names.
            if (Directory.Exists(Notes)) Directory.Delete(Notes, true);
            foreach (var name in names)
            {
                string path = Path.Combine(Notes, name);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                if (!name.EndsWith("/")) File.WriteAllText(path, "<tbk >\n</tbk>\n");
            }
            // Made even when no names are given.
            Directory.CreateDirectory(Notes);
            // The top-level entry of each name is i hours older: "sub/in.tbk" dates "sub". A
            // folder named twice keeps its later, older time.
            for (int i = 0; i < names.Length; i++)
                Directory.SetLastWriteTime(Path.Combine(Notes, names[i].Split('/')[0]), DateTime.Now.AddHours(-i));
        }

        // A black stroke from (300, 500) to (600, 600) on the current page.
        static void Stroke(Host host)
        {
            AppFixture.Run(host, "tap ibpen", "tap ibpen", "down 300 500", "move 600 600", "up 600 600");
            // The stroke is the current page's only element.
            Assert.True(AppFixture.WaitFor(() => AppFixture.Elements(SvgManager.Instance.CurrentSvgDocumentIndex).Count == 1));
        }

        /// <summary>
        /// The window added last.
        /// </summary>
        static View Top => WindowManagerImpl.Windows.Last();

        /// <summary>
        /// v and all its descendants, depth first.
        /// </summary>
        static IEnumerable<View> Views(View v) => new[] { v }.Concat(v is ViewGroup g ? Enumerable.Range(0, g.ChildCount).SelectMany(i => Views(g.GetChildAt(i))) : new View[0]);

        static string[] Rows() => Views(Top).OfType<TextView>().Where(t => t.Id == Resource.Id.fileName).Select(t => t.Text).ToArray();

        static string Shown(int id) => ((TextView)Top.FindViewById(id)).Text;

        // A finger on the row of the top window named name, held for hold ms.
        static void Press(string name, int hold = 0)
        {
            var at = new int[2];
            // 5 px inside the row's top left, so the touch falls on the row.
            Views(Top).OfType<TextView>().First(t => t.Id == Resource.Id.fileName && t.Text == name).GetLocationOnScreen(at);
            long t0 = System.Environment.TickCount64;
            // Down and Up share down time t0; Up's event time is t0 + hold.
            WindowManagerImpl.DispatchTouchEvent(MotionEvent.Obtain(t0, t0, MotionEventActions.Down, at[0] + 5, at[1] + 5, 0));
            Looper.RunFor(hold);
            WindowManagerImpl.DispatchTouchEvent(MotionEvent.Obtain(t0, t0 + hold, MotionEventActions.Up, at[0] + 5, at[1] + 5, 0));
            // Lets the press's handlers run.
            Looper.RunFor(100);
        }

        /// <summary>
        /// A long press, then a menu item: 1 rename, 4 copy, 5 move, 6 delete, 7 properties.
        /// </summary>
        static void Menu(string name, int item)
        {
            // 100 ms past the long press timeout, so the menu opens.
            Press(name, ViewConfiguration.LongPressTimeout + 100);
            Top.FindViewById(item).PerformClick();
            Looper.RunPending();
        }

        /// <summary>
        /// Types text into the current dialog's fileName field and presses its positive button
        /// (-1).
        /// </summary>
        static void EditDialog(string text)
        {
            ((EditText)Dialog.Current.Window.DecorView.FindViewById(Resource.Id.fileName)).Text = text;
            ((AlertDialog)Dialog.Current).GetButton(-1).PerformClick();
            Looper.RunPending();
        }

        [Fact]
        public void SaveOfANewNoteAsksForANameAndBeforeOverwriting()
        {
            SetNotes();
            var host = app.Start();
            Stroke(host);
            host.Execute("tap ibsave");
            // Notes is empty, so the first name offered is Notes1.
            Assert.Equal("Notes1", Shown(Resource.Id.dirNameEdit));
            var output = new StringWriter();
            var stdout = Console.Out;
            // The toast is written to the console; stdout is put back even if the tap throws.
            Console.SetOut(output);
            try { host.Execute("tap btn_yes"); }
            finally { Console.SetOut(stdout); }
            string file = Path.Combine(Notes, "Notes1.tbk");
            Assert.True(AppFixture.WaitFor(() => File.Exists(file) && !SvgManager.Instance.IsDirty));
            // The toast names the saved file.
            Assert.Contains("Toast: " + file, output.ToString());

            host = app.Start();
            Stroke(host);
            host.Execute("tap ibsave");
            // Notes1.tbk exists, so the next name is Notes2.
            Assert.Equal("Notes2", Shown(Resource.Id.dirNameEdit));
            host.Execute("clear");
            host.Execute("tap btn_yes");
            // Yes with an empty name stays on the dialog and writes no file.
            Assert.Equal("", Shown(Resource.Id.dirNameEdit));
            Assert.Single(Directory.GetFiles(Notes));
            host.Execute("type Notes1");
            host.Execute("tap btn_yes");
            // The name of an existing note brings the overwrite prompt.
            Assert.Equal(host.Main.GetString(Resource.String.exit_overwrite_tip), Shown(Resource.Id.txt_popup_title));
            host.Execute("tap btn_yes");
            // The overwritten file holds this document's guid.
            Assert.True(AppFixture.WaitFor(() => File.ReadAllText(file).Contains(SvgManager.Instance.GuidListOfDocuments[0])));
            // A plain save leaves the app running.
            Assert.Null(host.ExitCode);
        }

        [Theory]
        [InlineData(1, "TelmeNix/Probes/Probe0.tbk")]
        [InlineData(2, "TelmeNix/Exercises/Exercise0.tbk")]
        [InlineData(3, "lessons/lesson.tbk")]
        public void SaveOfADocumentTypeReturnsItsFileToTheCallerAndEnds(int type, string path)
        {
            string file = Path.Combine(app.Storage, path);
            // Storage outlives each test, so a file from an earlier run would hide whether this
            // save wrote it.
            if (File.Exists(file)) File.Delete(file);
            var host = app.Start("--extra", "TB_IntentType=" + type, "--extra", "TB_IntentResource_Document=" + file, "--extra", "TB_IntentResource_PNG_File=true");
            Stroke(host);
            host.Execute("tap ibsave");
            Assert.True(AppFixture.WaitFor(() => host.ExitCode == 0 && host.Main.IsFinishing));
            Assert.Equal(Result.Ok, host.Main.ResultCode);
            Assert.Equal(file, host.Main.ResultData.GetStringExtra("TB_IntentProbe_Result_File"));
            Assert.Contains("<polyline", File.ReadAllText(file));
            // Only type 3 writes the .Png, as wide as the screen.
            Assert.Equal(type == 3, File.Exists(file + ".Png"));
            if (type == 3) Assert.Equal(WindowManagerImpl.ScreenWidth, Android.Graphics.BitmapFactory.DecodeFile(file + ".Png").Width);
        }

        [Fact]
        public void OpenAsksToSaveChangesThenOpensTheChosenNoteWhereItWasDrawn()
        {
            SetNotes("old/");
            // A fresh process: the first page is made before the screen's size is known.
            SvgManager.ScreenWidth = SvgManager.ScreenHeight = 0;
            var host = app.Start();
            Stroke(host);
            // Kept to compare with the stroke after reopening.
            string stroke = AppFixture.Elements(0)[0].GetTagXml();
            // A second page, so the reopened note must show 1/2.
            SvgManager.Instance.OnInsertPage(-1, null);
            host.Execute("tap ibopen");
            // Negative skips saving and goes to the browser; no note is written.
            host.Execute("dialog negative");
            Assert.IsType<FileBrowser>(Activity.Top);
            Assert.Empty(Directory.GetFiles(Notes));
            host.Execute("tap file_btn_close");

            host.Execute("tap ibopen");
            // Positive then yes saves the note before the browser opens.
            host.Execute("dialog positive");
            host.Execute("tap btn_yes");
            Assert.True(AppFixture.WaitFor(() => Activity.Top is FileBrowser));
            Assert.Equal(new[] { "Notes2.tbk", "old" }, Rows());
            // Held to show that opening replaces the page.
            var page = SvgManager.Instance.GetPageSvgDoc(0);
            Press("Notes2.tbk");
            Assert.True(AppFixture.WaitFor(() => ((TextView)host.Main.FindViewById(Resource.Id.pageNum)).Text == "1/2"));
            Assert.NotSame(page, SvgManager.Instance.GetPageSvgDoc(0));
            // The stroke comes back where it was drawn, though the first page was made with a zero
            // screen size.
            Assert.Equal(stroke, AppFixture.Elements(0)[0].GetTagXml());
        }

        [Fact]
        public void FileBrowserGoesIntoAndOutOfFoldersAndItsDeleteButtonAsksFirst()
        {
            SetNotes("a.tbk", "sub/in.tbk", "b.txt");
            var host = app.Start();
            host.Execute("tap ibopen");
            // b.txt is not listed; the rows keep SetNotes' newest-first order.
            Assert.Equal(new[] { "a.tbk", "sub" }, Rows());
            Press("sub");
            Assert.Equal(new[] { "in.tbk" }, Rows());
            // Back goes up from sub to Notes.
            host.Execute("back");
            Assert.Equal(Notes, Shown(Resource.Id.file_tx_file_path));
            host.Execute("tap imageBtnDel");
            // The delete button only asks; buttonOK deletes.
            Assert.True(File.Exists(Path.Combine(Notes, "a.tbk")));
            host.Execute("tap buttonOK");
            Assert.False(File.Exists(Path.Combine(Notes, "a.tbk")));
            Assert.Equal(new[] { "sub" }, Rows());
        }

        [Fact]
        public void FileBrowserMenuRenamesCopiesMovesShowsAndDeletes()
        {
            SetNotes("a.tbk", "sub/in.tbk");
            var host = app.Start();
            host.Execute("tap ibopen");
            Press("a.tbk", ViewConfiguration.LongPressTimeout + 100);
            // The menu shows the file's name above its five items.
            Assert.Equal(new[] { "a.tbk", "Rename", "Copy", "Move", "Delete", "Properties" }, Views(Top).OfType<TextView>().Select(t => t.Text));
            Top.FindViewById(1).PerformClick();
            EditDialog("b.tbk");
            Assert.True(File.Exists(Path.Combine(Notes, "b.tbk")));

            Menu("b.tbk", 4);
            Assert.IsType<PasteFile>(Activity.Top);
            // The paste view starts at Storage, so the path is walked from there to Notes/sub.
            foreach (var folder in new[] { "TelmeNix", "Notes", "sub" }) Press(folder);
            host.Execute("tap btn_make_dir");
            EditDialog("made");
            Assert.Contains("made", Rows());
            host.Execute("tap btn_paste");
            Assert.True(AppFixture.WaitFor(() => Activity.Top is FileBrowser));
            // A copy leaves the original in place.
            Assert.True(File.Exists(Path.Combine(Notes, "sub", "b.tbk")) && File.Exists(Path.Combine(Notes, "b.tbk")));
            // After pasting the browser shows the folder pasted into.
            Assert.Equal(Path.Combine(Notes, "sub"), Shown(Resource.Id.file_tx_file_path));

            Menu("b.tbk", 5);
            // Again from Storage: into TelmeNix.
            Press("TelmeNix");
            host.Execute("tap btn_paste");
            string moved = Path.Combine(app.Storage, "TelmeNix", "b.tbk");
            // A move leaves no file behind.
            Assert.True(AppFixture.WaitFor(() => Activity.Top is FileBrowser && File.Exists(moved) && !File.Exists(Path.Combine(Notes, "sub", "b.tbk"))));

            Menu("b.tbk", 7);
            // The properties dialog shows the file's name.
            Assert.Equal("b.tbk", ((TextView)Dialog.Current.Window.DecorView.FindViewById(Resource.Id.fileName)).Text);
            host.Execute("dialog positive");
            Menu("b.tbk", 6);
            // Delete from the menu takes effect with no question.
            Assert.False(File.Exists(moved));
        }

        [Fact]
        public void BackOrQuitTwiceEndsAndADocumentFromTheHostAsksBeforeExitingUnsaved()
        {
            var host = app.Start();
            host.Execute("back");
            // The first back only warns; the second ends.
            Assert.False(host.Main.IsFinishing);
            host.Execute("back");
            Assert.True(host.Main.IsFinishing);

            host = app.Start();
            host.Execute("tap panelHandle");
            // Lets the left panel finish opening before its quit button is tapped.
            host.Execute("wait 600");
            host.Execute("tap leftbtnquit");
            Assert.False(host.Main.IsFinishing);
            host.Execute("tap leftbtnquit");
            Assert.True(host.Main.IsFinishing);

            // OK on the exit popup ends the whiteboard.
            host = app.Start();
            ((MainActivity)host.Main).MainView.ShowPopupWindowExit(0, null);
            // The wait lets the popup show before its button is tapped.
            AppFixture.Run(host, "wait 100", "tap btn_yes");
            Assert.True(host.Main.IsFinishing);

            string file = Path.Combine(app.Storage, "opened.tbk");
            File.WriteAllText(file, "<tbk >\n</tbk>\n");
            host = app.Start("--extra", "TB_IntentType=3", "--extra", "TB_IntentResource_Document=" + file);
            // Waits out the opening dialog, so the stroke reaches the page.
            Assert.True(AppFixture.WaitFor(() => Dialog.Current == null));
            Stroke(host);
            host.Execute("back");
            host.Execute("dialog negative");
            // Negative on the unsaved-changes question keeps the whiteboard open.
            Assert.False(host.Main.IsFinishing);
            host.Execute("back");
            host.Execute("dialog positive");
            Assert.True(host.Main.IsFinishing);
            Assert.Equal(Result.Canceled, host.Main.ResultCode);
            // Exiting without saving hands back cancelled and leaves the caller's file as it was.
            Assert.DoesNotContain("<polyline", File.ReadAllText(file));
        }

        [Fact]
        public void SplashScreenStartsTheWhiteboardWithItsExtrasAndHandsBackItsResult()
        {
            string file = Path.Combine(app.Storage, "splash", "s.tbk");
            // The splash passes its extras on to the whiteboard.
            var host = app.Start("--activity", "TelmeNix.SplashScreen", "--extra", "TB_IntentType=3", "--extra", "TB_IntentResource_Document=" + file);
            var splash = host.Main;
            Assert.IsType<SplashScreen>(splash);
            Assert.True(AppFixture.WaitFor(() => Activity.Top is MainActivity));
            Assert.Equal(file, Activity.Top.Intent.GetStringExtra("TB_IntentResource_Document"));
            Stroke(host);
            host.Execute("tap ibsave");
            // The whiteboard's result reaches the splash, which then finishes.
            Assert.True(AppFixture.WaitFor(() => splash.IsFinishing));
            Assert.Equal(Result.Ok, splash.ResultCode);
            Assert.Equal(file, splash.ResultData.GetStringExtra("TB_IntentProbe_Result_File"));
            Assert.True(File.Exists(file));

            // Backing out of the whiteboard is handed back as cancelled.
            host = app.Start("--activity", "TelmeNix.SplashScreen");
            splash = host.Main;
            Assert.True(AppFixture.WaitFor(() => Activity.Top is MainActivity));
            // Two backs, as the first only warns.
            AppFixture.Run(host, "back", "back");
            Assert.True(AppFixture.WaitFor(() => splash.IsFinishing));
            Assert.Equal(Result.Canceled, splash.ResultCode);
        }
    }
}
