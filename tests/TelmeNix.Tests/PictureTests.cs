using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Bitmap = Android.Graphics.Bitmap;
using Color = Android.Graphics.Color;
using Android.Views;
using Android.Widget;
using SvgLib.Elements;
using TelmeNix.MyActivity.Camera;
using TelmeNix.MyView;
using TelmeNix.UI;
using Xunit;

namespace TelmeNix.Tests
{
    [Collection("App")]
    public class PictureTests
    {
        readonly AppFixture app;

        public PictureTests(AppFixture app) { this.app = app; }

        // A real image file of one colour, written by the platform's encoder.
        static string Image(string file, int w, int h, uint argb)
        {
            // The file's extension picks PNG or JPEG. The unchecked cast lets ARGB values above
            // int.MaxValue, such as 0xFFFF0000, pass as pixels.
            using (var s = File.Create(file))
                Bitmap.CreateBitmap(Enumerable.Repeat(unchecked((int)argb), w * h).ToArray(), w, h, Bitmap.Config.Argb8888)
                    .Compress(file.EndsWith(".png") ? Bitmap.CompressFormat.Png : Bitmap.CompressFormat.Jpeg, 90, s);
            return file;
        }

        static List<SvgImage> Images() => AppFixture.Elements().OfType<SvgImage>().ToList();

        /// <summary>
        /// The most recently started activity still running.
        /// </summary>
        static Activity Top => Activity.Running.Last();

        [Fact]
        public void PictureOpensTheBrowserAtTheStorageRootAndPutsTheTappedImageOnThePage1024Wide()
        {
            Image(Path.Combine(app.Storage, "wide.png"), 1500, 600, 0xFFFF0000);
            Image(Path.Combine(app.Storage, "small.jpg"), 30, 20, 0xFF00FF00);
            File.WriteAllText(Path.Combine(app.Storage, "note.txt"), "x");
            Directory.CreateDirectory(Path.Combine(app.Storage, "photos"));
            var host = app.Start();
            host.Execute("tap ibimage");
            host.Execute("tap btPicture");
            Assert.Equal(app.Storage, Top.FindViewById<TextView>(Resource.Id.file_tx_file_path).Text);
            var rows = Top.FindViewById<ListView>(Resource.Id.file_list_views);
            var names = Enumerable.Range(0, rows.ChildCount).Select(i => rows.GetChildAt(i).FindViewById<TextView>(Resource.Id.fileName).Text).ToList();
            Assert.Contains("photos", names);
            Assert.Contains("small.jpg", names);
            // Folders and images are listed, and other files are not.
            Assert.DoesNotContain("note.txt", names);
            // 10 px below a row's top lands inside that row.
            int y = rows.GetChildAt(names.IndexOf("wide.png")).Top + 10;
            host.Execute("down 50 " + y + " file_list_views");
            host.Execute("up 50 " + y);
            Assert.True(AppFixture.WaitFor(() => Images().Count == 1));
            Assert.IsType<MainActivity>(Top);
            // The 1500 px wide image is placed 1024 wide.
            Assert.Equal(1024, Images()[0].GetImageWidth());
            host.Execute("tap panelHandle");
            host.Execute("tap leftbtnpic");
            host.Execute("tap btnPicture");
            Assert.Equal(app.Storage, Top.FindViewById<TextView>(Resource.Id.file_tx_file_path).Text);
        }

        [Fact]
        public void CameraPutsTheTakenFrameOnThePageAndBackChangesNothing()
        {
            var host = app.Start();
            host.Execute("tap ibimage");
            host.Execute("tap btCamera");
            Assert.IsType<CameraPreview>(Top);
            host.Execute("tap back_pic");
            Assert.IsType<MainActivity>(Top);
            Assert.Empty(Images());
            host.Execute("tap panelHandle");
            host.Execute("tap leftbtnpic");
            host.Execute("tap btnCamera");
            host.Execute("tap get_pic");
            Assert.True(AppFixture.WaitFor(() => Images().Count == 1));
            Assert.IsType<MainActivity>(Top);
            Assert.Equal(720, Images()[0].GetImageWidth());
        }

