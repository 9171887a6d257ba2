using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Bitmap = Android.Graphics.Bitmap;
using BitmapFactory = Android.Graphics.BitmapFactory;
using Android.Media;
using Android.Views;
using Android.Widget;
using Launcher;
using SvgLib;
using SvgLib.Elements;
using SvgLib.Framework;
using TelmeNix.UI;
using Xunit;
using Color = Android.Graphics.Color;
using RectangleF = System.Drawing.RectangleF;
using SizeF = System.Drawing.SizeF;

namespace TelmeNix.Tests
{
    // The host's channels: clipboard commands, group sharing, screen lock, links and drops from other apps.
    [Collection("App")]
    public class ChannelTests
    {
        readonly AppFixture app;

        public ChannelTests(AppFixture app) { this.app = app; }

        /// <summary>
        /// 200x150, red fill; a drop puts its top left at the given point.
        /// </summary>
        const string Rect = "<rect fill=\"Red\" stroke=\"Black\" x=\"0\" y=\"0\" width=\"200\" height=\"150\"/>";

        static ClipData Clip(Host host) => ((ClipboardManager)host.App.GetSystemService("clipboard")).PrimaryClip;

        [Fact]
        public void SaveAndExitSavesTheCallersDocumentAndHandsItBackWhileNoSaveCloseEndsWithoutSaving()
        {
            string doc = Path.Combine(app.Storage, "exit.tbk"), other = Path.Combine(app.Storage, "other.tbk");
            // Type 3 with a document: the start is acknowledged by the TB_StartOK clip.
            var host = app.Start("--extra", "TB_IntentType=3", "--extra", "TB_IntentResource_Document=" + doc);
            Assert.Equal("TB_StartOK", Clip(host).Description.Label);
            host.Execute("drop TRACEBoard " + Rect + " 300 300");
            host.Execute("clip TB_SaveAndExit x");
            // Saving comes before the finish, so this waits; the no-save close below finishes at
            // once.
            Assert.True(AppFixture.WaitFor(() => host.Main.IsFinishing));
            Assert.Equal(Result.Ok, host.Main.ResultCode);
            Assert.Equal(doc, host.Main.ResultData.GetStringExtra("TB_IntentProbe_Result_File"));
            Assert.True(File.Exists(doc));

            host = app.Start("--extra", "TB_IntentType=3", "--extra", "TB_IntentResource_Document=" + other);
            host.Execute("drop TRACEBoard " + Rect + " 300 300");
            host.Execute("clip TB_NoSave_Close x");
            Assert.True(host.Main.IsFinishing);
            Assert.Equal(Result.Canceled, host.Main.ResultCode);
            // The no-save close leaves the caller's file unwritten.
            Assert.False(File.Exists(other));
        }

        [Fact]
        public void ScreenShotStartSendsAJpgOfTheScreenThenANewOneAfterEachChangeUntilStop()
        {
            var host = app.Start();
            host.Execute("drop TRACEBoard " + Rect + " 100 100");
            host.Execute("clip TB_ScreenShotStart x");
            Assert.Equal("TB_ShotScreen_Bitmap", Clip(host).Description.Label);
            string first = Clip(host).GetItemAt(0).Text, log = Path.Combine(app.Storage, "TelmeNix", "Log");
            Assert.Equal(log, Path.GetDirectoryName(first));
            // The screen, 1280 wide, fitted into 1024x768: the red rectangle at 100-300 lies at 80-240.
            var shot = BitmapFactory.DecodeFile(first);
            Assert.Equal(1024, shot.Width);
            int red = shot.GetPixel(160, 160);
            // Red above 200 and green below 60, not exact values, as the shot is a JPEG.
            Assert.True((red >> 16 & 0xFF) > 200 && (red >> 8 & 0xFF) < 60, red.ToString("X"));

            // A change on the page, which must bring a second shot.
            AppFixture.Run(host, "down 600 600", "move 700 650", "up 700 650");
            // Waits for a new file name, not just the label.
            Assert.True(AppFixture.WaitFor(() => Clip(host).Description.Label == "TB_ShotScreen_Bitmap" && Clip(host).GetItemAt(0).Text != first));
            Assert.True(File.Exists(Clip(host).GetItemAt(0).Text));
            host.Execute("clip TB_ScreenShotStop x");
            // After the stop a change sends nothing; the wait leaves time for a late send.
            AppFixture.Run(host, "down 600 500", "up 600 500", "wait 300");
            Assert.Equal("", Clip(host).Description.Label);
            // Exactly the first shot and the one after the change; this assumes no earlier test
            // left JPEGs in Log.
            Assert.Equal(2, Directory.GetFiles(log, "*.jpg").Length);
        }

