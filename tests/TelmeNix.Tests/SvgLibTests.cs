using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Android.Graphics;
using SkiaSharp;
using SvgLib;
using SvgLib.Elements;
using SvgLib.Framework;
using SvgLib.Framework.Enum;
using Xunit;

using Bitmap = Android.Graphics.Bitmap;
using Color = System.Drawing.Color;
using PointF = System.Drawing.PointF;

namespace TelmeNix.Tests
{
    public class SvgLibTests
    {
        /// <summary>
        /// Two decimals in the library's own number format, so values set here match the text it
        /// writes, as in the "200$00" points below.
        /// </summary>
        static string F(float v)
        {
            return v.ToString("f2", SvgElement.localFormatProvider);
        }

        /// <summary>
        /// Every element goes into the top group before its attributes are finished and it is
        /// ended; the tests build elements by hand in this order.
        /// </summary>
        static T Add<T>(SvgDoc doc, T e) where T : SvgElement
        {
            doc.AddElement(doc.GetSvgTopGroup(), e);
            e.FinishEleAttr();
            e.SvgEnd();
            return e;
        }

        static T Styled<T>(T shape, Color fill) where T : SvgBasicShape
        {
            shape.Fill = fill;
            shape.Stroke = Color.Black;
            shape.StrokeWidth = 2;
            return shape;
        }

        // Where NewPage puts its elements; the text's box is wide enough for its glyphs.
        static readonly RectangleF[] Boxes =
        {
            new RectangleF(20, 20, 80, 60), new RectangleF(130, 25, 80, 50), new RectangleF(250, 20, 60, 60), new RectangleF(340, 20, 80, 60),
            new RectangleF(20, 120, 80, 60), new RectangleF(130, 120, 80, 60), new RectangleF(240, 100, 150, 90), new RectangleF(400, 130, 40, 30)
        };

        // One element of each kind, side by side on a 480x200 area of the page.
        static SvgDoc NewPage()
        {
            // Each shape's box matches its entry in Boxes, in the same order: the ellipse at
            // centre (170,50), 80 by 50, spans 130..210 by 25..75, and the circle of radius 30 at
            // (280,50) spans 250..310 by 20..80.
            SvgDoc doc = new SvgDoc();
            Add(doc, Styled(new SvgRect(doc) { X = F(20), Y = F(20), Width = F(80), Height = F(60) }, Color.Red));
            Add(doc, Styled(new SvgEllipse(doc) { CX = F(170), CY = F(50), Width = F(80), Height = F(50) }, Color.Blue));
            Add(doc, Styled(new SvgCircle(doc, F(280), F(50), F(30)), Color.Green));
            Add(doc, Styled(new SvgPolygon(doc, "360$00,20$00 420$00,80$00 340$00,80$00"), Color.Orange));
            Add(doc, Styled(new SvgPolyline(doc, "20$00,120$00 60$00,180$00 100$00,130$00"), Color.Transparent));
            Add(doc, Styled(new SvgTrapezia(doc) { X = F(130), Y = F(120), Width = F(80), Height = F(60), Type = SvgAttribute.SvgTrapeziaType.general }, Color.Purple));
            SvgText text = Add(doc, new SvgText(doc) { X = F(240), Y = F(120), FontSize = F(20), Fill = Color.Black });
            // "<" and "&" must be escaped when written and unescaped when read, which the
            // read-back test checks.
            string[] lines = { "a < b", "c & d" };
            for (int i = 0; i < lines.Length; i++)
            {
                SvgTSpan span = doc.AddTSpan(text);
                span.X = F(0);
                span.Y = F(20 + 30 * i);
                span.FontSize = text.FontSize;
                span.Fill = text.Fill;
                span.ElementValue = lines[i];
                span.FinishEleAttr();
            }
            // The text's box is set only from its spans, so it is updated after all of them are
            // added.
            text.UpdateBoundingFromChildren();
            SvgImage image = doc.AddImage(doc.GetSvgTopGroup());
            Bitmap bitmap = Bitmap.CreateBitmap(40, 30, Bitmap.Config.Argb8888);
            new Canvas(bitmap).DrawColor(Android.Graphics.Color.Blue);
            // No width or height is set; the 40x30 entry in Boxes at (400,130) is the bitmap's
            // size.
            image.EncodeWithImage(bitmap);
            image.X = F(400);
            image.Y = F(130);
            image.FinishEleAttr();
            image.SvgEnd();
            return doc;
        }

