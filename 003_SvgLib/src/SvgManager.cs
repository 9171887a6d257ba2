using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

using Android.Graphics;

using SvgLib.Elements;
using SvgLib.Framework;
using SvgLib.Framework.Enum;

using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using PointF = System.Drawing.PointF;
using Rectangle = System.Drawing.Rectangle;
using RectangleF = System.Drawing.RectangleF;

namespace SvgLib
{
    /// <summary>
    /// The controller the app calls: it holds the pages of one document (a .tbk file), the tool
    /// state, the selection of the current page and the undo history.
    /// </summary>
    public class SvgManager
    {
        /// <summary>
        /// One share received from a student: its XML, its thumbnail and who sent it.
        /// </summary>
        public class StudentShare : Java.Lang.Object
        {
            public Bitmap ShareBitmap { get; set; }
            public string StudentName { get; set; }
            public string ShareContent { get; set; }
        }

        /// <summary>
        /// Key under which copied elements are handed to SetClipboard and read back.
        /// </summary>
        const string CLIPBOARD_TYPE = "SvgXml";

        static SvgManager m_instance;
        public static int ScreenWidth { get; set; }
        public static int ScreenHeight { get; set; }

        public static SvgManager Instance
        {
            get
            {
                if (m_instance == null)
                    m_instance = GetNewInstance();
                return m_instance;
            }
            set { m_instance = value; }
        }

        public static SvgManager GetNewInstance()
        {
            SvgManager manager = new SvgManager();
            manager.ReplayInstance.InitReplay();
            manager.m_cancelOper.InitCancelOper();
            manager.New();
            return manager;
        }

        public SvgOperationManager ReplayInstance = new SvgOperationManager();
        CancelOperStructManager m_cancelOper = new CancelOperStructManager();
        List<SvgDoc> m_lstPages = new List<SvgDoc>();
        int m_nPageIndex;
        /// <summary>
        /// A shape or text just started; its undo record is written once it is finished, at the
        /// next call that changes the document.
        /// </summary>
        SvgElement m_eleCreating;
        /// <summary>
        /// Where AddElementToOperate put the shape it started: a shape still there was never dragged out.
        /// </summary>
        RectangleF? m_rectCreated;
        /// <summary>
        /// XML of each selected element as it was when selected, for the undo record of a move.
        /// </summary>
        Dictionary<int, string> m_dicSelectedXML = new Dictionary<int, string>();
        /// <summary>
        /// The strokes being erased, each with a flag per point erased. A blanked point is
        /// PointF.Empty, which a point at the stroke's centre also is.
        /// </summary>
        Dictionary<SvgPolyline, bool[]> m_dicErased = new Dictionary<SvgPolyline, bool[]>();
        /// <summary>
        /// The top-layer elements holding erased strokes, with their XML from before the erasing.
        /// </summary>
        List<SvgElement> m_lstErasedOwner = new List<SvgElement>();
        ArrayList m_lstErasedXML = new ArrayList();

        #region Callbacks
        public Action<string, string> SetClipboard { get; set; }
        public Func<string, string> GetClipboard { get; set; }
        /// <summary>
        /// Runs long work (the action) while a progress dialog with a title and a hint shows; the
        /// flag asks for a redraw afterwards.
        /// </summary>
        public Action<Action, string, string, bool> DoModal { get; set; }
        public Action<string, string> ShowMessage { get; set; }
        public Action CloseTextEdit { get; set; }
        public Action OnOpenComplete { get; set; }
        public Action OnSaveComplete { get; set; }
        #endregion

        #region Tool state
        OperationState m_state = OperationState.STATE_MOUSE;
        public OperationState CurrentOperationState
        {
            get { return m_state; }
            set
            {
                if (m_state == OperationState.STATE_TEXT && value != m_state && CloseTextEdit != null)
                    CloseTextEdit();
                m_state = value;
            }
        }
        public PenType CurrentPenType { get; set; }
        public Color StrokeColor { get; set; } = Color.Black;
        public float StrokeWidth { get; set; } = 4;
        public int StrokeOpacity { get; set; } = 255;
        public Color FillColor { get; set; } = Color.Transparent;
        public int FillOpacity { get; set; } = 255;
        public float TextSize { get; set; } = 24;
        public string TextFamily { get; set; } = "sans-serif";
        public TypefaceStyle TextTypeface { get; set; } = TypefaceStyle.Normal;
        public int EraserWidth { get; set; } = 40;
        #endregion

        #region Document and pages
        public string FileOfDocument { get; private set; }
        public bool IsDirty { get; set; }
        /// <summary>
        /// The picture behind every page of the document.
        /// </summary>
        public BKHolder BackGround { get; set; } = new BKHolder();

        public SvgDoc CurrentSvgDocument
        {
            get { return m_lstPages[m_nPageIndex]; }
        }
        public int CurrentSvgDocumentIndex
        {
            get { return m_nPageIndex; }
        }
        public int TotolPagesCount
        {
            get { return m_lstPages.Count; }
        }
        public List<string> GuidListOfDocuments
        {
            get { return m_lstPages.ConvertAll(page => page.GUID.ToString()); }
        }

        public SvgDoc GetPageSvgDoc(int index)
        {
            return m_lstPages[index];
        }