        [Fact]
        public void GroupSharesGoToTheHostAndTheStudentsSharesFillTheGridAndPasteOntoThePage()
        {
            // Type 0, two students of group 1: Ann (s1) and Bob (s2).
            var host = app.Start("--extra", "TB_IntentType=0", "--extra",
                "TB_Student_Infos=[{\"GroupName\":\"G1\",\"Groupid\":\"1\",\"StudentID\":\"s1\",\"StudentName\":\"Ann\"},{\"GroupName\":\"G1\",\"Groupid\":\"1\",\"StudentID\":\"s2\",\"StudentName\":\"Bob\"}]");
            host.Execute("drop TRACEBoard " + Rect + " 300 300");
            host.Execute("tap ibgroup");
            var panel = WindowManagerImpl.Windows.OfType<GroupShareDataView>().Single();
            var grid = panel.FindViewById<GridView>(Resource.Id.gridStuShareData);
            // The drag below must land on the panel where it ends up, so this waits for
            // TranslationX to reach 0.
            Assert.True(AppFixture.WaitFor(() => panel.FindViewById(Resource.Id.ll_baoliu).TranslationX == 0));

            // The selected rectangle dragged onto the panel goes to the first student's share folder and to the host.
            AppFixture.Run(host, "down 350 330", "move 360 340", "move 1000 400", "up 1000 400");
            Assert.Equal("TB_Groupshare_Send", Clip(host).Description.Label);
            string sent = Clip(host).GetItemAt(0).Text;
            Assert.Equal(Path.Combine(app.Storage, "TelmeNix", "ShareData"), Path.GetDirectoryName(sent));
            // Share files are named group_student_: group 1, student s1.
            Assert.StartsWith("1_s1_", Path.GetFileName(sent));
            Assert.Contains("<rect", File.ReadAllText(sent));
            // The share just sent is the grid's first entry.
            Assert.True(AppFixture.WaitFor(() => grid.ChildCount == 1));

            const string Share = "<rect fill=\"Blue\" stroke=\"Blue\" x=\"0\" y=\"0\" width=\"100\" height=\"80\"/>";
            var texts = new Dictionary<string, string> { ["/1_s2_a.xml"] = Share, ["/1_s1_b.xml"] = Share };
            using var server = AppFixture.Serve(texts, out string root);
            // One URL adds one entry: two in all.
            host.Execute("clip TB_Groupshare_Receive " + root + "1_s2_a.xml");
            Assert.True(AppFixture.WaitFor(() => grid.ChildCount == 2));
            // An entry of a student not in the group is left out.
            texts["/list"] = root + "1_s1_b.xml," + root + "1_x_b.xml," + root + "1_s2_a.xml";
            host.Execute("clip TB_Groupshare_WebUrl " + root + "list");
            // Three listed, one left out: 2 + 2 = 4.
            Assert.True(AppFixture.WaitFor(() => grid.ChildCount == 4));
            // Arrival order: the sent share (s1), the received one (s2), then the list's s1 and s2
            // entries.
            Assert.Equal(new[] { "Ann", "Bob", "Ann", "Bob" }, Enumerable.Range(0, 4).Select(i => grid.GetChildAt(i).FindViewById<TextView>(Resource.Id.ssdivstudentname).Text));
            var thumbnail = grid.GetChildAt(1).FindViewById(Resource.Id.ssdiviicstuthumbnail);
            var at = new int[2];
            thumbnail.GetLocationOnScreen(at);
            // Entry 1 is Bob's blue share; its thumbnail's centre shows the fill.
            Assert.Equal(Color.Blue.ToArgb(), WindowManagerImpl.DrawScreen().GetPixel(at[0] + thumbnail.Width / 2, at[1] + thumbnail.Height / 2));

            // Bob's share dragged from the grid onto the page.
            AppFixture.Run(host, "down 300 100 gridStuShareData", "move 0 100", "move -500 200", "up -500 200");
            // The first rectangle and the pasted share.
            Assert.Equal(2, AppFixture.Elements().Count);
            // The pasted share keeps its own 100x80 size.
            Assert.Equal(new SizeF(100, 80), AppFixture.Elements()[1].GlobalBounding.Size);
        }