        [Fact]
        public void CameraHeldElsewhereClosesThePreviewAndPutsNothing()
        {
            var host = app.Start();
            // The camera is held first so the app cannot open it. Releasing it in finally frees it
            // for later tests.
            var held = Android.Hardware.Camera.Open();
            try
            {
                host.Execute("tap ibimage");
                host.Execute("tap btCamera");
                Assert.IsType<MainActivity>(Top);
                Assert.Empty(Images());
            }
            finally { held.Release(); }
        }

        static List<string> Names()
        {
            var rows = Top.FindViewById<ListView>(Resource.Id.file_list_views);
            return Enumerable.Range(0, rows.ChildCount).Select(i => rows.GetChildAt(i).FindViewById<TextView>(Resource.Id.fileName).Text).ToList();
        }

        [Fact]
        public void BrowserOfAllFilesListsNewestFirstThenByNameAndBackClimbsThenCloses()
        {
            string dir = Directory.CreateDirectory(Path.Combine(app.Storage, "same")).FullName;
            foreach (var n in new[] { "c", "a", "d", "b", "e" }) File.WriteAllText(Path.Combine(dir, n + ".png"), n);
            // Only e.png keeps a newer write time, so it comes first; the other four share a time
            // and sort by name.
            foreach (var n in new[] { "a", "b", "c", "d" }) File.SetLastWriteTime(Path.Combine(dir, n + ".png"), new System.DateTime(2024, 1, 1));
            var host = app.Start("--activity", "TelmeNix.MyActivity.FileBrowser.FileBrowser", "--extra", "_fileType=0");
            var browser = Top;
            int y = Top.FindViewById<ListView>(Resource.Id.file_list_views).GetChildAt(Names().IndexOf("same")).Top + 10;
            host.Execute("down 50 " + y + " file_list_views");
            host.Execute("up 50 " + y);
            Assert.Equal(dir, Top.FindViewById<TextView>(Resource.Id.file_tx_file_path).Text);
            Assert.Equal(new[] { "e.png", "a.png", "b.png", "c.png", "d.png" }, Names());
            // The first back climbs to the storage root. A second back there closes the browser.
            host.Execute("back");
            Assert.Equal(app.Storage, Top.FindViewById<TextView>(Resource.Id.file_tx_file_path).Text);
            host.Execute("back");
            Assert.DoesNotContain(browser, Activity.Running);
        }

        /// <summary>
        /// Started over the preview to pause it.
        /// </summary>
        class Other : Activity { }

        [Fact]
        public void VideoRecordsFromTheFirstPressToTheSecondOrToAPause()
        {
            string file = Path.Combine(app.Storage, "clip.3gp");
            foreach (bool pause in new[] { false, true })
            {
                // Deleted first, so the file's existence proves this run recorded it.
                File.Delete(file);
                var host = app.Start("--activity", "TelmeNix.MyActivity.Camera.CameraPreview", "--extra", "type=2", "--extra", "file=" + file);
                var preview = Top;
                host.Execute("down 100 100 sfView");
                host.Execute("up 100 100");
                host.Execute("tap get_pic");
                // While recording, the button reads as the end-of-video label.
                Assert.Equal(preview.GetString(Resource.String.videoend), preview.FindViewById<Button>(Resource.Id.get_pic).Text);
                if (pause)
                {
                    Activity.Start(new Android.Content.Intent(host.App, typeof(Other)));
                    Top.Finish();
                    // After the pause, this press stops no recording and the preview stays open
                    // until back.
                    host.Execute("tap get_pic");
                    Assert.Same(preview, Top);
                    host.Execute("back");
                }
                else host.Execute("tap get_pic");
                Assert.DoesNotContain(preview, Activity.Running);
                Assert.True(File.Exists(file), "pause " + pause);
            }
        }