        public void New()
        {
            m_lstPages.Clear();
            m_lstPages.Add(new SvgDoc());
            m_nPageIndex = 0;
            BackGround = new BKHolder();
            FileOfDocument = null;
            IsDirty = false;
            ClearHistory();
        }

        /// <summary>
        /// A .tbk file is one XML element, tbk, whose img and drawstyle attributes hold the
        /// document background (as BKHolder writes them) and whose children are the pages' svg
        /// elements in order.
        /// </summary>
        public void Open(string file)
        {
            RunModal(() =>
            {
                try
                {
                    List<SvgDoc> pages = new List<SvgDoc>();
                    BKHolder back;
                    using (XmlTextReader reader = new XmlTextReader(file))
                    {
                        // The element code writes xlink:href without declaring the prefix.
                        reader.Namespaces = false;
                        reader.MoveToContent();
                        back = new BKHolder(reader.GetAttribute("img"), reader.GetAttribute("drawstyle") ?? "0");
                        reader.Read();
                        while (reader.MoveToContent() == XmlNodeType.Element)
                            pages.Add(new SvgDoc(reader.ReadOuterXml()));
                    }
                    if (pages.Count == 0)
                        pages.Add(new SvgDoc());
                    m_lstPages = pages;
                    m_nPageIndex = 0;
                    BackGround = back;
                    FileOfDocument = file;
                    IsDirty = false;
                    ClearHistory();
                }
                catch (Exception e)
                {
                    Message(file, e.Message);
                }
                if (OnOpenComplete != null)
                    OnOpenComplete();
            }, file);
        }

        public void Save(string file)
        {
            if (CloseTextEdit != null)
                CloseTextEdit();
            FinishCreating();
            RunModal(() =>
            {
                try
                {
                    StringBuilder sb = new StringBuilder("<tbk " + BackGround + ">\n");
                    foreach (SvgDoc page in m_lstPages)
                    {
                        // A page made before the screen's size was known is written with it, so that it is not scaled when read again.
                        if (page.GetSvgRoot().Width == "0")
                        {
                            page.GetSvgRoot().Width = ScreenWidth.ToString();
                            page.GetSvgRoot().Height = ScreenHeight.ToString();
                        }
                        sb.Append(page.GetSvgRoot().GetTagXml());
                    }
                    File.WriteAllText(file, sb.Append("</tbk>\n").ToString());
                    FileOfDocument = file;
                    IsDirty = false;
                }
                catch (Exception e)
                {
                    Message(file, e.Message);
                }
                if (OnSaveComplete != null)
                    OnSaveComplete();
            }, file);
        }

        public void OnPrevPage()
        {
            if (m_nPageIndex > 0)
                GoToPage(m_nPageIndex - 1);
        }

        public void OnNextPage()
        {
            if (m_nPageIndex < m_lstPages.Count - 1)
                GoToPage(m_nPageIndex + 1);
        }

        /// <summary>
        /// Inserts a page at index, or after the current page for -1, built from the page XML or
        /// blank for null, and shows it.
        /// </summary>
        public void OnInsertPage(int index, string xml)
        {
            FinishCreating();
            if (index < 0)
                index = m_nPageIndex + 1;
            SvgDoc page = new SvgDoc(xml);
            m_lstPages.Insert(index, page);
            GoToPage(index);
            CancelOperStruct oper = NewOper(CancelOperStruct._CancelOperType._SvgDocAdd, index);
            oper.m_lstAddSvgElementXML = new ArrayList { page.GetSvgRoot().GetTagXml() };
            PushOper(oper);
        }

        /// <summary>
        /// Deletes the page at index, or the current page for -1. The last page left is replaced
        /// by a blank one.
        /// </summary>
        public void DeleteSvg(int index)
        {
            FinishCreating();
            if (index < 0)
                index = m_nPageIndex;
            CancelOperStruct oper = NewOper(CancelOperStruct._CancelOperType._SvgDocDelete, index);
            oper.m_lstDelSvgElementXML = new ArrayList { m_lstPages[index].GetSvgRoot().GetTagXml() };
            m_lstPages.RemoveAt(index);
            if (m_lstPages.Count == 0)
                m_lstPages.Add(new SvgDoc());
            GoToPage(Math.Min(index < m_nPageIndex ? m_nPageIndex - 1 : m_nPageIndex, m_lstPages.Count - 1));
            PushOper(oper);
        }

        /// <summary>
        /// Follows the element's link when it names a page by its GUID; true if the page changed.
        /// </summary>
        public bool ProcessPageLink(SvgElement element)
        {
            if (element == null || element.Target.Length == 0)
                return false;
            int index = GuidListOfDocuments.IndexOf(element.Target);
            if (index < 0 || index == m_nPageIndex)
                return false;
            GoToPage(index);
            return true;
        }

        void GoToPage(int index)
        {
            if (index != m_nPageIndex && CloseTextEdit != null)
                CloseTextEdit();
            FinishCreating();
            ResetSvgSelectFlag();
            m_nPageIndex = index;
        }
        #endregion

        #region Pen
        /// <summary>
        /// The stroke being drawn.
        /// </summary>
        public ArrayList PolylinePoints { get; private set; }
        /// <summary>
        /// Finished strokes not yet turned into an element.
        /// </summary>
        public List<ArrayList> Polylines { get; private set; } = new List<ArrayList>();

        public void OnPenDown(PointF pt)
        {
            PolylinePoints = new ArrayList { pt };
        }

