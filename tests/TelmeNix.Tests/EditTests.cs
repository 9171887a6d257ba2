using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Launcher;
using SvgLib;
using SvgLib.Framework;
using SvgLib.Framework.Enum;
using Xunit;

namespace TelmeNix.Tests
{
    // Selecting, transforming, undoing, deleting and paging as a person does them: buttons tapped by id, fingers on the page (`content`).
    [Collection("App")]
    public class EditTests
    {
        readonly AppFixture app;

        public EditTests(AppFixture app) { this.app = app; }

        /// <summary>
        /// Internal ids of the selected elements.
        /// </summary>
        static List<int> Selected() => SvgManager.Instance.CurrentListIdOfSelectedObjects;

        // Two rectangles drawn from the left panel, then select mode.
        Host StartWithRectangles()
        {
            var host = app.Start();
            // The rectangles are 200×150 at (300, 300) and 100×100 at (600, 300).
            AppFixture.Run(host, "tap panelHandle", "wait 1000", "tap leftbtnrectangle", "dr 300 300 500 450", "dr 600 300 700 400", "tap leftbtnmouse");
            Assert.Equal(2, AppFixture.Elements().Count);
            return host;
        }

        static bool Dark(int x, int y) => AppFixture.Dark(AppFixture.Pixel(x, y));

        [Fact]
        public void InSelectModeTouchesSelectMoveRotateStretchAndRubberBandTheElements()
        {
            var host = StartWithRectangles();
            var (r1, r2) = (AppFixture.Elements()[0], AppFixture.Elements()[1]);
            // (301, 375) is on the first rectangle's left edge, halfway down its 300 to 450
            // height.
            AppFixture.Run(host, "down 301 375", "up 301 375");
            Assert.Equal(new[] { r1.InternalId }, Selected());
            // The micro-control window shows on the screen.
            var copy = WindowManagerImpl.Windows.Select(w => w.FindViewById(Resource.Id.ctrl_edit_copy)).Last(v => v != null);
            var at = new int[2];
            copy.GetLocationOnScreen(at);
            // Holds only when the window's left is at least 0 and its right is at most the screen
            // width.
            Assert.InRange(at[0] + copy.Width, copy.Width, WindowManagerImpl.ScreenWidth);
            // A drag of (100, 50) moves the rectangle from (300, 300) to (400, 350).
            AppFixture.Run(host, "dr 301 375 401 425");
            Assert.Equal(new PointF(400, 350), r1.GlobalBounding.Location);
            Assert.True(Dark(400, 400));
            // The rotate handle stands above the top edge's middle.
            AppFixture.Run(host, "dr 500 320 650 425");
            Assert.InRange(r1.RotateAngle, 89, 91);

            // Selects the second rectangle by its left edge, then drags from just past its
            // bottom-right corner at (700, 400). Its width goes from 100 to 160.
            AppFixture.Run(host, "down 601 350", "up 601 350", "dr 710 410 760 460");
            Assert.Equal(new[] { r2.InternalId }, Selected());
            Assert.Equal(160, r2.GlobalBounding.Width, 1);
            // A second finger moving away from the first spreads the pinch and widens the element
            // a little.
            AppFixture.Run(host, "down 650 380", "down2 750 380", "move2 800 380", "move2 850 380", "up2 850 380", "up 650 380");
            Assert.InRange(r2.GlobalBounding.Width, 162, 170);
            // A second finger moving up around the first turns the element by a small angle.
            AppFixture.Run(host, "down 750 380", "down2 650 380", "move2 650 365", "move2 650 340", "up2 650 340", "up 750 380");
            Assert.InRange(r2.RotateAngle, 0.5, 3);
            // Turned the other way, it rotates back.
            double turned = r2.RotateAngle;
            AppFixture.Run(host, "down 750 380", "down2 650 380", "move2 650 395", "move2 650 420", "up2 650 420", "up 750 380");
            Assert.InRange(r2.RotateAngle, turned - 3, turned - 0.5);

            // Only the second rectangle is selected by the band.
            AppFixture.Run(host, "dr 550 250 900 600");
            Assert.Equal(new[] { r2.InternalId }, Selected());
        }

        [Fact]
        public void MicroControlButtonsMoveScaleRotateLayerAndCopyTheSelection()
        {
            var host = StartWithRectangles();
            var r1 = AppFixture.Elements()[0];
            // Each direction button moves the selection by 5 px: (300, 300) becomes (305, 305).
            AppFixture.Run(host, "down 301 375", "up 301 375", "tap ctrl_direction_right", "tap ctrl_direction_bottom");
            Assert.Equal(new PointF(305, 305), r1.GlobalBounding.Location);
            AppFixture.Run(host, "tap ctrl_graph_size_up", "tap ctrl_graph_rotate_right");
            // Size-up takes the width from 200 to 210, and rotate-right turns it by 0.2.
            Assert.Equal(210, r1.GlobalBounding.Width, 1);
            Assert.Equal(0.2f, r1.RotateAngle, 3);
            AppFixture.Run(host, "tap ctrl_graph_move_first");
            // Moving to front puts the element at the end of the element list.
            Assert.Same(r1, AppFixture.Elements().Last());
            AppFixture.Run(host, "tap ctrl_graph_move_back", "tap ctrl_edit_copy");
            Assert.Equal(3, AppFixture.Elements().Count);
            Assert.Same(r1, AppFixture.Elements()[0]);
            // The copy is added third, at the original's location.
            Assert.Equal(r1.GlobalBounding.Location, AppFixture.Elements()[2].GlobalBounding.Location);
        }