        [Fact]
        public void CoursewarePanelListsTheFilesShowsImagesAndPagesAndTogglesFullScreen()
        {
            using var server = AppFixture.Serve(new Dictionary<string, string>(), out string root);
            string url = root + "Lesson.html";
            string red = Image(Path.Combine(app.Storage, "page1.png"), 600, 300, 0xFFFF0000), green = Image(Path.Combine(app.Storage, "page2.png"), 300, 600, 0xFF00FF00);
            var host = app.Start("--extra", "TB_IntentType=1", "--extra", "TB_IntentProbe_Files=" + string.Join(",", red, green, url),
                "--extra", "TB_IntentProbe_Document=" + Path.Combine(app.Storage, "probe.tbk"));
            host.Execute("tap ibresource");
            var panel = WindowManagerImpl.Windows.OfType<KJPicView>().Single();
            var grid = panel.FindViewById<GridView>(Resource.Id.gridview_kejian);
            Assert.True(AppFixture.WaitFor(() => panel.FindViewById(Resource.Id.body_layout).TranslationX == 0));
            Assert.Equal(3, grid.ChildCount);
            // Each grid cell is 220×200, so x = 100, 300 and 500 fall in the first, second and
            // third cells.
            Assert.All(Enumerable.Range(0, 3).Select(grid.GetChildAt), c => Assert.Equal((220, 200), (c.Width, c.Height)));

            var shown = panel.FindViewById(Resource.Id.image_show);
            var at = new int[2];
            shown.GetLocationOnScreen(at);
            // A press on the image before any file is chosen drags nothing.
            host.Execute("tap image_show");
            Assert.Single(WindowManagerImpl.Windows.OfType<KJPicView>());
            host.Execute("down 300 100 gridview_kejian");
            host.Execute("up 300 100");
            // The second cell is the green page, shown at the image view's centre.
            Assert.Equal(Color.Green.ToArgb(), WindowManagerImpl.DrawScreen().GetPixel(at[0] + shown.Width / 2, at[1] + shown.Height / 2));
            void DoubleTap(string id, int width)
            {
                // The 700 ms wait keeps these two taps apart from earlier ones, so they count as
                // one double tap. Each double tap toggles the panel between full screen and half
                // width.
                AppFixture.Run(host, "wait 700", "tap " + id, "tap " + id);
                Assert.Equal(width, panel.Width);
            }
            DoubleTap("image_show", WindowManagerImpl.ScreenWidth);
            DoubleTap("image_show", WindowManagerImpl.ScreenWidth / 2);

            host.Execute("down 500 100 gridview_kejian");
            host.Execute("up 500 100");
            var web = panel.FindViewById<MyWebView>(Resource.Id.webView);
            Assert.True(AppFixture.WaitFor(() => !web.Settings.BlockNetworkImage));
            Assert.Equal(url, web.Url);
            Assert.Equal(ViewStates.Visible, panel.FindViewById<WebShowView>(Resource.Id.web_show).Visibility);
            Assert.Equal(ViewStates.Gone, shown.Visibility);
            // The web view counts its first tap against the time it was made.
            DoubleTap("webView", WindowManagerImpl.ScreenWidth);
            DoubleTap("webView", WindowManagerImpl.ScreenWidth / 2);
            // Dragged out past its left edge, the page's picture follows the finger.
            AppFixture.Run(host, "down 300 300 webView", "move 100 300", "move -20 300");
            var drag = WindowManagerImpl.Windows.OfType<ImageView>().Single();
            Assert.Equal(ViewStates.Visible, drag.Visibility);
            host.Execute("up -20 300");
            // Lifting the finger removes the dragged picture's window.
            Assert.Empty(WindowManagerImpl.Windows.OfType<ImageView>());
        }

        [Fact]
        public void DraggingTheShownImageInsertsItOnThePageAndTapsSlideThePanelOut()
        {
            string file = Image(Path.Combine(app.Storage, "slide.png"), 400, 200, 0xFF0000FF);
            var host = app.Start("--extra", "TB_IntentType=1", "--extra", "TB_IntentProbe_Files=" + file,
                "--extra", "TB_IntentProbe_Document=" + Path.Combine(app.Storage, "probe.tbk"));
            host.Execute("tap kjpic");
            host.Execute("wait 600");
            host.Execute("down 100 100 gridview_kejian");
            host.Execute("up 100 100");
            host.Execute("down 300 300 image_show");
            // The finger ends left of the screen, outside the panel, which inserts the image.
            host.Execute("move 0 300");
            host.Execute("up -300 300");
            Assert.Empty(WindowManagerImpl.Windows.OfType<KJPicView>());
            var image = Assert.Single(Images());
            // The image is inserted at (172, 200) at its own 400 px width.
            Assert.Equal((172f, 200f, 400), (image.nX, image.nY, image.GetImageWidth()));

            foreach (var close in new[] { "handle" })
            {
                host.Execute("tap ibresource");
                host.Execute("wait 600");
                host.Execute("tap " + close);
                Assert.True(AppFixture.WaitFor(() => !WindowManagerImpl.Windows.OfType<KJPicView>().Any()), close);
            }
        }
    }
}