        public void OnPenMove(PointF pt)
        {
            if (PolylinePoints != null)
                PolylinePoints.Add(pt);
        }

        public void OnPenUp(PointF pt)
        {
            if (PolylinePoints == null)
                return;
            PolylinePoints.Add(pt);
            Polylines.Add(PolylinePoints);
            PolylinePoints = null;
        }

        /// <summary>
        /// Turns the finished strokes into one element: a polyline, or a group of polylines when
        /// several strokes followed each other within SvgPolyline.INTERVAL.
        /// </summary>
        public bool CreatePolylineElement()
        {
            if (Polylines.Count == 0)
                return false;
            FinishCreating();
            SvgDoc doc = CurrentSvgDocument;
            SvgPolyline pen = new SvgPolyline(doc);
            Paint(pen);
            SvgElement element;
            if (Polylines.Count == 1)
            {
                element = NewPolyline(doc, Polylines[0], pen);
            }
            else
            {
                element = new SvgGroup(doc);
                foreach (ArrayList points in Polylines)
                    element.LastChild = NewPolyline(doc, points, pen);
            }
            Polylines.Clear();
            doc.AddElement(doc.GetSvgTopGroup(), element);
            element.SvgEnd();
            element.raiseCreateEvent();
            PushAdd(new List<SvgElement> { element }, null);
            return true;
        }

        /// <summary>
        /// A polyline through the page points, painted as the model.
        /// </summary>
        static SvgPolyline NewPolyline(SvgDoc doc, IList points, SvgBasicShape model)
        {
            StringBuilder sb = new StringBuilder();
            foreach (PointF pt in points)
                sb.Append(pt.X.ToString("f2", SvgElement.localFormatProvider) + "," + pt.Y.ToString("f2", SvgElement.localFormatProvider) + " ");
            SvgPolyline line = new SvgPolyline(doc, sb.ToString().Trim());
            line.Stroke = model.Stroke;
            line.StrokeWidth = model.StrokeWidth;
            line.StrokeOpacity = model.StrokeOpacity;
            line.Fill = Color.Transparent;
            line.FinishEleAttr();
            line.SvgEnd();
            return line;
        }
        #endregion

        #region Shapes, text and images
        /// <summary>
        /// Starts the element that the state (STATE_IDLE: the current state) names, anchored at
        /// x, y. The app then sizes it with SvgStretchInit and ends it with SvgEnd. Returns null
        /// when the state draws no element.
        /// </summary>
        public SvgElement AddElementToOperate(float x, float y, OperationState state)
        {
            if (state == OperationState.STATE_IDLE)
                state = CurrentOperationState;
            // The app stretches CurrentSvgElement next, so no older element may stay in it.
            FinishCreating();
            ResetSvgSelectFlag();
            SvgDoc doc = CurrentSvgDocument;
            string sx = x.ToString("f2", SvgElement.localFormatProvider);
            string sy = y.ToString("f2", SvgElement.localFormatProvider);
            SvgBasicShape shape;
            switch (state)
            {
                case OperationState.STATE_LINE:
                    shape = new SvgPolyline(doc, sx + "," + sy + " " + sx + "," + sy);
                    break;
                case OperationState.STATE_RECT:
                    shape = new SvgRect(doc);
                    break;
                case OperationState.STATE_ELLIPSE:
                    shape = new SvgEllipse(doc);
                    break;
                case OperationState.STATE_CIRCLE:
                    shape = new SvgCircle(doc, sx, sy, "1");
                    break;
                case OperationState.STATE_TRIANGLE:
                    shape = new SvgPolygon(doc, "50,0 100,100 0,100");
                    break;
                case OperationState.STATE_POLYGON:
                    shape = new SvgPolygon(doc, "50,0 100,38 81,100 19,100 0,38");
                    break;
                case OperationState.STATE_TRAPEZIA:
                    shape = NewTrapezia(doc, SvgAttribute.SvgTrapeziaType.general);
                    break;
                case OperationState.STATE_PARALLELOGRAM:
                    shape = NewTrapezia(doc, SvgAttribute.SvgTrapeziaType.parallelogram);
                    break;
                case OperationState.STATE_RIGHT_ANGLED_TRIANGLE:
                    shape = NewTrapezia(doc, SvgAttribute.SvgTrapeziaType.right_angled_triangle_right);
                    break;
                default:
                    return null;
            }
            Paint(shape);
            shape.FinishEleAttr();
            shape.SetInitOperationPostion(x, y);
            // A polygon keeps its template in pointArray0 for the drag to scale; until then it shows nothing.
            if (shape is SvgPolygon polygon)
                Array.Clear(polygon.pointArray);
            doc.AddElement(doc.GetSvgTopGroup(), shape);
            CurrentSvgElement = m_eleCreating = shape;
            m_rectCreated = shape.GlobalBounding;
            IsDirty = true;
            return shape;
        }

        void Paint(SvgBasicShape shape)
        {
            shape.Stroke = StrokeColor;
            shape.StrokeWidth = StrokeWidth;
            shape.StrokeOpacity = StrokeOpacity;
            shape.Fill = FillColor;
            shape.FillOpacity = FillOpacity;
        }

        static SvgTrapezia NewTrapezia(SvgDoc doc, SvgAttribute.SvgTrapeziaType type)
        {
            SvgTrapezia trapezia = new SvgTrapezia(doc);
            trapezia.Type = type;
            return trapezia;
        }

