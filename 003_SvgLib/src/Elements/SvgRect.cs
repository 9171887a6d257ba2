/*
 * Models an SVG rect element for drawing on an Android Canvas and for interactive editing, keeping
 * its geometry both as text attributes (X, Y, Width, Height, RX, RY) and as numbers centred on
 * XCenter and YCenter. FinishEleAttr turns loaded text into numbers, and SvgEnd turns the numbers
 * back into two-decimal text, so changes made by the stretch and scale methods reach the
 * attributes only when SvgEnd runs. The fields ending in 0 are a snapshot taken at commit.
 * SvgStretch computes from that snapshot rather than from the live values, so the result of one
 * drag becomes the base of the next only after SvgEnd. Drawing, hit testing and bounding updates
 * all work in a frame whose origin is the rectangle's centre. Undo support records creation, move,
 * rotate and stretch state, and replaying a creation reruns SvgStretchInit and then SvgEnd.
 */
using System;
using System.Drawing;
using System.ComponentModel;

using Android.Graphics;

using SvgLib.Framework;

using Color = System.Drawing.Color;
using PointF = System.Drawing.PointF;

namespace SvgLib.Elements
{
    /// <summary>
    /// Defines a rectangular-shaped element in an SVG document. In final rendering, the element will be drawn as a rectangle with the
    /// specified dimensions, possibly rounded the corners. You can fill the rectangle with colour, or outline the rectangle with lines.
    /// </summary>
    public class SvgRect : SvgBasicShape
    {
        /// <summary>
        /// Top-left corner in user units, parsed from X and Y; SvgEnd recomputes it as centre minus
        /// half the size, and FinishEleAttr derives the centre back from it.
        /// </summary>
        float xPos, yPos;
        #region Specific Attributes