        [Fact]
        public void PageWrittenToXmlReadsBackWithTheSameElementsAndAttributes()
        {
            SvgDoc page = NewPage();
            // The whole page is rebuilt from its XML text alone, so every attribute and the page
            // GUID must be written into it.
            SvgDoc read = new SvgDoc(page.GetSvgRoot().GetTagXml());
            List<SvgElement> before = AppFixture.Elements(page), after = AppFixture.Elements(read);
            Assert.Equal(new[] { "rect", "ellipse", "circle", "polygon", "polyline", "trapezia", "text", "image" }, after.ConvertAll(e => e.ElementName));
            for (int i = 0; i < before.Count; i++)
                Assert.Equal(before[i].GetTagXml(), after[i].GetTagXml());
            Assert.Equal(new[] { "a < b", "c & d" }, new[] { after[6].Child.ElementValue, after[6].Child.Next.ElementValue });
            Assert.Equal(page.GUID, read.GUID);
        }

        static SKBitmap Draw(SvgDoc doc, int width, int height)
        {
            Bitmap bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(bitmap);
            // -1 is every ARGB bit set, opaque white, the colour the pixel test skips.
            canvas.DrawColor(new Android.Graphics.Color(-1));
            foreach (SvgElement e in AppFixture.Elements(doc))
            {
                // Each element is drawn between Save and Restore so a transform it sets does not
                // move the next one.
                canvas.Save();
                e.DrawShape(canvas);
                canvas.Restore();
            }
            MemoryStream png = new MemoryStream();
            // PNG keeps every pixel, so SkiaSharp reads back exactly what Canvas drew.
            bitmap.Compress(Bitmap.CompressFormat.Png, 100, png);
            return SKBitmap.Decode(png.ToArray());
        }

        [Fact]
        public void DrawnPageChangesThePixelsUnderItsShapesAndNoOthers()
        {
            SvgDoc page = NewPage();
            SKBitmap pixels = Draw(page, 480, 220);
            // 6 on each side lets the 2-wide stroke and its smoothed edge count as part of the
            // shape.
            List<RectangleF> boxes = new List<RectangleF>(Boxes).ConvertAll(b => RectangleF.Inflate(b, 6, 6));
            int[] changed = new int[boxes.Count];
            for (int y = 0; y < pixels.Height; y++)
            {
                for (int x = 0; x < pixels.Width; x++)
                {
                    if (pixels.GetPixel(x, y) == SKColors.White)
                        continue;
                    // Inflated boxes 6 and 7 overlap; a pixel there counts for the first one.
                    int i = boxes.FindIndex(b => b.Contains(x, y));
                    Assert.True(i >= 0, "pixel " + x + "," + y + " is off every shape");
                    changed[i]++;
                }
            }
            // The text is left out: its glyphs depend on the fonts of the machine.
            for (int i = 0; i < changed.Length; i++)
                Assert.True(i == 6 || changed[i] > 100, "element " + i + " changed " + changed[i] + " pixels");
        }

        [Fact]
        public void SearchPointFindsADrawnShapeInsideItAndNotFarOutside()
        {
            SvgDoc page = NewPage();
            Draw(page, 480, 220);
            List<SvgElement> elements = AppFixture.Elements(page);
            // (60,50) is inside the filled rectangle 20..100 by 20..80.
            Assert.Equal(SvgElement.PointPosition.ppSelect, elements[0].SearchPoint(new PointF(60, 50)));
            Assert.Equal(SvgElement.PointPosition.ppUndefined, elements[0].SearchPoint(new PointF(300, 190)));
            // Shapes without fill are found near their outline or points only.
            ((SvgRect)elements[0]).Fill = Color.Transparent;
            Assert.Equal(SvgElement.PointPosition.ppUndefined, elements[0].SearchPoint(new PointF(60, 50)));
            // (22,50) is 2 inside the left edge.
            Assert.Equal(SvgElement.PointPosition.ppSelect, elements[0].SearchPoint(new PointF(22, 50)));
            // (62,176) is near the vertex (60,180); (80,125) is 30 above the edge from (60,180) to
            // (100,130), which passes (80,155).
            Assert.Equal(SvgElement.PointPosition.ppSelect, elements[4].SearchPoint(new PointF(62, 176)));
            Assert.Equal(SvgElement.PointPosition.ppUndefined, elements[4].SearchPoint(new PointF(80, 125)));
            // A small ellipse is not found far from it.
            SvgEllipse dot = Add(page, Styled(new SvgEllipse(page) { CX = F(460), CY = F(200), Width = F(6), Height = F(6) }, Color.Transparent));
            Assert.Equal(SvgElement.PointPosition.ppUndefined, dot.SearchPoint(new PointF(60, 50)));
            // An unfilled polygon flipped left to right is found past the end of an edge as drawn, not of its mirror.
            SvgPolygon polygon = (SvgPolygon)elements[3];
            polygon.Fill = Color.Transparent;
            polygon.IsHorizFliped = true;
            // Mirrored about x 380, the edge runs from (400,20) to (340,80), and (325,95) lies 15
            // further along it; (435,95) lies past the unflipped edge (360,20)-(420,80).
            Assert.Equal(SvgElement.PointPosition.ppSelect, polygon.SearchPoint(new PointF(325, 95)));
            Assert.Equal(SvgElement.PointPosition.ppUndefined, polygon.SearchPoint(new PointF(435, 95)));
        }