        [Fact]
        public void TheLockBroadcastCoversTheScreenAndTakesItsTouchesUntilTheUnlockBroadcast()
        {
            var host = app.Start();
            var overlay = host.Main.FindViewById(Resource.Id.ScreenLock1);
            int windows = WindowManagerImpl.Windows.Count;
            // The hide broadcast shows the overlay; the show broadcast below hides it again.
            host.Execute("broadcast android.intent.action.zenvonor.systembutton.hide");
            Assert.Equal(ViewStates.Visible, overlay.Visibility);
            Assert.Equal(Color.Black.ToArgb(), WindowManagerImpl.DrawScreen().GetPixel(640, 400));
            host.Execute("tap ibpen");
            // While locked the pen tap reaches nothing, so no window opens; unlocked it opens one.
            Assert.Equal(windows, WindowManagerImpl.Windows.Count);
            host.Execute("broadcast android.intent.action.zenvonor.systembutton.show");
            Assert.Equal(ViewStates.Gone, overlay.Visibility);
            host.Execute("tap ibpen");
            Assert.Equal(windows + 1, WindowManagerImpl.Windows.Count);
        }

        [Fact]
        public void TappingTheLinkMarkPlaysTheVideoOverTheElementAndTheVoiceMarkPlaysTheSound()
        {
            string video = Path.Combine(app.Storage, "v.mp4"), sound = Path.Combine(app.Storage, "s.mp3");
            File.WriteAllText(video, "x");
            File.WriteAllText(sound, "x");
            var host = app.Start();
            // target links the video; voice, below, the sound.
            host.Execute($"drop TRACEBoard <rect fill=\"none\" stroke=\"Black\" x=\"0\" y=\"0\" width=\"200\" height=\"150\" target=\"{video}\"/> 300 300");
            host.Execute($"drop TRACEBoard <rect fill=\"none\" stroke=\"Black\" x=\"0\" y=\"0\" width=\"200\" height=\"150\" voice=\"{sound}\"/> 700 300");
            host.Execute("tap ibmouse");
            // The first tap selects the element, the second hits its link mark, beside the rotation centre in the middle.
            AppFixture.Run(host, "down 300 350", "up 300 350", "down 385 360", "up 385 360");
            // Two taps: the element at 300,300 is selected, then 385,360 hits its link mark.
            var videoView = (VideoView)host.Main.FindViewById(Resource.Id.videoView);
            Assert.True(videoView.IsPlaying);
            int[] at = new int[2];
            videoView.GetLocationOnScreen(at);
            // The video takes the element's place and size: 300,300, 200x150.
            Assert.Equal(new[] { 300, 300, 200, 150 }, new[] { at[0], at[1], videoView.Width, videoView.Height });
            // A tap elsewhere stops the video and hides its view.
            AppFixture.Run(host, "down 600 600", "up 600 600");
            Assert.False(videoView.IsPlaying);
            Assert.Equal(ViewStates.Gone, videoView.Visibility);

            // The voice mark is the bottom right corner of the selected element.
            var player = (MediaPlayer)typeof(MainView).GetField("mMediaPlayer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(((MainActivity)host.Main).MainView);
            // Element 700-900 by 300-450; the voice mark at 885,435 is 15 px inside its bottom
            // right corner.
            AppFixture.Run(host, "down 700 350", "up 700 350", "down 885 435", "up 885 435");
            Assert.True(player.IsPlaying);
            // A second tap on the mark stops the sound.
            AppFixture.Run(host, "down 885 435", "up 885 435");
            Assert.False(player.IsPlaying);
        }

        [Fact]
        public void PageXmlAndAnImageDroppedFromAnotherAppLandWhereTheyAreDropped()
        {
            string picture = Path.Combine(app.Storage, "drop.png");
            // A solid green 40x30 PNG.
            using (var s = File.Create(picture))
                Bitmap.CreateBitmap(Enumerable.Repeat(Color.Green.ToArgb(), 40 * 30).ToArray(), 40, 30, Bitmap.Config.Argb8888).Compress(Bitmap.CompressFormat.Png, 100, s);
            var host = app.Start();
            host.Execute("drop TRACEBoard " + Rect + " 900 500");
            host.Execute($"drop TB_Probe_Bitmap {picture} 200 100");
            // The page drop keeps the 200x150 rectangle's size, top left at 900,500.
            Assert.Equal(new RectangleF(900, 500, 200, 150), AppFixture.Elements()[0].GlobalBounding);
            var image = Assert.IsType<SvgImage>(AppFixture.Elements()[1]);
            // The image lands at its own size, top left at the drop point.
            Assert.Equal(new RectangleF(200, 100, 40, 30), image.GlobalBounding);
            // 220,115 lies inside 200-240 by 100-130.
            Assert.Equal(Color.Green.ToArgb(), WindowManagerImpl.DrawScreen().GetPixel(220, 115));
        }
    }
}
