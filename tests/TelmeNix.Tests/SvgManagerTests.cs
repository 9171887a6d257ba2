using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using SvgLib;
using SvgLib.Elements;
using SvgLib.Framework;
using SvgLib.Framework.Enum;
using Xunit;

namespace TelmeNix.Tests
{
    public class SvgManagerTests
    {
        static SvgManager NewManager()
        {
            // Static calls such as Paste act on Instance, so each test installs its new manager
            // there.
            return SvgManager.Instance = SvgManager.GetNewInstance();
        }

        // Touch down, move and up with a shape tool, as MainView does.
        internal static SvgElement DrawShape(SvgManager m, OperationState state, float x1, float y1, float x2, float y2)
        {
            m.CurrentOperationState = state;
            SvgElement e = m.AddElementToOperate(x1, y1, OperationState.STATE_IDLE);
            e.SvgStretchInit(new PointF(x2, y2));
            e.SvgEnd();
            return e;
        }

        /// <summary>
        /// The first pair is pen down, the last pen up, and any between are moves; fewer than two
        /// values throws on the index, and one pair puts down and up at the same point.
        /// </summary>
        internal static void DrawStroke(SvgManager m, params float[] xy)
        {
            m.OnPenDown(new PointF(xy[0], xy[1]));
            for (int i = 2; i < xy.Length - 2; i += 2)
                m.OnPenMove(new PointF(xy[i], xy[i + 1]));
            m.OnPenUp(new PointF(xy[xy.Length - 2], xy[xy.Length - 1]));
        }

        static List<PointF> PagePoints(SvgPolyline line)
        {
            List<PointF> points = new List<PointF>();
            // Points is "x,y x,y ..."; for strokes and lines the manager makes these are page
            // coordinates.
            foreach (string pair in line.Points.Split(' '))
            {
                string[] xy = pair.Split(',');
                points.Add(new PointF(SvgDoc.ParseFloat(xy[0], SvgElement.localFormatProvider), SvgDoc.ParseFloat(xy[1], SvgElement.localFormatProvider)));
            }
            return points;
        }

        [Fact]
        public void TwoPageDocumentSavedAndOpenedHasTheSamePagesAndElements()
        {
            SvgManager m = NewManager();
            DrawStroke(m, 10, 10, 50, 40, 90, 20);
            // Pending pen strokes in Polylines become one element; with none left it returns
            // false.
            Assert.True(m.CreatePolylineElement());
            m.OnInsertPage(-1, null);
            DrawShape(m, OperationState.STATE_RECT, 100, 100, 200, 160);
            // A unique temp name keeps this file apart from those of test classes running at the
            // same time.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".tbk");
            bool saved = false;
            // The flag is checked right after Save, so the callback must have run before Save
            // returns.
            m.OnSaveComplete = () => saved = true;
            m.Save(file);
            Assert.True(saved);
            Assert.Equal(file, m.FileOfDocument);
            Assert.False(m.IsDirty);

            SvgManager back = NewManager();
            bool opened = false;
            back.OnOpenComplete = () => opened = true;
            back.Open(file);
            // The file is deleted before the checks so a failing assert does not leave it behind.
            File.Delete(file);
            Assert.True(opened);
            Assert.Equal(m.GuidListOfDocuments, back.GuidListOfDocuments);
            for (int i = 0; i < 2; i++)
            {
                List<SvgElement> before = AppFixture.Elements(m.GetPageSvgDoc(i)), after = AppFixture.Elements(back.GetPageSvgDoc(i));
                Assert.Equal(before.ConvertAll(e => e.GUID), after.ConvertAll(e => e.GUID));
                for (int j = 0; j < before.Count; j++)
                    Assert.Equal(before[j].GetTagXml(), after[j].GetTagXml());
            }
            Assert.IsType<SvgPolyline>(AppFixture.Elements(back.GetPageSvgDoc(0))[0]);
            // The rectangle dragged from (100,100) to (200,160) is 100 by 60.
            Assert.Equal(new RectangleF(100, 100, 100, 60), AppFixture.Elements(back.GetPageSvgDoc(1))[0].GlobalBounding);
        }

