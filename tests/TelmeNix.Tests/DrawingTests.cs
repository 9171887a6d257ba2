using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Android.Views;
using Launcher;
using SvgLib;
using SvgLib.Elements;
using SvgLib.Framework;
using Xunit;

namespace TelmeNix.Tests
{
    // The drawing jobs as a person does them: buttons tapped by id, fingers on the page (`content`).
    [Collection("App")]
    public class DrawingTests
    {
        readonly AppFixture app;

        public DrawingTests(AppFixture app) { this.app = app; }

        // A drag on the page in 10 px steps, as a finger sends its moves.
        static void Drag(Host host, int x0, int y0, int x1, int y1)
        {
            host.Execute($"down {x0} {y0}");
            // One move per 10 px of the longer axis, so a 300 px drag sends 30 moves. A drag under
            // 10 px sends none, only down and up. The last move lands exactly on the end point
            // because i equals n there.
            int n = Math.Max(Math.Abs(x1 - x0), Math.Abs(y1 - y0)) / 10;
            for (int i = 1; i <= n; i++) host.Execute($"move {x0 + (x1 - x0) * i / n} {y0 + (y1 - y0) * i / n}");
            host.Execute($"up {x1} {y1}");
        }

        [Fact]
        public void PenButtonsAndPopupSetTheColourAndWidthOfTheStrokeADragDraws()
        {
            var host = app.Start();
            host.Execute("tap panelHandle");
            // Lets the panel finish sliding in before its buttons are tapped.
            host.Execute("wait 600");
            host.Execute("tap leftbtnpenred");
            host.Execute("tap leftbtnpenlarge");
            Drag(host, 300, 200, 600, 200);
            host.Execute("tap panelHandle");
            // The top toolbar's popups are used only after the panel is fully gone.
            AppFixture.WaitFor(() => host.Main.FindViewById(Resource.Id.panelContent).Visibility == ViewStates.Gone);
            host.Execute("tap ibpen");
            host.Execute("tap ibtSmall");
            // The pen popup is opened again for each choice, colour after width.
            host.Execute("tap ibpen");
            host.Execute("tap ibtGreen");
            Drag(host, 300, 400, 600, 400);
            Assert.True(AppFixture.WaitFor(() => AppFixture.Elements().Count == 2));
            var strokes = AppFixture.Elements().Cast<SvgPolyline>().ToList();
            // Red with the large width gives a 10 px stroke. Green with the small width gives a 2
            // px stroke.
            Assert.Equal((Color.Red.ToArgb(), 10f), (strokes[0].Stroke.ToArgb(), strokes[0].StrokeWidth));
            Assert.Equal((Color.Green.ToArgb(), 2f), (strokes[1].Stroke.ToArgb(), strokes[1].StrokeWidth));
            // A 10 px stroke centred on y = 200 covers about 195 to 205, so y = 204 is red.
            Assert.Equal(Color.Red.ToArgb(), AppFixture.Pixel(450, 204).ToArgb());
            Assert.Equal(Color.Green.ToArgb(), AppFixture.Pixel(450, 400).ToArgb());
            // A 2 px stroke on y = 400 does not reach y = 404.
            Assert.Equal(Color.White.ToArgb(), AppFixture.Pixel(450, 404).ToArgb());
        }

        [Fact]
        public void EachShapeButtonMakesADragDrawItsShapeFromPressToRelease()
        {
            var host = app.Start();
            // The first nine come from the shape popup, the rest from the left panel.
            var shapes = new[] { ("ibtSQRT", typeof(SvgRect)), ("ibtOval", typeof(SvgRect)), ("ibtTriangle", typeof(SvgPolygon)), ("ibtTRIANGLE90", typeof(SvgTrapezia)),
                ("ibtTRAPEZOIDAL", typeof(SvgTrapezia)), ("ibtELLIPSE", typeof(SvgEllipse)), ("ibtLine", typeof(SvgPolyline)), ("ibtPARALLELOGRAM", typeof(SvgTrapezia)), ("ibtPOLYGON", typeof(SvgPolygon)),
                ("leftbtnline", typeof(SvgPolyline)), ("leftbtnrectangle", typeof(SvgRect)), ("leftbtnellipse", typeof(SvgEllipse)), ("leftbtntriangle", typeof(SvgPolygon)), ("leftbtntriangle90", typeof(SvgTrapezia)), ("leftbtntrapezoidal", typeof(SvgTrapezia)) };
            for (int i = 0; i < shapes.Length; i++)
            {
                var (button, type) = shapes[i];
                // The panel is opened once, at the first left-panel button, and stays open for the
                // rest. Each popup shape reopens the popup.
                if (button == "leftbtnline") host.Execute("tap panelHandle");
                else if (i < 9) host.Execute("tap ibshape");
                host.Execute("tap " + button);
                // A bare tap leaves no shape: none at the page's corner, none kept, no undo record.
                AppFixture.Run(host, "down 1180 760", "up 1180 760");
                Assert.False(AppFixture.Dark(AppFixture.Pixel(95, 100)));
                // Five drags per row, 210 px apart across and 220 px down. For i = 14 the drag
                // runs from (1040, 490) to (1190, 590).
                int x = 200 + i % 5 * 210, y = 50 + i / 5 * 220;
                Drag(host, x, y, x + 150, y + 100);
                var shape = AppFixture.Elements().Last();
                Assert.IsType(type, shape);
                // The bounds of a stroke take in its width.
                Rectangle drag = new Rectangle(x, y, 150, 100), bounds = Rectangle.Round(shape.GlobalBounding);
                // The bounds must hold the whole drag and lie within 2 px of it on every side.
                Assert.True(bounds.Contains(drag) && Rectangle.Inflate(drag, 2, 2).Contains(bounds), bounds.ToString());
                // Some pixel down the drag's vertical middle line is drawn.
                Assert.Contains(Enumerable.Range(y, 100), j => AppFixture.Dark(AppFixture.Pixel(x + 75, j)));
            }
            // Exactly one element per drag; the bare taps added none.
            Assert.Equal(shapes.Length, AppFixture.Elements().Count);
            // Undo takes away only the last shape.
            AppFixture.Run(host, "wait 1000", "tap panelHandle", "wait 1000", "tap ibdoedit", "tap ibtUndo");
            Assert.Equal(shapes.Length - 1, AppFixture.Elements().Count);
        }