        // A triangle selected on the page of a new manager, as the app selects and turns it.
        static SvgPolygon Triangle(bool flipped, float angle, string pivot = "")
        {
            // Installed as Instance, where the tests read it back after this returns.
            SvgManager m = SvgManager.Instance = SvgManager.GetNewInstance();
            SvgDoc doc = m.CurrentSvgDocument;
            // RX and RY set the turning point; the tests that pass F(100) turn the triangle about
            // (100,100).
            SvgPolygon polygon = Add(doc, Styled(new SvgPolygon(doc, "100$00,100$00 200$00,100$00 150$00,200$00") { RX = pivot, RY = pivot }, Color.Orange));
            polygon.IsHorizFliped = flipped;
            m.CurrentOperationState = OperationState.STATE_MOUSE;
            // (150,150) is inside the triangle, so it becomes the selection the turn acts on.
            m.SelectObjectOnMouseDown(new PointF(150, 150));
            if (angle != 0)
                m.ProcessRotate0(angle);
            return polygon;
        }

        // Where a vertex of the polygon is on the page, as its own frame takes the page point back.
        static void AssertVertexAt(SvgPolygon polygon, int i, PointF page)
        {
            // The page point is taken into the element's frame; pointArray holds points before the
            // flip, hence the negated X.
            PointF pt = polygon.TranslatePointToCenter(page);
            Assert.Equal(polygon.IsHorizFliped ? -pt.X : pt.X, polygon.pointArray[i].X, 2);
            Assert.Equal(pt.Y, polygon.pointArray[i].Y, 2);
        }

        [Fact]
        public void AVertexOfARotatedOrFlippedPolygonDraggedMovesAloneAndTheShapeStaysCentred()
        {
            // Turned a quarter: the vertices are at (200,100), (200,200) and (100,150).
            SvgPolygon polygon = Triangle(false, 90);
            Assert.Equal(SvgElement.PointPosition.ppHotPoints, SvgManager.Instance.SelectObjectOnMouseDown(new PointF(100, 150)));
            // Index 2 is the vertex at (150,200) before the turn.
            Assert.Equal(2, polygon.m_iHotPtIndex);
            polygon.SvgMoveHotPoint(new PointF(190, 190), false);
            AssertVertexAt(polygon, 0, new PointF(200, 100));
            AssertVertexAt(polygon, 1, new PointF(200, 200));
            AssertVertexAt(polygon, 2, new PointF(190, 190));
            // Turned a quarter about (100,100): the vertices are at (100,100), (100,200) and (0,150).
            polygon = Triangle(false, 90, F(100));
            Assert.Equal(SvgElement.PointPosition.ppHotPoints, SvgManager.Instance.SelectObjectOnMouseDown(new PointF(0, 150)));
            polygon.SvgMoveHotPoint(new PointF(90, 190), false);
            AssertVertexAt(polygon, 0, new PointF(100, 100));
            AssertVertexAt(polygon, 2, new PointF(90, 190));
            // Flipped: the vertices are at (200,100), (100,100) and (150,200).
            polygon = Triangle(true, 0);
            Assert.Equal(SvgElement.PointPosition.ppHotPoints, SvgManager.Instance.SelectObjectOnMouseDown(new PointF(150, 200)));
            polygon.SvgMoveHotPoint(new PointF(240, 240), false);
            AssertVertexAt(polygon, 0, new PointF(200, 100));
            AssertVertexAt(polygon, 2, new PointF(240, 240));
            // The vertices now span x 100..240, so the centre is 170.
            Assert.Equal(170, polygon.XCenter, 2);
            // The move recorded and replayed leaves the vertex where it is.
            PointF[] before = (PointF[])polygon.pointArray.Clone();
            polygon.Replay(polygon.GetOperation(SvgOperationManager.OperationType.OperationType_HotpointMove));
            Assert.Equal(before, polygon.pointArray);
        }