        [Fact]
        public void PenStrokeBecomesAPolylineWithTheStrokesPoints()
        {
            SvgManager m = NewManager();
            DrawStroke(m, 10, 10, 20, 15, 30, 25, 40, 30);
            Assert.Single(m.Polylines);
            Assert.True(m.CreatePolylineElement());
            Assert.Empty(m.Polylines);
            SvgPolyline line = Assert.IsType<SvgPolyline>(Assert.Single(AppFixture.Elements(m.CurrentSvgDocument)));
            Assert.Equal(new[] { new PointF(10, 10), new PointF(20, 15), new PointF(30, 25), new PointF(40, 30) }, PagePoints(line));
            Assert.False(m.CreatePolylineElement());
        }

        [Fact]
        public void EachShapeStateMakesItsElement()
        {
            SvgManager m = NewManager();
            Assert.IsType<SvgRect>(DrawShape(m, OperationState.STATE_RECT, 10, 10, 110, 90));
            Assert.IsType<SvgEllipse>(DrawShape(m, OperationState.STATE_ELLIPSE, 10, 10, 110, 90));
            Assert.IsType<SvgCircle>(DrawShape(m, OperationState.STATE_CIRCLE, 10, 10, 110, 90));
            Assert.Equal(3, Assert.IsType<SvgPolygon>(DrawShape(m, OperationState.STATE_TRIANGLE, 10, 10, 110, 90)).pointArray.Length);
            Assert.Equal(5, Assert.IsType<SvgPolygon>(DrawShape(m, OperationState.STATE_POLYGON, 10, 10, 110, 90)).pointArray.Length);
            Assert.Equal(SvgAttribute.SvgTrapeziaType.general, Assert.IsType<SvgTrapezia>(DrawShape(m, OperationState.STATE_TRAPEZIA, 10, 10, 110, 90)).Type);
            Assert.Equal(SvgAttribute.SvgTrapeziaType.parallelogram, Assert.IsType<SvgTrapezia>(DrawShape(m, OperationState.STATE_PARALLELOGRAM, 10, 10, 110, 90)).Type);
            Assert.Equal(SvgAttribute.SvgTrapeziaType.right_angled_triangle_right, Assert.IsType<SvgTrapezia>(DrawShape(m, OperationState.STATE_RIGHT_ANGLED_TRIANGLE, 10, 10, 110, 90)).Type);
            SvgPolyline line = Assert.IsType<SvgPolyline>(DrawShape(m, OperationState.STATE_LINE, 10, 10, 110, 90));
            Assert.Equal(new[] { new PointF(10, 10), new PointF(110, 90) }, PagePoints(line));
            // The eraser state makes no element, which is why nine shapes are counted, not ten.
            Assert.Null(m.AddElementToOperate(10, 10, OperationState.STATE_ERASER));

            List<SvgElement> all = AppFixture.Elements(m.CurrentSvgDocument);
            Assert.Equal(9, all.Count);
            Assert.Equal(new RectangleF(10, 10, 100, 80), all[0].GlobalBounding);
        }

