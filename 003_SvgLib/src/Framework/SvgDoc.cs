using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

using Android.Graphics;
using SvgLib.Elements;

using Color = System.Drawing.Color;

namespace SvgLib.Framework
{
    /// <summary>
    /// One page: an svg root holding two layer groups, the bottom one (drawn first) and the top
    /// one, which takes the drawn elements. In the XML they are the first two g elements of the
    /// root. Every element of the page gets an InternalId that no other element of it has.
    /// </summary>
    public class SvgDoc
    {
        /// <summary>
        /// Icon drawn on a selected element that links a target.
        /// </summary>
        public static Bitmap ImageLinkTarget { get; set; }

        /// <summary>
        /// Icon drawn on a selected element that has a voice.
        /// </summary>
        public static Bitmap ImageVoice { get; set; }

        /// <summary>
        /// Raised by raiseRefreshEvent when the page has changed and must be drawn again.
        /// </summary>
        public event EventHandler RefreshEvent;

        /// <summary>
        /// The page's own background picture.
        /// </summary>
        public BKHolder pageGroundImg = new BKHolder();

        public Color BackColor { get; } = Color.White;

        SvgRoot m_root;
        SvgGroup m_groupBottom;
        SvgGroup m_groupTop;
        int m_nLastId = 0;

        /// <summary>
        /// Without xml, a blank page of the screen's size. With xml, the page written by
        /// GetSvgRoot().GetTagXml() is read from its svg element and its coordinates are converted
        /// from the page's width and height to the screen (SvgRoot.FinishEleAttr); the root's new
        /// size is written back, so that a page read again is not scaled again.
        /// </summary>
        public SvgDoc(string xml = null)
        {
            if (xml == null)
            {
                m_root = (SvgRoot)AddElement(null, new SvgRoot(this));
                m_root.Width = SvgManager.ScreenWidth.ToString();
                m_root.Height = SvgManager.ScreenHeight.ToString();
            }
            else
            {
                m_root = (SvgRoot)Build(ReadXml(xml).DocumentElement, null);
            }
            m_groupBottom = NextGroup(m_root.Child) ?? (SvgGroup)AddElement(m_root, new SvgGroup(this));
            m_groupTop = NextGroup(m_groupBottom.Next) ?? (SvgGroup)AddElement(m_root, new SvgGroup(this));

            // The root's ratios are read by every other element, so it is finished first.
            m_root.m_bConvert = xml != null;
            m_root.FinishEleAttr();
            for (SvgElement e = m_root.Child; e != null; e = e.Next)
                Finish(e, true);
            if (m_root.m_bConvert)
            {
                m_root.Width = (m_root.WidthValue * m_root.m_nXRatio).ToString("f2", SvgElement.localFormatProvider);
                m_root.Height = (m_root.HeightValue * m_root.m_nYRatio).ToString("f2", SvgElement.localFormatProvider);
            }
            m_root.Finish();
        }

        public SvgRoot GetSvgRoot()
        {
            return m_root;
        }

        public SvgGroup GetSvgBottomGroup()
        {
            return m_groupBottom;
        }

        public SvgGroup GetSvgTopGroup()
        {
            return m_groupTop;
        }

        public Guid GUID
        {
            get { return m_root.GUID; }
        }

        public SvgAttribute.SvgBackgroundImage BackgroundImage
        {
            get { return m_root.BackgroundImage; }
            set { m_root.BackgroundImage = value; }
        }

        public SvgAttribute.ImageAlign BackgroundImageAlign
        {
            get { return m_root.BackgroundImageAlign; }
            set { m_root.BackgroundImageAlign = value; }
        }