        static string[] Lines(SvgElement text)
        {
            var lines = new List<string>();
            // Every child of the text must be a span, or the cast throws.
            for (SvgElement e = text.Child; e != null; e = e.Next) lines.Add(((SvgTSpan)e).ElementValue);
            return lines.ToArray();
        }

        [Fact]
        public void TypedLinesBecomeATextOfOneSpanEachAndALongPressEditsIt()
        {
            var host = app.Start();
            host.Execute("tap ibtext");
            host.Execute("down 300 200");
            host.Execute("up 300 200");
            // The command holds a backslash and an n, which splits the typing into the two lines
            // checked below.
            host.Execute("type ab\\ncd");
            // Leaving text mode commits the typed text.
            host.Execute("tap ibmouse");
            var text = Assert.IsType<SvgText>(Assert.Single(AppFixture.Elements()));
            Assert.Equal(new[] { "ab", "cd" }, Lines(text));
            Assert.Contains(Enumerable.Range(190, 40), y => AppFixture.Pixel(310, y).ToArgb() != Color.White.ToArgb());
            host.Execute("down 310 210");
            // Held for 1800 ms, the touch counts as a long press.
            host.Execute("wait 1800");
            host.Execute("up 310 210");
            // The editor shows the spans joined by newlines.
            Assert.Equal("ab\ncd", ((Android.Widget.EditText)WindowManagerImpl.FocusedView).Text);
            host.Execute("type e");
            host.Execute("tap ibmouse");
            // The edit changes the same element rather than adding one.
            Assert.Same(text, Assert.Single(AppFixture.Elements()));
            Assert.Equal(new[] { "ab", "cde" }, Lines(text));
        }

        [Fact]
        public void AnEraserDragAcrossAStrokeRemovesThePartUnderIt()
        {
            var host = app.Start();
            host.Execute("tap ibpen");
            host.Execute("tap ibtBig");
            Drag(host, 300, 300, 700, 300);
            Assert.True(AppFixture.WaitFor(() => AppFixture.Elements().Count == 1));
            host.Execute("tap iberase");
            Drag(host, 500, 200, 500, 400);
            // Erasing across the middle splits the one stroke into two.
            Assert.Equal(2, AppFixture.Elements().Count);
            Assert.All(AppFixture.Elements(), e => Assert.False(e.GlobalBounding.Contains(500, 300)));
            // Both ends stay drawn and the erased middle is clear.
            Assert.True(AppFixture.Dark(AppFixture.Pixel(350, 300)) && AppFixture.Dark(AppFixture.Pixel(650, 300)) && !AppFixture.Dark(AppFixture.Pixel(500, 300)));
        }

        [Fact]
        public void TheBackgroundPopupPutsTheGridsOrABlankPageUnderTheDrawing()
        {
            var host = app.Start();
            foreach (var (button, background) in new[] { ("btMiBack", SvgAttribute.SvgBackgroundImage.MiZi), ("btTiBack", SvgAttribute.SvgBackgroundImage.TianGe), ("btBlank", SvgAttribute.SvgBackgroundImage.None) })
            {
                host.Execute("tap ibmiback");
                host.Execute("tap " + button);
                Assert.Equal(background, SvgManager.Instance.CurrentSvgDocument.BackgroundImage);
                // The grids' art is a grey placeholder that fills the page.
                Assert.Equal(background != SvgAttribute.SvgBackgroundImage.None, AppFixture.Pixel(640, 400).ToArgb() != Color.White.ToArgb());
            }
        }

        [Fact]
        public void TheToolbarButtonAndThePanelHandleShowAndHideTheirBars()
        {
            var host = app.Start();
            bool Shown(int x, int y) => AppFixture.Pixel(x, y).ToArgb() != Color.White.ToArgb();
            Assert.True(Shown(56, 300));
            host.Execute("tap buttontoolbar");
            Assert.True(AppFixture.WaitFor(() => !Shown(56, 300)));
            host.Execute("tap ibpen");
            // With the toolbar hidden, tapping the pen opens no popup window.
            Assert.Single(WindowManagerImpl.Windows);
            host.Execute("tap buttontoolbar");
            Assert.True(AppFixture.WaitFor(() => Shown(56, 300)));
            var content = host.Main.FindViewById(Resource.Id.panelContent);
            Assert.False(Shown(10, 400));
            host.Execute("tap panelHandle");
            Assert.True(AppFixture.WaitFor(() => content.Visibility == ViewStates.Visible && Shown(10, 400)));
            host.Execute("tap panelHandle");
            Assert.True(AppFixture.WaitFor(() => content.Visibility == ViewStates.Gone && !Shown(10, 400)));
            // A tap while the bar slides in leaves the slide to end in its time.
            host.Execute("tap panelHandle");
            // At 300 ms the bar is still sliding in when the second tap comes.
            host.Execute("wait 300");
            host.Execute("tap panelHandle");
            host.Execute("wait 250");
            // 550 ms after the first tap the bar shows at x = 100.
            Assert.True(Shown(100, 400));
        }
    }
}