        [Fact]
        public void SelectMoveAndRotateChangeTheElementsPositionAndAngle()
        {
            SvgManager m = NewManager();
            SvgRect rect = (SvgRect)DrawShape(m, OperationState.STATE_RECT, 100, 100, 200, 160);
            m.CurrentOperationState = OperationState.STATE_MOUSE;
            // (101,130) is 1 inside the rectangle's left edge.
            Assert.Equal(SvgElement.PointPosition.ppSelect, m.SelectObjectOnMouseDown(new PointF(101, 130)));
            Assert.Same(rect, m.CurrentSvgElement);
            Assert.Equal(new[] { rect.InternalId }, m.CurrentListIdOfSelectedObjects);

            // Panned by (30,20), the rectangle's corner goes from (100,100) to (130,120).
            m.ProcessPan(new PointF(101, 130), new PointF(131, 150));
            m.ProcessEnd(true);
            Assert.Equal(new RectangleF(130, 120, 100, 60), rect.GlobalBounding);
            Assert.Equal(130, SvgDoc.ParseFloat(rect.X, SvgElement.localFormatProvider));

            m.ProcessRotate0(30);
            Assert.Equal(30, rect.RotateAngle);
            Assert.Contains("rotate", rect.Transform);

            // A press away from every element clears the selection.
            Assert.Equal(SvgElement.PointPosition.ppUndefined, m.SelectObjectOnMouseDown(new PointF(500, 500)));
            Assert.Empty(m.CurrentListIdOfSelectedObjects);
            Assert.False(rect.Selected);
        }

        [Fact]
        public void ErasingTheMiddleOfAStrokeLeavesTwoPieces()
        {
            SvgManager m = NewManager();
            DrawStroke(m, 10, 50, 20, 50, 30, 50, 40, 50, 50, 50, 60, 50, 70, 50, 80, 50, 90, 50, 100, 50);
            m.CreatePolylineElement();
            // The box spans x 45..65, taking the points at 50 and 60; it returns true only when it
            // hits something.
            Assert.True(m.ProcessErase(m.CurrentSvgDocument, new Rectangle(45, 40, 20, 20)));
            Assert.False(m.ProcessErase(m.CurrentSvgDocument, new Rectangle(300, 300, 20, 20)));
            // The stroke is split into pieces only when the erase ends.
            m.ProcessEraseEnd(m.CurrentSvgDocument);

            List<SvgElement> pieces = AppFixture.Elements(m.CurrentSvgDocument);
            Assert.Equal(2, pieces.Count);
            Assert.Equal(new float[] { 10, 20, 30, 40 }, PagePoints((SvgPolyline)pieces[0]).ConvertAll(p => p.X));
            Assert.Equal(new float[] { 70, 80, 90, 100 }, PagePoints((SvgPolyline)pieces[1]).ConvertAll(p => p.X));
            Assert.All(PagePoints((SvgPolyline)pieces[1]), p => Assert.Equal(50, p.Y));
        }

        [Fact]
        public void UndoThenRedoOfADeleteRestoresAndRemovesTheElement()
        {
            SvgManager m = NewManager();
            SvgElement rect = DrawShape(m, OperationState.STATE_RECT, 100, 100, 200, 160);
            m.SetSvgRangeSelectAll();
            m.DeleteSelectedElements();
            Assert.Empty(AppFixture.Elements(m.CurrentSvgDocument));

            m.UndoOper();
            // Undo puts back the deleted element with its GUID and box.
            SvgElement back = Assert.Single(AppFixture.Elements(m.CurrentSvgDocument));
            Assert.Equal(rect.GUID, back.GUID);
            Assert.Equal(rect.GlobalBounding, back.GlobalBounding);

            m.RedoOper();
            Assert.Empty(AppFixture.Elements(m.CurrentSvgDocument));

            // The first undo reverses the redone delete and the second the rectangle's creation,
            // leaving the page empty.
            m.UndoOper();
            m.UndoOper();
            Assert.Empty(AppFixture.Elements(m.CurrentSvgDocument));
        }

        [Fact]
        public void GroupThenUngroup()
        {
            SvgManager m = NewManager();
            Guid a = DrawShape(m, OperationState.STATE_RECT, 10, 10, 60, 60).GUID;
            Guid b = DrawShape(m, OperationState.STATE_ELLIPSE, 100, 100, 160, 140).GUID;
            m.SetSvgRangeSelectAll();
            m.Group();
            SvgGroup group = Assert.IsType<SvgGroup>(Assert.Single(AppFixture.Elements(m.CurrentSvgDocument)));
            // Children keep drawing order; the bounds 10..160 by 10..140 give 150 by 130.
            Assert.Equal(new[] { a, b }, new[] { group.Child.GUID, group.LastChild.GUID });
            Assert.Equal(new RectangleF(10, 10, 150, 130), group.GlobalBounding);

            m.UnGroup();
            Assert.Equal(new[] { a, b }, AppFixture.Elements(m.CurrentSvgDocument).ConvertAll(e => e.GUID));
            // Ungrouping leaves both former children selected.
            Assert.Equal(2, m.CurrentListIdOfSelectedObjects.Count);
        }