        /// <summary>
        /// Creates a text element at pt, under parent or the top layer, in the current font and
        /// colour. The app adds its lines as tspans.
        /// </summary>
        public SvgText AddText(Point pt, SvgElement parent)
        {
            FinishCreating();
            SvgDoc doc = CurrentSvgDocument;
            SvgText text = new SvgText(doc);
            text.X = pt.X.ToString();
            text.Y = pt.Y.ToString();
            text.FontSize = TextSize.ToString("f2", SvgElement.localFormatProvider);
            text.FontFamily = TextFamily;
            text.Fill = StrokeColor;
            if (TextTypeface == TypefaceStyle.Bold || TextTypeface == TypefaceStyle.BoldItalic)
                text.FontWeight = SvgAttribute.SvgFontWeight.bold;
            if (TextTypeface == TypefaceStyle.Italic || TextTypeface == TypefaceStyle.BoldItalic)
                text.FontStyle = SvgAttribute.SvgFontStyle.italic;
            doc.AddElement(parent ?? doc.GetSvgTopGroup(), text);
            text.FinishEleAttr();
            m_eleCreating = text;
            IsDirty = true;
            return text;
        }

        public SvgImage AddImage(int x, int y, string file, string guid)
        {
            SvgImage image = new SvgImage(CurrentSvgDocument);
            image.EncodeWithString(file);
            if (guid != null)
                image.GUID = Guid.Parse(guid);
            return AddImage(x, y, image);
        }

        public SvgImage AddImage(int x, int y, Bitmap bitmap)
        {
            SvgImage image = new SvgImage(CurrentSvgDocument);
            image.EncodeWithImage(bitmap);
            return AddImage(x, y, image);
        }

        SvgImage AddImage(int x, int y, SvgImage image)
        {
            FinishCreating();
            image.X = x.ToString();
            image.Y = y.ToString();
            image.FinishEleAttr();
            image.SvgEnd();
            CurrentSvgDocument.AddElement(CurrentSvgDocument.GetSvgTopGroup(), image);
            image.raiseCreateEvent();
            PushAdd(new List<SvgElement> { image }, null);
            return image;
        }
        #endregion

        #region Selection and transforms
        public SvgElement CurrentSvgElement { get; set; }
        /// <summary>
        /// InternalId of each selected element of the current page.
        /// </summary>
        public List<int> CurrentListIdOfSelectedObjects { get; private set; } = new List<int>();

        /// <summary>
        /// Hit-tests the selected elements (their handles lie outside them) and then the top
        /// layer from the front. A hit outside the selection selects that element alone.
        /// </summary>
        public SvgElement.PointPosition SelectObjectOnMouseDown(PointF pt)
        {
            FinishCreating();
            SvgElement.PointPosition pos = SvgElement.PointPosition.ppUndefined;
            SvgElement hit = null;
            foreach (SvgElement element in GetSelectedElements())
            {
                pos = HitTest(element, pt);
                if (pos != SvgElement.PointPosition.ppUndefined)
                {
                    hit = element;
                    break;
                }
            }
            for (SvgElement element = CurrentSvgDocument.GetSvgTopGroup().LastChild; hit == null && element != null; element = element.Previous)
            {
                pos = element.Visible ? HitTest(element, pt) : SvgElement.PointPosition.ppUndefined;
                if (pos != SvgElement.PointPosition.ppUndefined)
                    hit = element;
            }
            if (hit == null || !hit.Selected)
            {
                ResetSvgSelectFlag();
                if (hit != null)
                    Select(hit);
            }
            CurrentSvgElement = hit;
            // The XML before a drag of the selection, for its undo record.
            foreach (SvgElement element in GetSelectedElements())
                m_dicSelectedXML[element.InternalId] = element.GetTagXml();
            return pos;
        }

        static SvgElement.PointPosition HitTest(SvgElement element, PointF pt)
        {
            SvgPolygon polygon = element as SvgPolygon;
            if (polygon != null)
                polygon.m_iHotPtIndex = -1;
            SvgElement.PointPosition pos = element.SearchPoint(pt);
            // A selected polygon reports a grabbed vertex as a select hit with its index.
            if (polygon != null && polygon.Selected && polygon.m_iHotPtIndex >= 0 && pos == SvgElement.PointPosition.ppSelect)
                pos = SvgElement.PointPosition.ppHotPoints;
            return pos;
        }

        /// <summary>
        /// Selects the elements of the top layer that lie wholly inside the rectangle from one
        /// corner to the other.
        /// </summary>
        public void SelectObject(PointF from, PointF to)
        {
            ResetSvgSelectFlag();
            RectangleF rect = RectangleF.FromLTRB(Math.Min(from.X, to.X), Math.Min(from.Y, to.Y), Math.Max(from.X, to.X), Math.Max(from.Y, to.Y));
            for (SvgElement element = CurrentSvgDocument.GetSvgTopGroup().Child; element != null; element = element.Next)
            {
                if (element.Visible && rect.Contains(element.GlobalBounding))
                    Select(element);
            }
        }

        public void SetSvgRangeSelectAll()
        {
            FinishCreating();
            ResetSvgSelectFlag();
            for (SvgElement element = CurrentSvgDocument.GetSvgTopGroup().Child; element != null; element = element.Next)
                Select(element);
        }