        public void raiseRefreshEvent()
        {
            if (RefreshEvent != null)
                RefreshEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reads a number written with localFormatProvider ("12$50") or with '.' as the decimal
        /// separator ("12.5").
        /// </summary>
        public static float ParseFloat(string s, IFormatProvider fmt)
        {
            NumberFormatInfo nfi = NumberFormatInfo.GetInstance(fmt);
            return float.Parse(s.Replace("$", nfi.NumberDecimalSeparator).Replace(".", nfi.NumberDecimalSeparator), NumberStyles.Float, nfi);
        }

        public static float ParseFloat(string s)
        {
            return ParseFloat(s, SvgElement.localFormatProvider);
        }

        /// <summary>
        /// Adds e as the last child of parent (e is the root when parent is null), and gives e and
        /// each element under it a new id.
        /// </summary>
        public SvgElement AddElement(SvgElement parent, SvgElement e)
        {
            if (parent != null)
                parent.LastChild = e;
            SetIds(e);
            return e;
        }

        /// <summary>
        /// Reads the elements written one after the other in xml, as GetTagXml writes them, adds
        /// them as the last children of parent, finishes them and returns them.
        /// </summary>
        public List<SvgElement> AddElements(SvgElement parent, string xml)
        {
            List<SvgElement> elements = new List<SvgElement>();
            foreach (XmlNode node in ReadXml("<x>" + xml + "</x>").DocumentElement.ChildNodes)
            {
                if (node is XmlElement)
                    elements.Add(Build((XmlElement)node, parent));
            }
            foreach (SvgElement e in elements)
                Finish(e, true);
            return elements;
        }

        public SvgTSpan AddTSpan(SvgText parent)
        {
            return (SvgTSpan)AddElement(parent, new SvgTSpan(this));
        }

        public SvgImage AddImage(SvgElement parent)
        {
            return (SvgImage)AddElement(parent, new SvgImage(this));
        }

        /// <summary>
        /// The element of this page with the InternalId id, or null.
        /// </summary>
        public SvgElement GetSvgElement(int id)
        {
            return Find(m_root, id);
        }

        /// <summary>
        /// Copies src, with the elements under it, as the last child of parent. The copies get new
        /// ids and GUIDs. The copy is made through the XML, which also carries an image's bitmap.
        /// </summary>
        public SvgElement CloneElement(SvgElement parent, SvgElement src)
        {
            SvgElement e = AddElements(parent, src.GetTagXml())[0];
            NewGuids(e);
            return e;
        }

        public void DeleteElement(SvgElement e)
        {
            e.unlinkElement();
            e.Finialize();
        }

        /// <summary>
        /// Moves e one place toward the first child of its parent, which is drawn first.
        /// </summary>
        public void ElementPositionUp(SvgElement e)
        {
            SvgElement previous = e.Previous;
            if (previous == null)
                return;
            e.unlinkElement();
            e.Next = previous;
        }

        /// <summary>
        /// Moves e one place toward the last child of its parent, which is drawn last.
        /// </summary>
        public void ElementPositionDown(SvgElement e)
        {
            SvgElement next = e.Next;
            if (next == null)
                return;
            e.unlinkElement();
            e.Previous = next;
        }

        static XmlDocument ReadXml(string xml)
        {
            // The elements write prefixes that nothing declares (xlink:href, tag:unsupported).
            XmlDocument doc = new XmlDocument();
            doc.Load(new XmlTextReader(new StringReader(xml)) { Namespaces = false });
            return doc;
        }

        /// <summary>
        /// Creates the element of the tag x, with its attributes, text and children, under parent.
        /// Its text is read back from the substitutes OpenXMLTag writes.
        /// </summary>
        SvgElement Build(XmlElement x, SvgElement parent)
        {
            SvgElement e = CreateElement(x.Name);
            foreach (XmlAttribute a in x.Attributes)
                e.SetAttributeValue(a.Name, a.Value);
            AddElement(parent, e);
            foreach (XmlNode node in x.ChildNodes)
            {
                if (node is XmlElement)
                    Build((XmlElement)node, e);
                else if (node is XmlText && e.HasValue)
                    e.ElementValue = node.Value.Replace('ð', '<').Replace('ñ', '>').Replace('ò', '&').Replace('ó', '\n').Replace('ô', ' ');
            }
            return e;
        }

        SvgElement CreateElement(string tag)
        {
            switch (tag)
            {
                case "svg": return new SvgRoot(this);
                case "g": return new SvgGroup(this);
                case "rect": return new SvgRect(this);
                case "circle": return new SvgCircle(this);
                case "ellipse": return new SvgEllipse(this);
                case "polygon": return new SvgPolygon(this);
                case "polyline": return new SvgPolyline(this);
                case "trapezia": return new SvgTrapezia(this);
                case "text": return new SvgText(this);
                case "tspan": return new SvgTSpan(this);
                case "image": return new SvgImage(this);
            }
            return new SvgUnsupported(this, tag.Replace(":unsupported", ""));
        }

        /// <summary>
        /// Runs FinishEleAttr once for e and for each element under it, the children first (a
        /// text's tspans before the text), except for the children of a group, which the group's
        /// FinishEleAttr runs. With bTop, e runs even when its parent is a group.
        /// </summary>
        static void Finish(SvgElement e, bool bTop)
        {
            for (SvgElement child = e.Child; child != null; child = child.Next)
                Finish(child, false);
            if (bTop || e.Parent.ElementType != SvgElement.SvgElementType.typeGroup)
                e.FinishEleAttr();
        }

        void SetIds(SvgElement e)
        {
            e.InternalId = ++m_nLastId;
            for (SvgElement child = e.Child; child != null; child = child.Next)
                SetIds(child);
        }

        internal static void NewGuids(SvgElement e)
        {
            e.GUID = Guid.NewGuid();
            for (SvgElement child = e.Child; child != null; child = child.Next)
                NewGuids(child);
        }

        static SvgGroup NextGroup(SvgElement e)
        {
            while (e != null && !(e is SvgGroup))
                e = e.Next;
            return (SvgGroup)e;
        }

        static SvgElement Find(SvgElement e, int id)
        {
            for (; e != null; e = e.Next)
            {
                SvgElement found = e.InternalId == id ? e : Find(e.Child, id);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