        [Fact]
        public void CopyThenPasteAddsAnElementWithANewGuid()
        {
            SvgManager m = NewManager();
            Dictionary<string, string> clipboard = new Dictionary<string, string>();
            // Copy and Paste reach the clipboard only through these two delegates; here the data
            // is kept by type in a dictionary.
            m.SetClipboard = (type, data) => clipboard[type] = data;
            m.GetClipboard = type => clipboard.ContainsKey(type) ? clipboard[type] : null;
            SvgElement rect = DrawShape(m, OperationState.STATE_RECT, 100, 100, 200, 160);
            m.SetSvgRangeSelectAll();
            m.Copy();
            // The paste puts the copy's top left at (300,400), keeps its 100 by 60 size and
            // selects only the copy.
            SvgManager.Paste(new Point(300, 400), null, null);

            List<SvgElement> all = AppFixture.Elements(m.CurrentSvgDocument);
            Assert.Equal(2, all.Count);
            Assert.NotEqual(rect.GUID, all[1].GUID);
            Assert.Equal(new RectangleF(300, 400, 100, 60), all[1].GlobalBounding);
            Assert.Equal(new[] { all[1].InternalId }, m.CurrentListIdOfSelectedObjects);
        }

        [Fact]
        public void AnImageFileThatIsMissingOrNotAnImageIsNotTaken()
        {
            SvgManager m = NewManager();
            string text = Path.GetTempFileName();
            File.WriteAllText(text, "no image");
            // Text that is not an image and a path that does not exist are both refused.
            Assert.False(new SvgImage(m.CurrentSvgDocument).EncodeWithString(text));
            Assert.False(new SvgImage(m.CurrentSvgDocument).EncodeWithString(text + ".none"));
            File.Delete(text);
        }

        [Fact]
        public void TextIsDrawnFilledWithItsColour()
        {
            SvgManager m = NewManager();
            m.TextSize = 60;
            SvgText text = m.AddText(new Point(20, 20), null);
            SvgTSpan span = m.CurrentSvgDocument.AddTSpan(text);
            span.FontSize = text.FontSize;
            span.Fill = Color.Black;
            span.X = "0";
            span.Y = "70";
            span.ElementValue = "HIH";
            span.FinishEleAttr();
            text.UpdateBoundingFromChildren();
            Android.Graphics.Bitmap bitmap = Android.Graphics.Bitmap.CreateBitmap(400, 200, Android.Graphics.Bitmap.Config.Argb8888);
            Android.Graphics.Canvas canvas = new Android.Graphics.Canvas(bitmap);
            canvas.DrawColor(new Android.Graphics.Color(-1));
            text.DrawShape(canvas);
            // Pixels inside the glyphs: dark, and dark all round.
            Func<int, int, bool> dark = (x, y) => AppFixture.Dark(Color.FromArgb(bitmap.GetPixel(x, y)));
            int inside = 0;
            for (int y = 1; y < 199; y++)
                for (int x = 1; x < 399; x++)
                    if (dark(x, y) && dark(x - 1, y) && dark(x + 1, y) && dark(x, y - 1) && dark(x, y + 1))
                        inside++;
            Assert.True(inside > 200, inside + " pixels inside the glyphs");
        }