        public void ResetSvgSelectFlag()
        {
            foreach (SvgElement element in GetSelectedElements())
                element.Selected = false;
            CurrentListIdOfSelectedObjects.Clear();
            m_dicSelectedXML.Clear();
            CurrentSvgElement = null;
        }

        void Select(SvgElement element)
        {
            element.Selected = true;
            CurrentListIdOfSelectedObjects.Add(element.InternalId);
        }

        List<SvgElement> GetSelectedElements()
        {
            List<SvgElement> elements = new List<SvgElement>();
            foreach (int id in CurrentListIdOfSelectedObjects)
            {
                SvgElement element = FindElement(CurrentSvgDocument.GetSvgTopGroup(), id);
                if (element != null)
                    elements.Add(element);
            }
            return elements;
        }

        public void ProcessPan(PointF ptPrev, PointF ptCur)
        {
            foreach (SvgElement element in GetSelectedElements())
            {
                element.SvgPan(ptCur.X - ptPrev.X, ptCur.Y - ptPrev.Y);
                element.raiseMoveEvent();
            }
        }

        public void ProcessPan(float dx, float dy)
        {
            Commit(element => element.SvgPan(dx, dy));
        }

        public void ProcessRotate(PointF ptPrev, PointF ptCur)
        {
            foreach (SvgElement element in GetSelectedElements())
            {
                element.SvgPointRotate(ptPrev, ptCur);
                element.raiseRotateEvent();
            }
        }

        public void ProcessRotate0(float nDiffAngle)
        {
            Commit(element => { element.SvgAngleRotate(nDiffAngle); element.raiseRotateEvent(); });
        }

        public void ProcessStretch0(float scaleX, float scaleY)
        {
            Commit(element => element.SvgStretch0(scaleX, scaleY));
        }

        /// <summary>
        /// Ends a drag of the selection: commits it (one undo record) or gives it up.
        /// </summary>
        public void ProcessEnd(bool bCommit)
        {
            if (bCommit)
            {
                Commit(null);
                return;
            }
            foreach (SvgElement element in GetSelectedElements())
                element.SvgCancelEnd();
        }

        /// <summary>
        /// Applies the change to each selected element, commits it with SvgEnd and records the
        /// elements whose XML changed.
        /// </summary>
        void Commit(Action<SvgElement> change)
        {
            CancelOperStruct oper = NewOper(CancelOperStruct._CancelOperType._SvgEleModify, m_nPageIndex);
            oper.m_lstModSvgElementId = new ArrayList();
            oper.m_lstSvgElementXML_Mod_Old = new ArrayList();
            oper.m_lstSvgElementXML_Mod_Current = new ArrayList();
            foreach (SvgElement element in GetSelectedElements())
            {
                string old;
                if (!m_dicSelectedXML.TryGetValue(element.InternalId, out old))
                    old = element.GetTagXml();
                if (change != null)
                    change(element);
                element.SvgEnd();
                string xml = m_dicSelectedXML[element.InternalId] = element.GetTagXml();
                if (old != xml)
                {
                    oper.m_lstModSvgElementId.Add(element.InternalId);
                    oper.m_lstSvgElementXML_Mod_Old.Add(old);
                    oper.m_lstSvgElementXML_Mod_Current.Add(xml);
                }
            }
            if (oper.m_lstModSvgElementId.Count > 0)
                PushOper(oper);
        }
        #endregion

        #region Erase
        /// <summary>
        /// Blanks the stroke points of doc under the eraser rectangle, in groups too; true if any
        /// were.
        /// </summary>
        public bool ProcessErase(SvgDoc doc, Rectangle rect)
        {
            bool bErased = false;
            for (SvgElement element = doc.GetSvgTopGroup().Child; element != null; element = element.Next)
                bErased |= Erase(element, element, rect);
            return bErased;
        }

        bool Erase(SvgElement owner, SvgElement element, Rectangle rect)
        {
            bool bErased = false;
            for (SvgElement child = element.Child; element is SvgGroup && child != null; child = child.Next)
                bErased |= Erase(owner, child, rect);
            SvgPolyline line = element as SvgPolyline;
            if (line == null || !line.Visible)
                return bErased;
            RectangleF bounding = line.GlobalBounding;
            bounding.Inflate(line.StrokeWidth, line.StrokeWidth);
            if (!bounding.IntersectsWith(rect))
                return bErased;
            bool[] erased;
            if (!m_dicErased.TryGetValue(line, out erased))
                erased = new bool[line.pointArray.Length];
            PointF pt = line.TranslatePointToCenter(new PointF(rect.X + rect.Width / 2f, rect.Y + rect.Height / 2f));
            int width = Math.Max(rect.Width, rect.Height);
            line.ProcessRubberOper(pt, width);
            // The same test as ProcessRubberOper's, which mirrors the point as the stroke is.
            pt = new PointF(line.IsHorizFliped ? -pt.X : pt.X, line.IsVertFliped ? -pt.Y : pt.Y);
            bool bHit = false;
            for (int i = 0; i < erased.Length; i++)
            {
                float dx = line.pointArray0[i].X - pt.X, dy = line.pointArray0[i].Y - pt.Y;
                if (!erased[i] && Math.Sqrt(dx * dx + dy * dy) <= width / 2)
                    bHit = erased[i] = true;
            }
            if (!bHit)
                return bErased;
            m_dicErased[line] = erased;
            // Blanking leaves the attributes as they were, so this is the owner's XML from before
            // the erasing, for the undo record.
            if (!m_lstErasedOwner.Contains(owner))
            {
                m_lstErasedOwner.Add(owner);
                m_lstErasedXML.Add(owner.GetTagXml());
            }
            return true;
        }