        [Fact]
        public void ScaledShapesTakeTheirPointsAndRotateCentreAlong()
        {
            SvgPolygon polygon = Triangle(false, 0);
            polygon.SvgScale(2, 2);
            // Scaling by 2 doubles every page coordinate, 100 to 200 and 150 to 300.
            Assert.Equal("200$00,200$00 400$00,200$00 300$00,400$00", polygon.Points);
            SvgDoc page = NewPage();
            SvgEllipse ellipse = new SvgEllipse(page, F(100), F(50), F(40), F(20));
            Assert.Equal(new[] { 40f, 20f, 100f, 50f }, new[] { ellipse.WidthValue, ellipse.HeightValue, ellipse.XRotateCenter, ellipse.YRotateCenter });
            List<SvgElement> shapes = AppFixture.Elements(page).FindAll(e => e is SvgBasicShape && !(e is SvgCircle));
            shapes.Add(ellipse);
            foreach (SvgElement e in shapes)
            {
                PointF pivot = new PointF(e.XRotateCenter, e.YRotateCenter);
                e.SvgScale(2, 2);
                // The rotate centre is scaled with the points, about the page origin.
                Assert.Equal(new PointF(pivot.X * 2, pivot.Y * 2), new PointF(e.XRotateCenter, e.YRotateCenter));
            }
        }

        [Fact]
        public void PointsSeparatedByWhiteSpaceAloneLoad()
        {
            // &#10; and &#9; are a newline and a tab once the XML is read.
            string xml = NewPage().GetSvgRoot().GetTagXml()
                .Replace("360$00,20$00 420$00,80$00 340$00,80$00", "360 20&#10;420,80&#9;340 80")
                .Replace("20$00,120$00 60$00,180$00 100$00,130$00", "20 120 60 180 100 130");
            List<SvgElement> elements = AppFixture.Elements(new SvgDoc(xml));
            // Points are kept relative to the centre: the polygon spans 340..420 by 20..80, centre
            // (380,50), so (340,80) becomes (-40,30).
            Assert.Equal(new PointF(-40, 30), ((SvgPolygon)elements[3]).pointArray[2]);
            Assert.Equal(3, ((SvgPolyline)elements[4]).pointArray.Length);
        }

        [Fact]
        public void AStrokeWithNoPointsDrawsNothingAndAnErasedPointIsNotSaved()
        {
            SvgDoc page = new SvgDoc();
            // A polyline with no points must draw without throwing.
            Add(page, Styled(new SvgPolyline(page, ""), Color.Transparent));
            Draw(page, 100, 100);
            SvgPolyline line = Add(page, Styled(new SvgPolyline(page, "20$00,120$00 60$00,180$00 100$00,130$00"), Color.Transparent));
            // The eraser at (60,180) with size 10 takes out only the middle point; SvgEnd then
            // rewrites Points without it.
            line.ProcessRubberOper(line.TranslatePointToCenter(new PointF(60, 180)), 10);
            line.SvgEnd();
            Assert.Equal(new[] { "20$00", "120$00", "100$00", "130$00" }, line.Points.Split(' ', ','));
        }

        [Fact]
        public void ATrapeziumDraggedLeftAndBackRightIsAgainTheGeneralOne()
        {
            SvgTrapezia trapezia = new SvgTrapezia(new SvgDoc()) { Type = SvgAttribute.SvgTrapeziaType.general };
            trapezia.SetInitOperationPostion(700, 200);
            // Dragged to the left of the start at (700,200), the trapezium turns into the left
            // kind.
            trapezia.SvgStretchInit(new PointF(600, 260));
            Assert.Equal(SvgAttribute.SvgTrapeziaType.left, trapezia.Type);
            // Dragged back past the start to the right, it is the general kind again.
            trapezia.SvgStretchInit(new PointF(850, 300));
            Assert.Equal(SvgAttribute.SvgTrapeziaType.general, trapezia.Type);
        }
    }
}