        [Fact]
        public void AnImagesAttributesAreClonedEachOntoItsOwn()
        {
            SvgManager m = NewManager();
            Android.Graphics.Bitmap bitmap = Android.Graphics.Bitmap.CreateBitmap(40, 30, Android.Graphics.Bitmap.Config.Argb8888);
            SvgImage image = m.AddImage(100, 50, bitmap);
            SvgImage clone = new SvgImage(m.CurrentSvgDocument);
            clone.CloneAttributeList(image);
            Assert.Equal(image.X, clone.X);
            Assert.Equal(image.Height, clone.Height);
            Assert.Equal(image.Transform, clone.Transform);
        }

        [Fact]
        public void ATranslateReadWithAnElementIsKeptWhenItIsCommitted()
        {
            SvgManager m = NewManager();
            // The rectangle's translate comes from the XML, not from a move made in the app.
            SvgDoc doc = new SvgDoc("<svg><g/><g><rect fill=\"Red\" stroke=\"Black\" x=\"100\" y=\"100\" width=\"50\" height=\"40\" transform=\"translate(20,30)\"/></g></svg>");
            SvgElement rect = Assert.Single(AppFixture.Elements(doc));
            rect.SvgEnd();
            // The translate is written back in the library's number format.
            Assert.Equal("translate(20$00,30$00)", rect.Transform);
        }

        [Fact]
        public void PageShowFlagsReadBackAsSet()
        {
            SvgRoot root = NewManager().CurrentSvgDocument.GetSvgRoot();
            // Both flags are set before either is read, so one overwriting the other would show.
            root.ShowSpotLight = true;
            root.ShowScreenShade = true;
            Assert.True(root.ShowSpotLight);
            Assert.True(root.ShowScreenShade);
            root.ShowSpotLight = false;
            Assert.False(root.ShowSpotLight);
        }

        [Fact]
        public void RotatingAGroupTurnsTheElementsOfAGroupInsideItAboutItsCentre()
        {
            SvgManager m = NewManager();
            SvgElement a = DrawShape(m, OperationState.STATE_RECT, 400, 200, 460, 260);
            SvgElement b = DrawShape(m, OperationState.STATE_RECT, 600, 200, 660, 260);
            // The selection box covers the two rectangles but not the third drawn after, so the
            // inner group holds only a and b.
            m.SelectObject(new PointF(390, 190), new PointF(670, 270));
            m.Group();
            DrawShape(m, OperationState.STATE_RECT, 400, 400, 460, 460);
            m.SetSvgRangeSelectAll();
            m.Group();
            SvgGroup group = Assert.IsType<SvgGroup>(Assert.Single(AppFixture.Elements(m.CurrentSvgDocument)));
            // The groups span 400..660 by 200..460, centre (530,330).
            Assert.Equal(new RectangleF(400, 200, 260, 260), group.GlobalBounding);

            // A quarter turn clockwise about the centre (530,330), dragged in two moves.
            m.ProcessRotate(new PointF(530, 170), new PointF(600, 200));
            m.ProcessRotate(new PointF(600, 200), new PointF(690, 330));
            m.ProcessEnd(true);
            Assert.Equal(90, group.RotateAngle, 2);
            Assert.Equal(90, a.RotateAngle, 2);
            Func<SvgElement, PointF> centre = e => new PointF(e.GlobalBounding.X + e.GlobalBounding.Width / 2, e.GlobalBounding.Y + e.GlobalBounding.Height / 2);
            // A's centre (430,230) lies (-100,-100) from the group's; turned a quarter it is
            // (100,-100) from it, at (630,230), and b's (630,230) goes to (630,430).
            Assert.Equal(630, centre(a).X, 0);
            Assert.Equal(230, centre(a).Y, 0);
            Assert.Equal(630, centre(b).X, 0);
            Assert.Equal(430, centre(b).Y, 0);
        }