        /// <summary>
        /// Replaces each erased stroke with one polyline per run of points left between the
        /// erased ones, so a saved stroke holds no erased points. A group keeps the pieces of
        /// its strokes.
        /// </summary>
        public void ProcessEraseEnd(SvgDoc doc)
        {
            if (m_dicErased.Count == 0)
                return;
            FinishCreating();
            ResetSvgSelectFlag();
            CancelOperStruct oper = NewOper(CancelOperStruct._CancelOperType._SvgEleRubber, m_lstPages.IndexOf(doc));
            oper.m_lstDelSvgElementId = new ArrayList();
            oper.m_lstDelSvgElementXML = m_lstErasedXML;
            List<SvgElement> added = new List<SvgElement>();
            foreach (SvgPolyline line in m_dicErased.Keys)
            {
                ArrayList run = new ArrayList();
                bool[] erased = m_dicErased[line];
                for (int i = 0; i <= erased.Length; i++)
                {
                    if (i < erased.Length && !erased[i])
                    {
                        run.Add(LocalToPage(line, line.pointArray0[i]));
                        continue;
                    }
                    // A run of one point draws nothing and is dropped.
                    if (run.Count > 1)
                    {
                        SvgPolyline piece = NewPolyline(doc, run, line);
                        doc.AddElement(line.Parent, piece);
                        piece.unlinkElement();
                        piece.Next = line;
                        if (m_lstErasedOwner.Contains(line))
                            added.Add(piece);
                    }
                    run = new ArrayList();
                }
                doc.DeleteElement(line);
            }
            foreach (SvgElement owner in m_lstErasedOwner)
            {
                oper.m_lstDelSvgElementId.Add(owner.InternalId);
                if (owner is SvgGroup && owner.Child != null)
                {
                    // A centre of 0 makes the group measure its children again.
                    owner.ResetCenter(0, 0);
                    owner.SvgEnd();
                    added.Add(owner);
                }
                else if (owner is SvgGroup)
                {
                    doc.DeleteElement(owner);
                }
            }
            m_dicErased.Clear();
            m_lstErasedOwner.Clear();
            m_lstErasedXML = new ArrayList();
            PushAdd(added, oper);
        }

        /// <summary>
        /// Maps a point of the element's own frame (centred, unrotated, unflipped) to the page.
        /// </summary>
        static PointF LocalToPage(SvgElement element, PointF pt)
        {
            if (element.IsHorizFliped)
                pt.X = -pt.X;
            if (element.IsVertFliped)
                pt.Y = -pt.Y;
            double x = pt.X + element.XCenter - element.XRotateCenter;
            double y = pt.Y + element.YCenter - element.YRotateCenter;
            double angle = element.Rotated ? element.RotateAngle * Math.PI / 180 : 0;
            float tx = element.Translated ? element.XTranslateDist : 0;
            float ty = element.Translated ? element.YTranslateDist : 0;
            return new PointF((float)(x * Math.Cos(angle) - y * Math.Sin(angle)) + element.XRotateCenter + tx,
                (float)(y * Math.Cos(angle) + x * Math.Sin(angle)) + element.YRotateCenter + ty);
        }
        #endregion

        #region Edits
        public void DeleteSelectedElements()
        {
            FinishCreating();
            List<SvgElement> elements = GetSelectedElements();
            if (elements.Count == 0)
                return;
            ResetSvgSelectFlag();
            CancelOperStruct oper = NewOper(CancelOperStruct._CancelOperType._SvgEleDelete, m_nPageIndex);
            RemoveElements(oper, elements);
            PushOper(oper);
        }

        /// <summary>
        /// Puts the selected elements of the top layer into one new group, in place of the first.
        /// </summary>
        public void Group()
        {
            FinishCreating();
            List<SvgElement> elements = GetSelectedElements();
            if (elements.Count < 2)
                return;
            ResetSvgSelectFlag();
            SvgDoc doc = CurrentSvgDocument;
            SvgGroup group = new SvgGroup(doc);
            doc.AddElement(elements[0].Parent, group);
            group.unlinkElement();
            group.Next = elements[0];
            CancelOperStruct oper = NewOper(CancelOperStruct._CancelOperType._SvgEleMerge, m_nPageIndex);
            Record(elements, out oper.m_lstDelSvgElementId, out oper.m_lstDelSvgElementXML);
            foreach (SvgElement element in elements)
            {
                element.unlinkElement();
                group.LastChild = element;
            }
            group.SvgEnd();
            Select(group);
            CurrentSvgElement = group;
            PushAdd(new List<SvgElement> { group }, oper);
        }