        [Fact]
        public void UndoAndRedoFromTheirPopupTakeAwayAndPutBackTheLastShape()
        {
            var host = StartWithRectangles();
            AppFixture.Run(host, "tap panelHandle", "wait 1000", "tap ibdoedit", "tap ibtUndo");
            Assert.Single(AppFixture.Elements());
            // (650, 301) lies on the second rectangle's top edge, so it is dark only while that
            // shape exists.
            Assert.False(Dark(650, 301));
            AppFixture.Run(host, "tap ibdoedit", "tap ibtRedo");
            Assert.Equal(2, AppFixture.Elements().Count);
            Assert.True(Dark(650, 301));
        }

        [Fact]
        public void DeleteButtonsAskBeforeAPageGoesAndTellWhenNothingIsSelected()
        {
            var host = StartWithRectangles();
            var output = new StringWriter();
            var stdout = Console.Out;
            // The toast is read from standard output. The finally block restores the console even
            // if a step throws.
            Console.SetOut(output);
            try { AppFixture.Run(host, "tap panelHandle", "wait 1000", "tap ibdelete", "tap ibtTiBack"); }
            finally { Console.SetOut(stdout); }
            // With nothing selected, the delete popup only tells the user so.
            Assert.Contains("Toast: " + host.Main.GetString(Resource.String.NoObSelected), output.ToString());
            AppFixture.Run(host, "tap ibdelete", "tap ibtMiBack");
            Assert.NotNull(Dialog.Current);
            // Negative keeps the page. The page-delete button on the left panel then removes only
            // the selected rectangle.
            AppFixture.Run(host, "dialog negative", "tap panelHandle", "down 601 350", "up 601 350", "tap leftbtndeletepage");
            Assert.Single(AppFixture.Elements());
            AppFixture.Run(host, "tap leftbtndel");
            Assert.Single(AppFixture.Elements());
            // The other left-panel delete asks first, and the page empties only on positive.
            AppFixture.Run(host, "dialog positive");
            Assert.Empty(AppFixture.Elements());
        }

        [Fact]
        public void PageButtonsSwipesAndAPageLinkMoveBetweenPages()
        {
            // A fresh manager with three pages. The rectangle links to the third page (index 2).
            var m = SvgManager.Instance = SvgManager.GetNewInstance();
            var link = SvgManagerTests.DrawShape(m, OperationState.STATE_RECT, 300, 300, 500, 450);
            m.OnInsertPage(-1, null);
            m.OnInsertPage(-1, null);
            link.Target = m.GuidListOfDocuments[2];
            string file = Path.Combine(app.Storage, "pages.tbk");
            m.Save(file);

            var host = app.Start("--extra", "TB_IntentType=3", "--extra", "TB_IntentResource_Document=" + file);
            var number = host.Main.FindViewById<TextView>(Resource.Id.pageNum);
            // Waits until the saved document is loaded and no dialog is open.
            Assert.True(AppFixture.WaitFor(() => number.Text == "1/3" && Dialog.Current == null));
            AppFixture.Run(host, "tap page_next", "tap page_next");
            Assert.Equal("3/3", number.Text);
            AppFixture.Run(host, "tap page_pre");
            Assert.Equal("2/3", number.Text);
            // A swipe starts on the number between the two arrows.
            AppFixture.Run(host, "dr 190 24 40 24 PageNum");
            Assert.Equal("3/3", number.Text);
            AppFixture.Run(host, "dr 50 24 200 24 PageNum", "dr 50 24 200 24 PageNum");
            Assert.Equal("1/3", number.Text);
            var b = AppFixture.Elements()[0].GlobalBounding;
            // Tapping inside the linked rectangle's left edge jumps to its target page.
            AppFixture.Run(host, $"down {b.X + 2} {b.Y + b.Height / 2}", $"up {b.X + 2} {b.Y + b.Height / 2}");
            Assert.Equal("3/3", number.Text);
            Assert.Equal(2, SvgManager.Instance.CurrentSvgDocumentIndex);
            // Deleting page 2 of 3 leaves 2 pages. Undo brings the page count back to 3 and redo
            // removes it again.
            AppFixture.Run(host, "tap page_pre", "tap ibdelete", "tap ibtMiBack", "dialog positive");
            Assert.Equal("2/2", number.Text);
            AppFixture.Run(host, "tap ibdoedit", "tap ibtUndo");
            Assert.Equal("2/3", number.Text);
            AppFixture.Run(host, "tap ibdoedit", "tap ibtRedo");
            Assert.Equal("2/2", number.Text);
            // A caller off the main thread waits until the page has changed.
            var view = ((MainActivity)host.Main).MainView;
            // Runs on a pool thread rather than the main thread.
            var waiting = System.Threading.Tasks.Task.Run(view.OnPrevPageAsyncAndWait);
            Assert.True(AppFixture.WaitFor(() => waiting.IsCompleted));
            Assert.Equal("1/2", number.Text);
            waiting = System.Threading.Tasks.Task.Run(view.OnNextPageAsyncAndWait);
            Assert.True(AppFixture.WaitFor(() => waiting.IsCompleted));
            Assert.Equal("2/2", number.Text);
        }
    }
}