        [Fact]
        public void OperationsPastTheListAreReplayedFromTheFileWithTheirValues()
        {
            SvgManager m = NewManager();
            SvgElement rect = DrawShape(m, OperationState.STATE_RECT, 100, 100, 200, 160);
            m.SetSvgRangeSelectAll();
            m.ProcessRotate0(30);
            m.DeleteSelectedElements();
            SvgElement stretched = DrawShape(m, OperationState.STATE_RECT, 300, 300, 400, 360);
            stretched.SvgStretch(new PointF(450, 400));
            // The stretch is recorded by hand, after the stretch and before SvgEnd ends it.
            m.ReplayInstance.Push(stretched.GetOperation(SvgOperationManager.OperationType.OperationType_Stretch));
            stretched.SvgEnd();
            for (int i = 0; i < 6; i++)
                DrawShape(m, OperationState.STATE_ELLIPSE, 10, 10, 60, 60);
            m.SetSvgRangeSelectAll();

            List<SvgOperation> read = new List<SvgOperation>();
            // Reading starts from the first record only after the reset; Next gives null past the
            // last one.
            m.ReplayInstance.EnumReset();
            for (SvgOperation oper = m.ReplayInstance.Next(); oper != null; oper = m.ReplayInstance.Next())
                read.Add(oper);
            Assert.Contains(read.GetRange(0, 4), o => o.operationtype == SvgOperationManager.OperationType.OperationType_Delete);
            SvgOperation rotate = read.Find(o => o.operationtype == SvgOperationManager.OperationType.OperationType_Rotate);
            Assert.Equal(rect.GUID, rotate.guidElement);
            SvgRect replayed = (SvgRect)DrawShape(m, OperationState.STATE_RECT, 300, 300, 400, 360);
            replayed.Replay(rotate);
            Assert.Equal(30, replayed.RotateAngle);
            replayed = (SvgRect)DrawShape(m, OperationState.STATE_RECT, 300, 300, 400, 360);
            replayed.Replay(read.Find(o => o.operationtype == SvgOperationManager.OperationType.OperationType_Stretch));
            replayed.SvgEnd();
            Assert.Equal(stretched.GlobalBounding, replayed.GlobalBounding);
            // The first record, the rectangle's snapshot on creation, puts back its place and size.
            Assert.Equal(SvgOperationManager.OperationType.OperationType_SnapShot, read[0].operationtype);
            replayed = (SvgRect)DrawShape(m, OperationState.STATE_RECT, 300, 300, 400, 360);
            // Replaying the snapshot moves the new rectangle back to where the first one was
            // drawn.
            replayed.Replay(read[0]);
            replayed.SvgEnd();
            Assert.Equal(new RectangleF(100, 100, 100, 60), replayed.GlobalBounding);
        }

        [Fact]
        public void PrevAndNextPageStopAtTheEnds()
        {
            SvgManager m = NewManager();
            // Each page inserted with -1 becomes current, so after two the index is 2 of 3.
            m.OnInsertPage(-1, null);
            m.OnInsertPage(-1, null);
            Assert.Equal(3, m.TotolPagesCount);
            Assert.Equal(2, m.CurrentSvgDocumentIndex);
            // Next on the last page and Prev on the first leave the index as it is.
            m.OnNextPage();
            Assert.Equal(2, m.CurrentSvgDocumentIndex);
            m.OnPrevPage();
            m.OnPrevPage();
            m.OnPrevPage();
            Assert.Equal(0, m.CurrentSvgDocumentIndex);
            m.OnNextPage();
            Assert.Same(m.GetPageSvgDoc(1), m.CurrentSvgDocument);
        }

        [Fact]
        public void DeletingTheCurrentPage()
        {
            SvgManager m = NewManager();
            m.OnInsertPage(-1, null);
            m.OnInsertPage(-1, null);
            m.OnPrevPage();
            List<string> guids = m.GuidListOfDocuments;
            // -1 deletes the current page; the index stays 1, now at the former third page.
            m.DeleteSvg(-1);
            Assert.Equal(new[] { guids[0], guids[2] }, m.GuidListOfDocuments);
            Assert.Equal(1, m.CurrentSvgDocumentIndex);

            // Undo puts the page back in its place in the order.
            m.UndoOper();
            Assert.Equal(guids, m.GuidListOfDocuments);
        }
    }
}