        /// <summary>
        /// Puts the children of each selected group back in the group's place.
        /// </summary>
        public void UnGroup()
        {
            FinishCreating();
            List<SvgElement> groups = GetSelectedElements().FindAll(element => element is SvgGroup);
            if (groups.Count == 0)
                return;
            ResetSvgSelectFlag();
            CancelOperStruct oper = NewOper(CancelOperStruct._CancelOperType._SvgEleCancelMerge, m_nPageIndex);
            Record(groups, out oper.m_lstDelSvgElementId, out oper.m_lstDelSvgElementXML);
            List<SvgElement> children = new List<SvgElement>();
            foreach (SvgElement group in groups)
            {
                while (group.Child != null)
                {
                    SvgElement child = group.Child;
                    child.unlinkElement();
                    child.Next = group;
                    child.SvgEnd();
                    children.Add(child);
                    Select(child);
                }
                CurrentSvgDocument.DeleteElement(group);
            }
            PushAdd(children, oper);
        }

        public void Copy()
        {
            if (SetClipboard != null)
                SetClipboard(CLIPBOARD_TYPE, ShareCurrentSelectedObjects());
        }

        public void Cut()
        {
            Copy();
            DeleteSelectedElements();
        }

        /// <summary>
        /// Adds the elements of the XML (null: the clipboard's) to the current page with new
        /// GUIDs, their bounding box's top-left corner at pt, and selects them.
        /// </summary>
        public static void Paste(Point pt, string xml, object reserved)
        {
            SvgManager manager = Instance;
            if (xml == null && manager.GetClipboard != null)
                xml = manager.GetClipboard(CLIPBOARD_TYPE);
            if (string.IsNullOrEmpty(xml))
                return;
            manager.FinishCreating();
            manager.ResetSvgSelectFlag();
            SvgDoc doc = manager.CurrentSvgDocument;
            List<SvgElement> elements = doc.AddElements(doc.GetSvgTopGroup(), xml);
            RectangleF bounding = GetBounding(elements);
            foreach (SvgElement element in elements)
            {
                SvgDoc.NewGuids(element);
                element.SvgPan(pt.X - bounding.X, pt.Y - bounding.Y);
                element.SvgEnd();
                manager.Select(element);
            }
            manager.PushAdd(elements, null);
        }

        static RectangleF GetBounding(List<SvgElement> elements)
        {
            RectangleF bounding = RectangleF.Empty;
            foreach (SvgElement element in elements)
                bounding = bounding.IsEmpty ? element.GlobalBounding : RectangleF.Union(bounding, element.GlobalBounding);
            return bounding;
        }

        /// <summary>
        /// The XML of the selected elements, one after the other.
        /// </summary>
        public string ShareCurrentSelectedObjects()
        {
            FinishCreating();
            StringBuilder sb = new StringBuilder();
            foreach (SvgElement element in GetSelectedElements())
                sb.Append(element.GetTagXml());
            return sb.ToString();
        }