        /// <summary>
        /// Kept only as text; the numeric copy xPos is refreshed by the constructor, FinishEleAttr
        /// and SvgEnd, so setting X alone does not move the drawn shape until FinishEleAttr runs.
        /// </summary>
        [Browsable(false)]
        [DescriptionAttribute("X-axis coordinate of the side of the element which has the smaller x-axis coordinate value in the current user coordinate system. If the attribute is not specified, the effect is as if a value of 0 were specified.")]
        [CategoryAttribute("(Specific)")]
        public string X
        {
            get
            {
                return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_X);
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_X, value);
            }
        }
        [Browsable(false)]
        [DescriptionAttribute("Y-axis coordinate of the side of the element which has the smaller y-axis coordinate value in the current user coordinate system. If the attribute is not specified, the effect is as if a value of 0 were specified.")]
        [CategoryAttribute("(Specific)")]
        public string Y
        {
            get
            {
                return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_Y);
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Y, value);
            }
        }
        /// <summary>
        /// FinishEleAttr reads a text of "100%" (any case) as a fixed 800 rather than resolving it
        /// against a viewport.
        /// </summary>
        [Browsable(false)]
        [DescriptionAttribute("Width of the element. A value of zero disables rendering of the element.")]
        [CategoryAttribute("(Specific)")]
        public string Width
        {
            get
            {
                return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_Width);
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Width, value);
            }
        }

        /// <summary>
        /// FinishEleAttr reads a text of "100%" (any case) as a fixed 620.
        /// </summary>
        [Browsable(false)]
        [DescriptionAttribute("Height of the element. A value of zero disables rendering of the element.")]
        [CategoryAttribute("(Specific)")]
        public string Height
        {
            get
            {
                return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_Height);
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Height, value);
            }
        }
        /// <summary>
        /// SvgEnd and FinishEleAttr store and read the rotation centre's x here, and DrawShape
        /// never reads it, so the rectangle is drawn with square corners.
        /// </summary>
        [Browsable(false)]
        [DescriptionAttribute("For rounded rectangles, the x-axis radius of the ellipse used to round off the corners of the rectangle.")]
        [CategoryAttribute("(Specific)")]
        public string RX
        {
            get
            {
                return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_RX);
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_RX, value);
            }
        }

        [Browsable(false)]
        [DescriptionAttribute("For rounded rectangles, the y-axis radius of the ellipse used to round off the corners of the rectangle.")]
        [CategoryAttribute("(Specific)")]
        public string RY
        {
            get
            {
                return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_RY);
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_RY, value);
            }
        }
        #endregion
        #region Constructors and Destructors
        /// <summary>
        /// Geometry stays at its defaults until attributes are set and FinishEleAttr parses them.
        /// </summary>
        public SvgRect(SvgDoc doc)
            : base(doc)
        {
            Init();
        }

        public SvgRect(SvgDoc doc, string sX, string sY, string sWidth, string sHeight, string sStrokeWidth, System.Drawing.Color colFill, System.Drawing.Color colStroke)
            : base(doc)
        {
            // Init runs first so that the six attributes are registered before the setters below
            // write to them.
            Init();
            X = sX;
            Y = sY;
            Width = sWidth;
            StrokeWidth = SvgDoc.ParseFloat(sStrokeWidth, localFormatProvider);
            Height = sHeight;
            Fill = colFill;
            Stroke = colStroke;
            // Position and size start at zero and stay there for any empty text; only non-empty
            // texts are parsed. The centre and the snapshot values are not set here.
            InitXPos = 0;
            InitYPos = 0;
            xPos = 0;
            yPos = 0;
            WidthValue = 0;
            HeightValue = 0;

            if (X.Length > 0)
            {
                xPos = SvgDoc.ParseFloat(X, localFormatProvider);
            }
            if (Y.Length > 0)
            {
                yPos = SvgDoc.ParseFloat(Y, localFormatProvider);
            }
            if (Width.Length > 0)
            {
                WidthValue = SvgDoc.ParseFloat(Width, localFormatProvider);
            }
            if (Height.Length > 0)
            {
                HeightValue = SvgDoc.ParseFloat(Height, localFormatProvider);
            }
        }
        #endregion
        /// <summary>
        /// Registers the six rect attributes with null values and sets the element's name and type.
        /// </summary>
        private void Init()
        {
            ElementName = "rect";
            ElementFriendName = "矩形";
            ElementType = SvgElementType.typeRect;

            initLink();
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_X, null);
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_Y, null);
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_Width, null);
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_Height, null);
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_RX, null);
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_RY, null);
        }
        /// <summary>
        /// Draws in a frame centred on the rectangle, so it spans from minus to plus half its size
        /// on each axis; width 40 and height 60 give left -20, top -30, right 20, bottom 30.
        /// </summary>
        public override void DrawShape(Canvas g)
        {
            PrepareTransformAndPainter(g);
            // Only a Fill equal to Color.Transparent takes the outline-only path, and
            // System.Drawing equality also compares the colour's name, so a zero-alpha colour
            // built with FromArgb is filled with m_nFillOpacity as its alpha.
            if (Fill == Color.Transparent)
            {
                // The painter is a static field shared across elements, so colour, width and style
                // are all set again before each DrawRect rather than relying on earlier state.
                SvgElement.painter.SetARGB(m_nStrokeOpacity, Stroke.R, Stroke.G, Stroke.B);
                SvgElement.painter.StrokeWidth = m_nStrokeWidth;
                SvgElement.painter.SetStyle(Paint.Style.Stroke);
                g.DrawRect(-WidthValue / 2, -HeightValue / 2, this.WidthValue / 2, HeightValue / 2, SvgElement.painter);
            }
            else
            {
                // The fill is drawn first and the stroke second, so the outline lies on top of the
                // fill.
                SvgElement.painter.SetARGB(m_nFillOpacity, Fill.R, Fill.G, Fill.B);
                SvgElement.painter.StrokeWidth = m_nStrokeWidth;
                SvgElement.painter.SetStyle(Paint.Style.Fill);
                g.DrawRect(-WidthValue / 2, -HeightValue / 2, this.WidthValue / 2, HeightValue / 2, SvgElement.painter);
                SvgElement.painter.SetARGB(m_nStrokeOpacity, Stroke.R, Stroke.G, Stroke.B);
                SvgElement.painter.StrokeWidth = m_nStrokeWidth;
                SvgElement.painter.SetStyle(Paint.Style.Stroke);
                g.DrawRect(-WidthValue / 2, -HeightValue / 2, this.WidthValue / 2, HeightValue / 2, SvgElement.painter);
            }
            if (Selected)
            {
                DrawSelectedMark(g, false);
            }
            // Android's Restore pops one saved canvas state and throws on underflow, so the
            // preparation above must leave exactly one save to undo.
            g.Restore();
        }

        /// <summary>
        /// Sizes a new rectangle dragged from the corner (InitXPos, InitYPos) to point. From
        /// (10,20) to (50,80) this gives width 40, height 60 and centre (30,50). The point is kept
        /// for the Create operation.
        /// </summary>
        public override bool SvgStretchInit(PointF point)
        {
            m_ptInitStretchCurrent = point;
            PointF pp = point;
            float Width, Height;

            Width = Math.Abs(pp.X - InitXPos);
            Height = Math.Abs(pp.Y - InitYPos);
            // A drag is rejected only when both sides are 2 or less, so a 1 by 100 drag is still
            // accepted.
            if (Math.Abs(Width) <= 2 && Math.Abs(Height) <= 2)
            {
                return false;
            }

            // The centre is the midpoint of the two corners, and the rotation centre starts on it.
            XCenter = (pp.X + InitXPos) / 2;
            YCenter = (pp.Y + InitYPos) / 2;
            XRotateCenter = XCenter;
            YRotateCenter = YCenter;

            WidthValue = Width;
            HeightValue = Height;
            // Bounds are passed relative to the centre, as in DrawShape.
            OnBoundingUpdated(-WidthValue / 2, -HeightValue / 2, WidthValue, HeightValue);
            return true;
        }

        /// <summary>
        /// Resizes by dragging the bottom-right corner while the top-left corner stays fixed,
        /// always measuring from the snapshot taken at the last SvgEnd.
        /// </summary>
        public override bool SvgStretch(PointF point)
        {
            if (!base.SvgStretch(point))
            {
                return false;
            }
            // If the rotation centre has drifted from the centre by more than 0.1 on either axis,
            // it is reset before resizing.
            if (Math.Abs(XCenter - XRotateCenter) > 0.1 ||
                Math.Abs(YCenter - YRotateCenter) > 0.1)
            {
                ResetRotateCenter();
            }

            float xdif, ydif, wtmp, htmp;
            PointF pp = TranslatePointToCenterRaw(point);
            // pp is in the rectangle's own frame, so xdif is how far the point lies past the
            // snapshot's right edge. With a snapshot width of 40 and pp.X of 30, xdif is 10 and
            // the new width is 50.
            xdif = pp.X - WidthValue0 / 2;
            ydif = pp.Y - HeightValue0 / 2;
            wtmp = WidthValue0 + xdif;
            htmp = HeightValue0 + ydif;

            // This guard is the same as a new width or height below 1, since wtmp equals pp.X plus
            // half the snapshot width.
            if (pp.X < -WidthValue0 / 2 + 1 ||
                pp.Y < -HeightValue0 / 2 + 1)
            {
                return false;
            }
            float dx, dy;
            // The offset is measured in the shape's frame, so it is rotated by the snapshot angle
            // to give the centre's shift in the parent frame.
            if (Rotated)
            {
                double dcos = xdif * Math.Cos(RotateAngle0 * Math.PI / 180) -
                    ydif * Math.Sin(RotateAngle0 * Math.PI / 180);
                double dsin = ydif * Math.Cos(RotateAngle0 * Math.PI / 180) +
                    xdif * Math.Sin(RotateAngle0 * Math.PI / 180);
                dx = (float)dcos;
                dy = (float)dsin;
            }
            else
            {
                dx = xdif;
                dy = ydif;
            }

            // The centre moves by half the size change, which keeps the opposite edge in place.
            // Growing width 40 by 10 moves the centre 5, so the left edge stays at centre minus 20
            // before and minus 25 after.
            XCenter = XCenter0 + dx / 2;
            YCenter = YCenter0 + dy / 2;
            XRotateCenter = XRotateCenter0 + dx / 2;
            YRotateCenter = YRotateCenter0 + dy / 2;
            WidthValue = wtmp;
            HeightValue = htmp;
            OnBoundingUpdated(-WidthValue / 2, -HeightValue / 2, WidthValue, HeightValue);
            return true;
        }

        /// <summary>
        /// Scales the snapshot size by the given factors about the current centre and refuses any
        /// result above 4000 on either axis.
        /// </summary>
        public override bool SvgStretch0(double dXref, double dYref)
        {
            if (WidthValue0 * dXref > 4000 || HeightValue0 * dYref > 4000)
            {
                return false;
            }
            WidthValue0 = WidthValue = (float)(WidthValue0 * dXref);
            HeightValue0 = HeightValue = (float)(HeightValue0 * dYref);

            // Only the live size is clamped to 2 plus the stroke width. Width 100 scaled by 0.01
            // with stroke 1 leaves the snapshot at 1 and the live width at 3.
            if (WidthValue < 2 + m_nStrokeWidth)
            {
                WidthValue = 2 + m_nStrokeWidth;
            }
            if (HeightValue < 2 + m_nStrokeWidth)
            {
                HeightValue = 2 + m_nStrokeWidth;
            }

            OnBoundingUpdated(-WidthValue / 2, -HeightValue / 2, WidthValue, HeightValue);
            return true;
        }
        /// <summary>
        /// Scaling multiplies the centre and the rotate centre too, so the rectangle scales about
        /// the origin rather than about its own centre. SvgEnd then commits the result at once.
        /// </summary>
        public override bool SvgScale(float scaleX, float scaleY)
        {
            // With centre (30,50), width 40 and factors (2,1), the centre becomes (60,50) and the
            // width 80, so the left edge moves from 10 to 20.
            XCenter *= scaleX;
            YCenter *= scaleY;
            XRotateCenter *= scaleX;
            YRotateCenter *= scaleY;
            WidthValue *= scaleX;
            HeightValue *= scaleY;
            SvgEnd();
            return true;
        }
        /// <summary>
        /// Commits the live geometry as the new snapshot and writes it back to the text attributes;
        /// stretch and scale results persist only through this call.
        /// </summary>
        public override bool SvgEnd()
        {
            XCenter0 = XCenter;
            YCenter0 = YCenter;
            XRotateCenter0 = XRotateCenter;
            YRotateCenter0 = YRotateCenter;
            RotateAngle0 = RotateAngle;
            WidthValue0 = WidthValue;
            HeightValue0 = HeightValue;

            // Centre (30,50) with size 40 by 60 gives X "10.00" and Y "20.00".
            xPos = XCenter0 - WidthValue0 / 2;
            yPos = YCenter0 - HeightValue0 / 2;

            // Texts keep two decimals, so a later FinishEleAttr rereads values rounded to 0.01.
            X = xPos.ToString("f2", localFormatProvider);
            Y = yPos.ToString("f2", localFormatProvider);
            Width = WidthValue0.ToString("f2", localFormatProvider);
            Height = HeightValue0.ToString("f2", localFormatProvider);
            // RX and RY hold the rotation centre, which FinishEleAttr reads back into
            // XRotateCenter and YRotateCenter.
            RX = XRotateCenter.ToString("f2", localFormatProvider);
            RY = YRotateCenter.ToString("f2", localFormatProvider);

            // The attributes are written before the transform data and the base commit run.
            SetTransformData();
            base.SvgEnd();

            return true;
        }

        /// <summary>
        /// Rebuilds all numeric geometry from the text attributes after loading or after
        /// SetModifiableAttributes.
        /// </summary>
        public override void FinishEleAttr()
        {
            base.FinishEleAttr();
            if (X.Length > 0)
            {
                xPos = SvgDoc.ParseFloat(X, localFormatProvider);
            }
            if (Y.Length > 0)
            {
                yPos = SvgDoc.ParseFloat(Y, localFormatProvider);
            }
            // An empty Width or Height leaves the previous numeric value in place.
            if (Width.Length > 0)
            {
                if (String.Compare(Width, "100%", true) == 0)
                {
                    WidthValue = 800;
                }
                else
                {
                    WidthValue = SvgDoc.ParseFloat(Width, localFormatProvider);
                }
                
            }
            if (Height.Length > 0)
            {
                if (String.Compare(Height, "100%", true) == 0)
                {
                    HeightValue = 620;
                }
                else
                {
                    HeightValue = SvgDoc.ParseFloat(Height, localFormatProvider);
                }
                
            }
            if (RX.Length > 0)
            {
                XRotateCenter = SvgDoc.ParseFloat(RX, localFormatProvider);
            }
            if (RY.Length > 0)
            {
                YRotateCenter = SvgDoc.ParseFloat(RY, localFormatProvider);
            }
            // Conversion writes RX and RY, so whether they were given is kept from here.
            bool bNoRotateCenter = RX.Length == 0 && RY.Length == 0;

            ParseTransformData(Transform);

            // When the root asks for conversion, the geometry is rescaled by the root's ratios and
            // the texts are rewritten, so the stored document keeps the converted values.
            if (m_doc.GetSvgRoot() != null && m_doc.GetSvgRoot().m_bConvert)
            {
                float tx, ty;
                //Midify the transform attribute.
                tx = m_doc.GetSvgRoot().m_nXRatio;
                ty = m_doc.GetSvgRoot().m_nYRatio;

                // X values become (x + m_nXDiff) × tx − m_nXDiff, while Y is only scaled. With x
                // 100, tx 1.5 and m_nXDiff 20, x becomes 160.
                XCenter = XCenter * tx + (m_nXDiff * tx - m_nXDiff);
                YCenter = YCenter * ty;
                XRotateCenter = XRotateCenter * tx + (m_nXDiff * tx - m_nXDiff);
                YRotateCenter = YRotateCenter * ty;
                WidthValue *= tx;
                HeightValue *= ty;
                //Modify ori X and Ywhich will be used to save.
                xPos = xPos * tx + (m_nXDiff * tx - m_nXDiff);
                yPos = yPos * ty;

                X = xPos.ToString("f2", localFormatProvider);
                Y = yPos.ToString("f2", localFormatProvider);
                Width = WidthValue.ToString("f2", localFormatProvider);
                Height = HeightValue.ToString("f2", localFormatProvider);
                RX = XRotateCenter.ToString("f2", localFormatProvider);
                RY = YRotateCenter.ToString("f2", localFormatProvider);

                XRotateCenter0 = XRotateCenter;
                YRotateCenter0 = YRotateCenter;
                RotateAngle0 = RotateAngle;

                SetTransformData();
            }
            
            // The snapshot is taken after any conversion so that it matches the final size.
            WidthValue0 = WidthValue;
            HeightValue0 = HeightValue;

            // The centre is always derived from the top-left corner and size, replacing any centre
            // set by the conversion branch.
            XCenter = xPos + WidthValue / 2 ;
            YCenter = yPos + HeightValue / 2;
            XCenter0 = XCenter;
            YCenter0 = YCenter;

            // Without a stored rotation centre, it defaults to the centre and is written into RX
            // and RY.
            if (bNoRotateCenter)
            {
                XRotateCenter = XCenter;
                YRotateCenter = YCenter;
                RX = XRotateCenter.ToString("f2", localFormatProvider);
                RY = YRotateCenter.ToString("f2", localFormatProvider);
            }
            XRotateCenter0 = XRotateCenter;
            YRotateCenter0 = YRotateCenter;
            OnBoundingUpdated(-WidthValue / 2, -HeightValue / 2, WidthValue, HeightValue);
        }

        /// <summary>
        /// A selected shape uses the base hit test unchanged. For an unselected shape with zero
        /// fill alpha, a point inside counts only near the edges, so clicks on the empty middle are
        /// not caught.
        /// </summary>
        public override PointPosition SearchPoint(PointF point)
        {
            if (Selected)
            {
                return base.SearchPoint(point);
            }
            PointPosition pos = base.SearchPoint(point);
            PointF pp = TranslatePointToCenter(point);
            if (pos == PointPosition.ppInside)
            {
                if (Fill.A == 0)
                {
                    // Width 40 accepts points with |x| above 14. Below a width or height of 12 the
                    // threshold is negative, so every inside point counts as an edge hit.
                    if (Math.Abs(pp.X) > WidthValue / 2 - 6 ||
                    Math.Abs(pp.Y) > HeightValue / 2 - 6)
                    {
                        return PointPosition.ppSelect;
                    }
                    else
                    {
                        return PointPosition.ppUndefined;
                    }
                }
            }
            return pos;
        }

        /// <summary>
        /// Format is "Transform:X Y Width Height RX RY Fill Stroke StrokeWidth", with Fill written
        /// as the transparent colour's name or as a signed ARGB integer; SetModifiableAttributes
        /// reads it back.
        /// </summary>
        public override string GetModifiableAttributes()
        {
            string rtval;
            rtval = Transform + ":";
            rtval += X + " ";
            rtval += Y + " ";
            rtval += Width + " ";
            rtval += Height + " ";
            rtval += RX + " ";
            rtval += RY + " ";
            if (Fill == Color.Transparent)
            {
                rtval += Color.Transparent.Name + " ";
            }
            else
            {
                rtval += Fill.ToArgb().ToString() + " ";
            }
            rtval += Stroke.ToArgb().ToString() + " ";
            rtval += StrokeWidth.ToString(localFormatProvider);
            return rtval;
        }

        public override void SetModifiableAttributes(string attr)
        {
            // The Transform text must not contain a colon, otherwise the split does not give two
            // parts and nothing is applied.
            string[] split0 = attr.Split(':');
            if (split0.Length != 2)
            {
                return;
            }
            // The transform is applied before the field count is checked, so a string with fewer
            // than nine fields still changes the transform and nothing else.
            ParseTransformData(split0[0]);
            Transform = split0[0];
            // Fields are split on single spaces and read by position, so a value containing a
            // space shifts every later field.
            string[] split = split0[1].Split(' ');
            if (split.Length < 9)
            {
                return;
            }
            X = split[0];
            Y = split[1];
            Width = split[2];
            Height = split[3];
            RX = split[4];
            RY = split[5];
            if (split[6].StartsWith(Color.Transparent.Name))
            {
                Fill = Color.Transparent;
            }
            else
            {
                // int.Parse throws on a field that is not a whole number, leaving the earlier
                // fields already set.
                Fill = Color.FromArgb(int.Parse(split[6]));
            }
            Stroke = Color.FromArgb(int.Parse(split[7]));
            StrokeWidth = SvgDoc.ParseFloat(split[8], localFormatProvider);
            // Rebuilds the numeric geometry from the texts that were just set.
            FinishEleAttr();
            return;
        }

        /// <summary>
        /// Records the state that each undoable operation needs. Other non-undefined types keep the
        /// operation from the base class.
        /// </summary>
        public override SvgOperation GetOperation(SvgOperationManager.OperationType type)
        {
            SvgOperation oper;
            oper = base.GetOperation(type);
            // An undefined type returns whatever the base produced, without adding rect-specific
            // state.
            if (type == SvgOperationManager.OperationType.OperationType_Undefined)
            {
                return oper;
            }
            switch (type)
            {
                case SvgOperationManager.OperationType.OperationType_Create:
                    oper = new SvgOperationCreate(type, this);
                    ((SvgOperationCreate)oper).ptInitStretch = m_ptInitStretchCurrent;
                    break;
                case SvgOperationManager.OperationType.OperationType_Move:
                    oper = new SvgOperationMove(type, this);
                    ((SvgOperationMove)oper).XCenter = this.XCenter;
                    ((SvgOperationMove)oper).YCenter = this.YCenter;
                    break;
                case SvgOperationManager.OperationType.OperationType_Rotate:
                    oper = new SvgOperationRotate(type, this);
                    ((SvgOperationRotate)oper).RotateAngle = this.RotateAngle;
                    break;
                case SvgOperationManager.OperationType.OperationType_Stretch:
                    oper = new SvgOperationStretch(type, this);
                    ((SvgOperationStretch)oper).point = m_ptStretchCurrent;
                    break;
            }
            return oper;
        }

        /// <summary>
        /// Only creation is replayed here: the recorded point is passed to SvgStretchInit and the
        /// result is committed with SvgEnd.
        /// </summary>
        public override void Replay(SvgOperation oper)
        {
            if (oper.operationtype != SvgOperationManager.OperationType.OperationType_Create)
            {
                base.Replay(oper);
                return;
            }
            SvgOperationCreate creoper = (SvgOperationCreate)oper;
            this.m_ptInitStretchCurrent = creoper.ptInitStretch;
            // The result depends on InitXPos and InitYPos still holding the original drag start.
            SvgStretchInit(this.m_ptInitStretchCurrent);
            SvgEnd();
        }
    }
}