        /// <summary>
        /// Draws the elements of the XML into a thumbnail of at most 220 pixels a side; null if
        /// there is nothing to draw.
        /// </summary>
        public static Bitmap GetBitmapOfXmlString(string xml)
        {
            try
            {
                SvgDoc doc = new SvgDoc();
                List<SvgElement> elements = doc.AddElements(doc.GetSvgTopGroup(), xml);
                RectangleF bounding = GetBounding(elements);
                if (bounding.Width < 1 || bounding.Height < 1)
                    return null;
                float scale = Math.Min(1, 220 / Math.Max(bounding.Width, bounding.Height));
                Bitmap bitmap = Bitmap.CreateBitmap((int)Math.Ceiling(bounding.Width * scale), (int)Math.Ceiling(bounding.Height * scale), Bitmap.Config.Argb8888);
                Canvas canvas = new Canvas(bitmap);
                canvas.Scale(scale, scale);
                canvas.Translate(-bounding.X, -bounding.Y);
                foreach (SvgElement element in elements)
                {
                    canvas.Save();
                    element.DrawShape(canvas);
                    canvas.Restore();
                }
                return bitmap;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion

        #region Undo and redo
        public void UndoOper()
        {
            FinishCreating();
            CancelOperStruct oper = m_cancelOper.Undo();
            if (oper != null)
                ApplyOper(oper, true);
        }

        public void RedoOper()
        {
            FinishCreating();
            CancelOperStruct oper = m_cancelOper.Redo();
            if (oper != null)
                ApplyOper(oper, false);
        }

        /// <summary>
        /// Every element record removes the elements of one list and puts back those of the
        /// other, keeping their ids: undo removes the added and restores the deleted, redo the
        /// reverse. Modified elements are rebuilt from their old or new XML.
        /// </summary>
        void ApplyOper(CancelOperStruct oper, bool bUndo)
        {
            ResetSvgSelectFlag();
            ArrayList lstAdd = bUndo ? oper.m_lstDelSvgElementXML : oper.m_lstAddSvgElementXML;
            ArrayList lstDel = bUndo ? oper.m_lstAddSvgElementXML : oper.m_lstDelSvgElementXML;
            switch (oper.m_type)
            {
                case CancelOperStruct._CancelOperType._SvgDocAdd:
                case CancelOperStruct._CancelOperType._SvgDocDelete:
                    if (lstDel != null)
                    {
                        m_lstPages.RemoveAt(oper.m_nSvgDocIndex);
                        if (m_lstPages.Count == 0)
                            m_lstPages.Add(new SvgDoc());
                    }
                    else
                    {
                        m_lstPages.Insert(oper.m_nSvgDocIndex, new SvgDoc((string)lstAdd[0]));
                    }
                    m_nPageIndex = Math.Min(oper.m_nSvgDocIndex, m_lstPages.Count - 1);
                    break;
                default:
                    m_nPageIndex = oper.m_nSvgDocIndex;
                    SvgDoc doc = CurrentSvgDocument;
                    ArrayList lstAddId = bUndo ? oper.m_lstDelSvgElementId : oper.m_lstAddSvgElementId;
                    ArrayList lstDelId = bUndo ? oper.m_lstAddSvgElementId : oper.m_lstDelSvgElementId;
                    ArrayList lstMod = bUndo ? oper.m_lstSvgElementXML_Mod_Old : oper.m_lstSvgElementXML_Mod_Current;
                    for (int i = 0; oper.m_lstModSvgElementId != null && i < oper.m_lstModSvgElementId.Count; i++)
                    {
                        SvgElement old = FindElement(doc.GetSvgTopGroup(), (int)oper.m_lstModSvgElementId[i]);
                        if (old != null)
                            Restore(doc, (string)lstMod[i], (int)oper.m_lstModSvgElementId[i], old);
                    }
                    for (int i = 0; lstDelId != null && i < lstDelId.Count; i++)
                    {
                        SvgElement element = FindElement(doc.GetSvgTopGroup(), (int)lstDelId[i]);
                        if (element != null)
                            doc.DeleteElement(element);
                    }
                    for (int i = 0; lstAddId != null && i < lstAddId.Count; i++)
                        Restore(doc, (string)lstAdd[i], (int)lstAddId[i], null);
                    break;
            }
            IsDirty = true;
        }

        /// <summary>
        /// Rebuilds an element from its XML with its old id, in the place of the element it
        /// replaces, or last in the top layer.
        /// </summary>
        static void Restore(SvgDoc doc, string xml, int id, SvgElement replaced)
        {
            foreach (SvgElement element in doc.AddElements(doc.GetSvgTopGroup(), xml))
            {
                element.InternalId = id;
                if (replaced != null)
                {
                    element.unlinkElement();
                    element.Next = replaced;
                    doc.DeleteElement(replaced);
                }
            }
        }

        void PushAdd(List<SvgElement> elements, CancelOperStruct oper)
        {
            if (oper == null)
                oper = NewOper(CancelOperStruct._CancelOperType._SvgEleAdd, m_lstPages.IndexOf(elements.Count > 0 ? elements[0].m_doc : CurrentSvgDocument));
            Record(elements, out oper.m_lstAddSvgElementId, out oper.m_lstAddSvgElementXML);
            PushOper(oper);
        }

        /// <summary>
        /// The id and XML of each element, for the lists of an undo record.
        /// </summary>
        static void Record(List<SvgElement> elements, out ArrayList ids, out ArrayList xml)
        {
            ids = new ArrayList();
            xml = new ArrayList();
            foreach (SvgElement element in elements)
            {
                ids.Add(element.InternalId);
                xml.Add(element.GetTagXml());
            }
        }

        static CancelOperStruct NewOper(CancelOperStruct._CancelOperType type, int nPage)
        {
            CancelOperStruct oper = new CancelOperStruct();
            oper.m_type = type;
            oper.m_nSvgDocIndex = nPage;
            return oper;
        }

        void PushOper(CancelOperStruct oper)
        {
            m_cancelOper.Push(oper);
            IsDirty = true;
        }

        /// <summary>
        /// Writes the undo record of the shape or text started last, now that it is finished.
        /// </summary>
        void FinishCreating()
        {
            SvgElement element = m_eleCreating;
            RectangleF? created = m_rectCreated;
            m_eleCreating = null;
            m_rectCreated = null;
            if (element == null || element.Parent == null)
                return;
            if (element.GlobalBounding == created)
            {
                // Pressed and released without being dragged out: not kept.
                element.m_doc.DeleteElement(element);
                if (CurrentSvgElement == element)
                    CurrentSvgElement = null;
                return;
            }
            if (element is SvgText)
                element.SvgEnd();
            element.raiseCreateEvent();
            PushAdd(new List<SvgElement> { element }, null);
        }

        void ClearHistory()
        {
            m_cancelOper.Cleanup();
            m_dicErased.Clear();
            m_lstErasedOwner.Clear();
            m_lstErasedXML = new ArrayList();
            m_eleCreating = null;
            Polylines.Clear();
            PolylinePoints = null;
            CurrentListIdOfSelectedObjects.Clear();
            CurrentSvgElement = null;
        }
        #endregion

        /// <summary>
        /// The child of parent with the id, or null.
        /// </summary>
        static SvgElement FindElement(SvgElement parent, int id)
        {
            for (SvgElement element = parent.Child; element != null; element = element.Next)
            {
                if (element.InternalId == id)
                    return element;
            }
            return null;
        }

        void RemoveElements(CancelOperStruct oper, List<SvgElement> elements)
        {
            Record(elements, out oper.m_lstDelSvgElementId, out oper.m_lstDelSvgElementXML);
            foreach (SvgElement element in elements)
            {
                ReplayInstance.Push(new SvgOperationDelete(SvgOperationManager.OperationType.OperationType_Delete, element));
                element.m_doc.DeleteElement(element);
            }
        }

        void RunModal(Action work, string hint)
        {
            if (DoModal != null)
                DoModal(work, "TRACEBoard", hint, true);
            else
                work();
        }

        void Message(string title, string message)
        {
            if (ShowMessage != null)
                ShowMessage(title, message);
        }
    }
}
