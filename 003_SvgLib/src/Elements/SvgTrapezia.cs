/*
 * Draws and edits a box-shaped figure whose outline is picked by the Type attribute: one of
 * several trapezia, a parallelogram or a right triangle, laid out around the element's centre.
 * Geometry lives twice: as float fields from the base class (XCenter, WidthValue, their "0"
 * baselines, the rotate centre) and as text attributes X, Y, Width, Height, RX and RY. SvgEnd
 * copies the floats into the baselines and the attributes, and FinishEleAttr parses the attributes
 * back into floats. Interactive creation calls SvgStretchInit from the press anchor, then
 * SvgStretch while dragging, then SvgEnd to commit. GetOperation and Replay record the last
 * stretch points so a creation can be rebuilt later.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using SvgLib.Framework;

namespace SvgLib.Elements
{
    public class SvgTrapezia : SvgBasicShape
    {
        /// <summary>
        /// Top-left corner of the box in page units. SvgEnd computes it as centre minus half the
        /// size. FinishEleAttr parses it from X and Y and then rebuilds the centre from it.
        /// </summary>
        public float xPos;
        public float yPos;

        #region attribute X
        /// <summary>
        /// Text form of xPos. SvgEnd and FinishEleAttr write it with two decimals. Browsable(false)
        /// hides it from property-grid style editors.
        /// </summary>
        [Browsable(false)]
        public string X
        {
        	get { return GetAttributeStringValue (SvgAttribute.SvgAttributeType.attrSpecific_X); }
            set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_X, value); }
        }
        #endregion

        #region attribute Y
        [Browsable(false)]
        public string Y
        {
        	get { return GetAttributeStringValue (SvgAttribute.SvgAttributeType.attrSpecific_Y); }
            set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Y, value); }
        }
        #endregion

        #region attribute Width
        /// <summary>
        /// Width as text. FinishEleAttr parses it into WidthValue only when it is non-empty, so an
        /// empty string keeps the previous float.
        /// </summary>
        [Browsable(false)]
        public string Width
        {
        	get { return GetAttributeStringValue (SvgAttribute.SvgAttributeType.attrSpecific_Width); }
            set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Width, value); }
        }
        #endregion

        #region attribute Height
        [Browsable(false)]
        public string Height
        {
        	get { return GetAttributeStringValue (SvgAttribute.SvgAttributeType.attrSpecific_Height); }
            set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Height, value); }
        }
        #endregion

        #region attribute RX
        /// <summary>
        /// Rotate-centre X as text. When both RX and RY are empty, FinishEleAttr sets the rotate
        /// centre to the shape centre and fills them in.
        /// </summary>
        [Browsable(false)]
        public string RX
        {
        	get { return GetAttributeStringValue (SvgAttribute.SvgAttributeType.attrSpecific_RX); }
            set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_RX, value); }
        }
        #endregion

        #region attribute RY
        [Browsable(false)]
        public string RY
        {
        	get { return GetAttributeStringValue (SvgAttribute.SvgAttributeType.attrSpecific_RY); }
            set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_RY, value); }
        }
        #endregion

        #region attribute Type
        [Browsable(false)]
        public SvgAttribute.SvgTrapeziaType Type
        {
        	// Stored as an attribute object and cast back on read. Init registers it as
        	// attribute_not_set, which DrawShape and SearchPoint treat through their fallback
        	// branches.
        	get { return (SvgAttribute.SvgTrapeziaType)GetAttributeValue(SvgAttribute.SvgAttributeType.attrTrapeziaType); }
            set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrTrapeziaType, value);}
        }
        #endregion

        public SvgTrapezia(SvgDoc doc)
            : base(doc)
        {
            // Init must run before the Transform check below, because it registers the attributes
            // the accessors read and write.
            Init();

            // The stretch anchor starts at the origin. SvgStretchInit measures the first box from
            // InitXPos and InitYPos.
            InitXPos = 0;
            InitYPos = 0;            
            // A transform is parsed only when there is text to parse.
            if (Transform.Length > 0)
            {
                ParseTransformData(Transform);
            }
        }

        void Init()
        {
            ElementName = "trapezia";
            ElementFriendName = "trapezia";

            ElementType = SvgElementType.typeTrapezia;

            // X, Y, Width and Height start as null while RX and RY start as empty strings.
            // FinishEleAttr reads an empty RX and RY as "no rotate centre given".
            initLink();

            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_X, null);
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_Y, null);
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_Width, null);
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_Height, null);
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_RX, "");
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_RY, "");
            AddAttr(SvgAttribute.SvgAttributeType.attrTrapeziaType, SvgAttribute.SvgTrapeziaType.attribute_not_set);
        }

        //calc the angle of ptAngle corner
        float Angle(PointF ptAngle, PointF pt1, PointF pt2)
        {
            double a = Math.Sqrt((pt1.X - ptAngle.X) * (pt1.X - ptAngle.X) + (pt1.Y - ptAngle.Y) * (pt1.Y - ptAngle.Y));
            double b = Math.Sqrt((pt2.X - ptAngle.X) * (pt2.X - ptAngle.X) + (pt2.Y - ptAngle.Y) * (pt2.Y - ptAngle.Y));
            double c = Math.Sqrt((pt2.X - pt1.X) * (pt2.X - pt1.X) + (pt2.Y - pt1.Y) * (pt2.Y - pt1.Y));
            // Law of cosines on the three side lengths, with Acos converted from radians to
            // degrees. For example, a = 5, b = 3, c = 4 gives (9 + 16 - 25) / 24 = 0, so the
            // result is 90.
            double angle = Math.Acos((b * b + c * c - a * a) / (2 * b * c)) * 180 / Math.PI;
            return (float)angle;
        }
        public override void DrawShape(Android.Graphics.Canvas g)
        {
            // All points below are relative to the shape's centre at (0,0), with y growing
            // downward on the Android canvas. g.Restore at the end pops the canvas state.
            PrepareTransformAndPainter(g);

            // Holds four corners plus a closing point. Triangles repeat pts[0] in pts[3], giving a
            // zero-length segment, so every branch still yields five points.
            PointF[] pts = new PointF[5];
            // Right angle at the bottom-left and a top edge only half as wide. For example, W=100
            // and H=40 give (-50,-20), (-50,20), (50,20) and (0,-20), so the slanted side runs
            // from the bottom-right corner up to the top middle.
            if (Type == SvgAttribute.SvgTrapeziaType.general)
            {
                pts[0].X = -WidthValue / 2;
                pts[0].Y = -HeightValue / 2;
                pts[1].X = -WidthValue / 2;
                pts[1].Y = (HeightValue / 2);
                pts[2].X = (WidthValue / 2);
                pts[2].Y = (HeightValue / 2);
                pts[3].X = 0;
                pts[3].Y = -HeightValue / 2;
            }
            else if (Type == SvgAttribute.SvgTrapeziaType.left)
            {
                // Mirror image of general: the vertical side is on the right and the slant rises
                // from the bottom-left to the top middle.
                pts[0].X = (WidthValue / 2);
                pts[0].Y = -HeightValue / 2;
                pts[1].X = (WidthValue / 2);
                pts[1].Y = (HeightValue / 2);
                pts[2].X = -WidthValue / 2;
                pts[2].Y = (HeightValue / 2);
                pts[3].X = 0;
                pts[3].Y = -HeightValue / 2;
            }
            else if (Type == SvgAttribute.SvgTrapeziaType.equilateral)
            {
                // Bottom edge spans the full width and the top edge spans half of it, centred. For
                // W=80 the top runs from -20 to 20.
                pts[0].X = -WidthValue / 2;
                pts[0].Y = (HeightValue / 2);
                pts[1].X = (WidthValue / 2);
                pts[1].Y = (HeightValue / 2);
                pts[2].X = (WidthValue / 4);
                pts[2].Y = -HeightValue / 2;
                pts[3].X = -WidthValue / 4;
                pts[3].Y = -HeightValue / 2;
            }
            else if (Type == SvgAttribute.SvgTrapeziaType.parallelogram)
            {
                // Both horizontal edges are W - W/8 long and offset by W/8. For W=80 the bottom
                // runs from -40 to 30 and the top from -30 to 40.
                pts[0].X = -WidthValue / 2;
                pts[0].Y = (HeightValue / 2);
                pts[1].X = (WidthValue / 2) - (WidthValue / 8);
                pts[1].Y = (HeightValue / 2);
                pts[2].X = (WidthValue / 2);
                pts[2].Y = -HeightValue / 2;
                pts[3].X = -WidthValue / 2 + (WidthValue / 8);
                pts[3].Y = -HeightValue / 2;
            }
            else if (Type == SvgAttribute.SvgTrapeziaType.right_angled_triangle_left)
            {
                // Right angle at the bottom-right corner (W/2, H/2). The hypotenuse runs from the
                // bottom-left to the top-right.
                pts[0].X = (WidthValue / 2);
                pts[0].Y = -HeightValue / 2;
                pts[1].X = (WidthValue / 2);
                pts[1].Y = (HeightValue / 2);
                pts[2].X = -WidthValue / 2;
                pts[2].Y = (HeightValue / 2);
                pts[3] = pts[0];
            }
            else if (Type == SvgAttribute.SvgTrapeziaType.right_angled_triangle_right)
            {
                // Right angle at the bottom-left corner. The fallback branch below draws the same
                // triangle, so an unset Type renders like this one.
                pts[0].X = -WidthValue / 2;
                pts[0].Y = -HeightValue / 2;
                pts[1].X = -WidthValue / 2;
                pts[1].Y = (HeightValue / 2);
                pts[2].X = (WidthValue / 2);
                pts[2].Y = (HeightValue / 2);
                pts[3] = pts[0];
            }
            else
            {
                pts[0].X = -WidthValue / 2;
                pts[0].Y = -HeightValue / 2;
                pts[1].X = -WidthValue / 2;
                pts[1].Y = (HeightValue / 2);
                pts[2].X = WidthValue / 2;
                pts[2].Y = (HeightValue / 2);
                pts[3] = pts[0];
            }
            // Closes the outline so the last segment returns to the first corner.
            pts[4] = pts[0];

            // The painter is a shared static object, so colour, width and style are reset before
            // every draw. With a transparent fill only the outline is drawn.
            if (Fill == Color.Transparent)
            {
                SvgElement.painter.SetARGB(m_nStrokeOpacity, Stroke.R, Stroke.G, Stroke.B);
                SvgElement.painter.StrokeWidth = m_nStrokeWidth;
                SvgElement.painter.SetStyle(Android.Graphics.Paint.Style.Stroke);
                SvgPolyline.DrawLines(g, SvgElement.painter, pts, 0, -1);
            }
            else
            {
                // The filled pass comes first and the stroke pass is drawn over it, so the outline
                // stays visible on top of the fill.
                SvgElement.painter.SetARGB(m_nFillOpacity, Fill.R, Fill.G, Fill.B);
                SvgElement.painter.StrokeWidth = m_nStrokeWidth;
                SvgElement.painter.SetStyle(Android.Graphics.Paint.Style.Fill);

                SvgPolyline.DrawLines(g, SvgElement.painter, pts, 0, -1);

                SvgElement.painter.SetARGB(m_nStrokeOpacity, Stroke.R, Stroke.G, Stroke.B);
                SvgElement.painter.StrokeWidth = m_nStrokeWidth;
                SvgElement.painter.SetStyle(Android.Graphics.Paint.Style.Stroke);
                SvgPolyline.DrawLines(g, SvgElement.painter, pts, 0, -1);
            }
            // The selection mark is drawn before Restore, so it uses the same centred coordinates
            // as the shape.
            if (Selected == true) DrawSelectedMark(g, false);
            g.Restore();
        }

        /// <summary>
        /// Sizes the box from the anchor (InitXPos, InitYPos) to the pointer and puts the centre
        /// halfway between them. For example, an anchor at (10,10) and a point at (110,50) give a
        /// 100 by 40 box centred at (60,30).
        /// </summary>
        public override bool SvgStretchInit(PointF point)
        {
			// store it for replay purpose
			m_ptInitStretchCurrent = point;
			
            PointF pt = point;
            float fw = Math.Abs(pt.X - InitXPos);
            float fh = Math.Abs(pt.Y - InitYPos);

            // Returns false without changing anything if either side is under 1 unit, so a click
            // with no drag leaves no degenerate shape.
            if ((Math.Abs(fw) < 1) || (Math.Abs(fh) < 1)) return false;

            XCenter = (pt.X + InitXPos) / 2;
            YCenter = (pt.Y + InitYPos) / 2;
            XRotateCenter = XCenter;
            YRotateCenter = YCenter;
            WidthValue = fw;
            HeightValue = fh;

            // The bounds are given relative to the centre, matching the coordinates DrawShape
            // uses.
            OnBoundingUpdated(-WidthValue / 2, -HeightValue / 2, WidthValue, HeightValue);

            // Dragging left of the anchor flips general to left and the right-angled-right
            // triangle to its left form. Dragging back to the right flips them back. As a result,
            // the slanted side stays on the side the pointer moved toward.
            if (point.X < InitXPos)
            {
                if (Type == SvgAttribute.SvgTrapeziaType.general)
                    Type = SvgAttribute.SvgTrapeziaType.left;
                else if (Type == SvgAttribute.SvgTrapeziaType.right_angled_triangle_right)
                    Type = SvgAttribute.SvgTrapeziaType.right_angled_triangle_left;
            }
            else if (Type == SvgAttribute.SvgTrapeziaType.left && point.X > InitXPos) Type = SvgAttribute.SvgTrapeziaType.general;
            else if (Type == SvgAttribute.SvgTrapeziaType.right_angled_triangle_left)
                Type = SvgAttribute.SvgTrapeziaType.right_angled_triangle_right;
            return true;
        }

        /// <summary>
        /// Resizes by dragging the bottom-right corner while the top-left corner stays fixed. All
        /// values are measured from the "0" baselines that SvgEnd last committed, not from the
        /// previous drag step.
        /// </summary>
        public override bool SvgStretch(PointF point)
        {
			// store it for replay purpose
			m_ptStretchCurrent = point;
			
            // The base class gets the first say, and a false result stops the stretch before any
            // field changes.
            if (!base.SvgStretch(point)) return false;
            if (XCenter != XRotateCenter || YCenter != YRotateCenter) ResetRotateCenter();

            // dx is how far the pointer lies past the baseline right edge in the shape's own axes.
            // For example, WidthValue0=100 and pt2.X=60 give dx=10 and a new width of 110.
            PointF pt2 = TranslatePointToCenter(point);
            float dx = pt2.X - WidthValue0 / 2;
            float dy = pt2.Y - HeightValue0 / 2;
            float fw = WidthValue0 + dx;
            float fh = HeightValue0 + dy;
            // Since fw = WidthValue0/2 + pt2.X, this test rejects any width or height under 1
            // unit, so the handle cannot cross the opposite edge.
            if (pt2.X < -WidthValue0 / 2 + 1 || pt2.Y < -HeightValue0 / 2 + 1) return false;

            float ffx = 0;
            float ffy = 0;
            // When the shape is rotated, the offset is turned by the baseline angle so it can be
            // applied in page coordinates.
            if (Rotated == true)
            {
                double xxx = dx * Math.Cos(RotateAngle0 * Math.PI / 180) - dy * Math.Sin(RotateAngle0 * Math.PI / 180);
                double yyy = dy * Math.Cos(RotateAngle0 * Math.PI / 180) + dx * Math.Sin(RotateAngle0 * Math.PI / 180);
                ffx = (float)xxx;
                ffy = (float)yyy;
            }
            else
            {
                ffx = dx;
                ffy = dy;
            }

            // The centre moves by half the offset because only one corner moves. For example,
            // dx=10 with no rotation shifts XCenter by 5.
            float ffdx = XCenter0 + ffx / 2;
            float ffdy = YCenter0 + ffy / 2;
            float fffx = 0;
            float fffy = 0;
            // A rotated shape moves its rotate centre by the same half offset from its baseline.
            // Otherwise the rotate centre is kept on the centre.
            if (Rotated == true)
            {
                fffx = XRotateCenter0 + ffx / 2;
                fffy = YRotateCenter0 + ffy / 2;
            }
            else
            {
                fffx = ffdx;
                fffy = ffdy;
            }
            XCenter = ffdx;
            YCenter = ffdy;
            XRotateCenter = fffx;
            YRotateCenter = fffy;

            WidthValue = fw;
            HeightValue = fh;

            OnBoundingUpdated(-WidthValue / 2, -HeightValue / 2, WidthValue, HeightValue);
            return true;
        }

        /// <summary>
        /// Multiplies the current size and the baseline size by the given ratios and leaves the
        /// centre in place. For example, width 100 with dXref 1.5 becomes 150 in both fields.
        /// </summary>
        public override bool SvgStretch0(double dXref, double dYref)
        {
            WidthValue0 = WidthValue = (float)(WidthValue0 * dXref);
            HeightValue0 = HeightValue = (float)(HeightValue0 * dYref);

            OnBoundingUpdated(-WidthValue / 2, -HeightValue / 2, WidthValue, HeightValue);
            return true;
        }

        /// <summary>
        /// The center and the rotate center are scaled too, so positions scale about the page
        /// origin and not the shape; SvgEnd then commits the result.
        /// </summary>
        public override bool SvgScale(float scaleX, float scaleY)
        {
            XCenter *= scaleX;
            YCenter *= scaleY;
            XRotateCenter *= scaleX;
            YRotateCenter *= scaleY;
            WidthValue *= scaleX;
            HeightValue *= scaleY;

            // Commits right away, so the scaled values become the new baselines and attributes.
            SvgEnd();
            return true;
        }

        /// <summary>
        /// Commits the live values as the baselines that SvgStretch measures from, then rebuilds
        /// the attribute text. For example, centre 60 and width 100 give xPos 10 and X "10.00".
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
            xPos = XCenter - WidthValue / 2;
            yPos = YCenter - HeightValue / 2;

            // The "f2" format keeps two decimals, so a round trip through FinishEleAttr drops
            // finer precision.
            X = xPos.ToString("f2", SvgElement.localFormatProvider);
            Y = yPos.ToString("f2", SvgElement.localFormatProvider);
            Width = WidthValue.ToString("f2", SvgElement.localFormatProvider);
            Height = HeightValue.ToString("f2", SvgElement.localFormatProvider);
            RX = XRotateCenter.ToString("f2", SvgElement.localFormatProvider);
            RY = YRotateCenter.ToString("f2", SvgElement.localFormatProvider);

            // SetTransformData runs after the rotate-centre fields are final, and the base SvgEnd
            // runs last.
            SetTransformData();
            base.SvgEnd();
            return true;
        }

        /// <summary>
        /// Turns attribute text back into float geometry, for example after loading or after
        /// SetModifiableAttributes. Empty attributes leave their floats unchanged.
        /// </summary>
        public override void FinishEleAttr()
        {
            base.FinishEleAttr();

            ParseTransformData(Transform);
            if (X.Length > 0) xPos = SvgDoc.ParseFloat(X, SvgElement.localFormatProvider);
            if (Y.Length > 0) yPos = SvgDoc.ParseFloat(Y, SvgElement.localFormatProvider);
            if (Width.Length > 0) WidthValue = SvgDoc.ParseFloat(Width, SvgElement.localFormatProvider);
            if (Height.Length > 0) HeightValue = SvgDoc.ParseFloat(Height, SvgElement.localFormatProvider);
            if (RX.Length > 0) XRotateCenter = SvgDoc.ParseFloat(RX, SvgElement.localFormatProvider);
            if (RY.Length > 0) YRotateCenter = SvgDoc.ParseFloat(RY, SvgElement.localFormatProvider);
            // Conversion writes RX and RY, so whether they were given is kept from here.
            bool bNoRotateCenter = (RX.Length == 0) && (RY.Length == 0);

            // In conversion mode, x values are scaled about the point -m_nXDiff: x*r + (d*r - d)
            // equals (x + d)*r - d. For example, r=2, d=10 and x=5 give 20. The y values are only
            // multiplied.
            if (m_doc.GetSvgRoot().m_bConvert == true)
            {
                float fXRatio = m_doc.GetSvgRoot().m_nXRatio;
                float fYRatio = m_doc.GetSvgRoot().m_nYRatio;
                XCenter = (XCenter * fXRatio) + ((SvgElement.m_nXDiff * fXRatio) - SvgElement.m_nXDiff);
                YCenter = YCenter * fYRatio;
                XRotateCenter = (XRotateCenter * fXRatio) + ((SvgElement.m_nXDiff * fXRatio) - SvgElement.m_nXDiff);
                YRotateCenter = YRotateCenter * fYRatio;
                WidthValue = WidthValue * fXRatio;
                HeightValue = HeightValue * fYRatio;
                xPos = (xPos * fXRatio) + ((SvgElement.m_nXDiff * fXRatio) - SvgElement.m_nXDiff);
                yPos = yPos * fYRatio;
                WidthValue0 = WidthValue;
                HeightValue0 = HeightValue;

                // The converted values are written back to the attributes, so the document text
                // matches the new scale.
                X = xPos.ToString("f2", SvgElement.localFormatProvider);
                Y = yPos.ToString("f2", SvgElement.localFormatProvider);
                Width = WidthValue.ToString("f2", SvgElement.localFormatProvider);
                Height = HeightValue.ToString("f2", SvgElement.localFormatProvider);
                RX = XRotateCenter.ToString("f2", SvgElement.localFormatProvider);
                RY = YRotateCenter.ToString("f2", SvgElement.localFormatProvider);
                XRotateCenter0 = XRotateCenter;
                YRotateCenter0 = YRotateCenter;
                RotateAngle0 = RotateAngle;

                SetTransformData();
            }


            // The centre is always rebuilt from the top-left corner and the size, replacing
            // whatever XCenter held before. For example, xPos 10 and width 100 give centre 60.
            WidthValue0 = WidthValue;
            HeightValue0 = HeightValue;
            XCenter = xPos + WidthValue / 2;
            YCenter = yPos + HeightValue / 2;
            XCenter0 = XCenter;
            YCenter0 = YCenter;
            // Uses the flag saved before conversion, because conversion fills RX and RY in.
            if (bNoRotateCenter)
            {
                XRotateCenter = XCenter;
                YRotateCenter = YCenter;
                RX = XRotateCenter.ToString("f2", SvgElement.localFormatProvider);
                RY = YRotateCenter.ToString("f2", SvgElement.localFormatProvider);
            }
            OnBoundingUpdated(-WidthValue / 2, -HeightValue / 2, WidthValue, HeightValue);
        }

        /// <summary>
        /// Hit test. A selected shape leaves everything to the base class. Otherwise the base
        /// result wins if it found something, and filled shapes stop there.
        /// </summary>
        public override SvgElement.PointPosition SearchPoint(PointF point)
        {
            if (Selected == true) return base.SearchPoint(point);

            SvgElement.PointPosition pos = base.SearchPoint(point);
            if (pos != SvgElement.PointPosition.ppUndefined) return pos;
            if (Fill != Color.Transparent) return pos;

            // For outline-only shapes, the point is moved into centred coordinates and tested
            // against tolerance bands along the drawn edges.
            PointF pt = TranslatePointToCenter(point);

            // Bottom edge band, 8 units either side, shared by every Type.
            if (Math.Abs(pt.X) < WidthValue / 2 && Math.Abs(pt.Y - HeightValue / 2) < 8)
                return SvgElement.PointPosition.ppSelect;

            // The divisions in these tests are guarded by checks that b is non-zero in sign. The
            // ratio tests compare slopes, so their tolerance widens with distance from the corner
            // the line starts at.
            if (Type == SvgAttribute.SvgTrapeziaType.general)
            {
                // Left vertical edge band for general.
                if (Math.Abs(pt.Y) < HeightValue / 2 && Math.Abs(pt.X + WidthValue / 2) < 8)
                    return SvgElement.PointPosition.ppSelect;

                // A wide shape tests part of the top edge and a 45-degree line ending at the
                // bottom-right corner. A tall shape instead compares the slope from the top-left
                // corner with W/H.
                if (WidthValue > HeightValue)
                {
                    if (pt.X > -WidthValue / 2 && pt.X < WidthValue / 2 - HeightValue && Math.Abs(pt.Y + HeightValue / 2) < 8)
                        return SvgElement.PointPosition.ppSelect;

                    float a = pt.X - WidthValue / 2 + HeightValue;
                    float b = pt.Y + HeightValue / 2;
                    if (a > 0 && b > 0 && Math.Abs(a - b) < 10)
                        return SvgElement.PointPosition.ppSelect;
                }
                else
                {
                    float a = pt.X + WidthValue / 2;
                    float b = pt.Y + HeightValue / 2;
                    if (a > 0 && b > 0 && Math.Abs(a / b - WidthValue / HeightValue) < 0.05)
                        return SvgElement.PointPosition.ppSelect;
                }
            }
            else if (Type == SvgAttribute.SvgTrapeziaType.left)
            {
                // Right vertical edge band for left, mirroring general.
                if (Math.Abs(pt.Y) < HeightValue / 2 && Math.Abs(pt.X - WidthValue / 2) < 8)
                    return SvgElement.PointPosition.ppSelect;

                if (WidthValue > HeightValue)
                {
                    if (pt.X < WidthValue / 2 && pt.X > -WidthValue / 2 + HeightValue && Math.Abs(pt.Y + HeightValue / 2) < 8)
                        return SvgElement.PointPosition.ppSelect;

                    float a = pt.X + WidthValue / 2;
                    float b = pt.Y - HeightValue / 2;
                    if (a > 0 && b < 0 && Math.Abs(a + b) < 12)
                        return SvgElement.PointPosition.ppSelect;
                }
                else
                {
                    float a = pt.X + WidthValue / 2;
                    float b = pt.Y - HeightValue / 2;
                    if (a > 0 && b < 0 && Math.Abs(a / b + WidthValue / HeightValue) < 0.05)
                        return SvgElement.PointPosition.ppSelect;
                }
            }
            else if (Type == SvgAttribute.SvgTrapeziaType.equilateral)
            {
                // The equilateral tests use a top edge band and two sloped lines rising from the
                // two bottom corners. The wide case uses distance and the narrow case uses slope.
                if (WidthValue > HeightValue * 2)
                {
                    if (pt.X > -WidthValue / 2 + HeightValue && pt.X < WidthValue / 2 - HeightValue && Math.Abs(pt.Y + HeightValue / 2) < 12)
                        return SvgElement.PointPosition.ppSelect;
                    float a = pt.X + WidthValue / 2;
                    float b = pt.Y - HeightValue / 2;
                    if (a > 0 && b < 0 && Math.Abs(a + b) < 14)
                        return SvgElement.PointPosition.ppSelect;
                    a = pt.X - WidthValue / 2;
                    b = pt.Y - HeightValue / 2;
                    if (a < 0 && b < 0 && Math.Abs(a - b) < 14)
                        return SvgElement.PointPosition.ppSelect;
                }
                else
                {
                    float a = pt.X + WidthValue / 2;
                    float b = pt.Y - HeightValue / 2;
                    if (a > 0 && b < 0 && Math.Abs(a / b + WidthValue / HeightValue / 2) < 0.08)
                        return SvgElement.PointPosition.ppSelect;
                    a = pt.X - WidthValue / 2;
                    b = pt.Y - HeightValue / 2;
                    if (a < 0 && b < 0 && Math.Abs(a / b - WidthValue / HeightValue / 2) < 0.08)
                        return SvgElement.PointPosition.ppSelect;
                }
            }
            else if (Type == SvgAttribute.SvgTrapeziaType.parallelogram)
            {
                // For the parallelogram, the top and bottom edges are tested across the full width
                // with a 12-unit band. The side tests compare slopes with (W/8)/H. This branch
                // returns ppUndefined itself.
                if ((pt.X > -WidthValue / 2 && pt.X < WidthValue / 2) &&(Math.Abs(pt.Y - HeightValue / 2) < 12 || Math.Abs(pt.Y + HeightValue / 2) < 12 ))
                    return SvgElement.PointPosition.ppSelect;

                float a = pt.X + WidthValue / 2;
                float b = pt.Y - HeightValue / 2;
                if (a > 0 && b < 0 && Math.Abs(a / b + (WidthValue/8)/HeightValue) < 0.5)
                    return SvgElement.PointPosition.ppSelect;
                a = pt.X -WidthValue / 2;
                b =pt.Y + HeightValue / 2;
                if (a < 0 && b > 0 && Math.Abs(a / b + (WidthValue / 8) / HeightValue) < 0.5)
                    return SvgElement.PointPosition.ppSelect;
                return SvgElement.PointPosition.ppUndefined;
            }
            else if (Type == SvgAttribute.SvgTrapeziaType.right_angled_triangle_left)
            {
                // Bottom and right edges of the triangle, then the hypotenuse from the bottom-left
                // corner by slope.
                if ((pt.X > -WidthValue / 2 && pt.X < WidthValue / 2) && Math.Abs(pt.Y - HeightValue / 2) < 12)
                    return SvgElement.PointPosition.ppSelect;
                if ((pt.Y > -HeightValue / 2 && pt.Y < HeightValue / 2) && Math.Abs(pt.X - WidthValue / 2) < 12)
                    return SvgElement.PointPosition.ppSelect;
                float a = pt.X + WidthValue / 2;
                float b = pt.Y - HeightValue / 2;
                if (a > 0 && b < 0 && Math.Abs(a / b + WidthValue/HeightValue) < 1)
                    return SvgElement.PointPosition.ppSelect;
                return SvgElement.PointPosition.ppUndefined;
            }
            else if (Type == SvgAttribute.SvgTrapeziaType.right_angled_triangle_right)
            {
                // Bottom and left edges of the triangle, then the hypotenuse from the bottom-right
                // corner by slope.
                if ((pt.X > -WidthValue / 2 && pt.X < WidthValue / 2) && Math.Abs(pt.Y - HeightValue / 2) < 12)
                    return SvgElement.PointPosition.ppSelect;
               
                if ((pt.Y > -HeightValue / 2 && pt.Y < HeightValue / 2) && Math.Abs(pt.X + WidthValue / 2) < 12)
                    return SvgElement.PointPosition.ppSelect;

                float a = pt.X - WidthValue / 2;
                float b = pt.Y - HeightValue / 2;
                if (a < 0 && b < 0 && Math.Abs(a / b - WidthValue/HeightValue) < 1)
                    return SvgElement.PointPosition.ppSelect;
                return SvgElement.PointPosition.ppUndefined;
            }
            return SvgElement.PointPosition.ppUndefined;
        }

        /// <summary>
        /// Serialises as "transform:X Y W H RX RY fill stroke strokewidth", with fields separated
        /// by spaces. SetModifiableAttributes reads this same layout.
        /// </summary>
        public override string GetModifiableAttributes()
        {
            string attr = Transform;
            attr += ":";
            attr += X + " ";
            attr += Y + " ";
            attr += Width + " ";
            attr += Height + " ";
            attr += RX + " ";
            attr += RY + " ";
            if (Fill == Color.Transparent)
                attr += Color.Transparent.Name + " ";
            else attr += Fill.ToArgb().ToString() + " ";
            attr += Stroke.ToArgb().ToString() + " ";

            attr += StrokeWidth.ToString(SvgElement.localFormatProvider);
            return attr;
        }

        public override void SetModifiableAttributes(string attr)
        {
            string[] allAttr = attr.Split(new char[] { ':' });
            // Anything other than exactly one colon leaves the shape unchanged.
            if (allAttr.Length != 2) return;
            ParseTransformData(allAttr[0]);
            Transform = allAttr[0];

            string[] para = allAttr[1].Split(new char[] { ' ' });
            if (para.Length < 8) return;
            X = para[0];
            Y = para[1];
            Width = para[2];
            Height = para[3];
            RX = para[4];
            RY = para[5];

            // A field starting with the transparent colour name restores transparency. Any other
            // text must parse as an int, or int.Parse throws.
            if (para[6].StartsWith(Color.Transparent.Name))
                Fill = Color.Transparent;
            else Fill = Color.FromArgb(int.Parse(para[6]));
            Stroke = Color.FromArgb(int.Parse(para[7]));
            StrokeWidth = SvgDoc.ParseFloat(para[8], SvgElement.localFormatProvider);
            
           
            // Re-derives the float geometry from the new attribute text, so the shape follows what
            // was just set.
            FinishEleAttr();
        }

        public override SvgOperation GetOperation(SvgOperationManager.OperationType type)
        {
            // OperationType_None returns the base result, and any type not listed below also keeps
            // it.
            SvgOperation oper = base.GetOperation(type);
            if (SvgOperationManager.OperationType.OperationType_None == type) return oper;

            switch (type)
            {
                case SvgOperationManager.OperationType.OperationType_Create:
                    // Each operation snapshots only the value that operation changes, such as the
                    // anchor point for creation or the centre for a move.
                    oper = new SvgOperationCreate(type, this) { ptInitStretch = m_ptInitStretchCurrent };
                    break;
                case SvgOperationManager.OperationType.OperationType_Move:
                    oper = new SvgOperationMove(type, this) { XCenter = XCenter, YCenter = YCenter };
                    break;
                case SvgOperationManager.OperationType.OperationType_Rotate:
                    oper = new SvgOperationRotate(type, this) { RotateAngle = RotateAngle };
                    break;
                case SvgOperationManager.OperationType.OperationType_Stretch:
                    oper = new SvgOperationStretch(type, this) { point = m_ptStretchCurrent };
                    break;
            }
            return oper;
        }

        public override	void Replay(SvgOperation oper)
        {
			// Every operation except creation is fully replayed by the base class.
			if (oper.operationtype != SvgOperationManager.OperationType.OperationType_Create)
			{
				base.Replay(oper);
				return;
			}
			
			base.Replay(oper);
			
			SvgOperationCreate o = (SvgOperationCreate)oper;
			m_ptInitStretchCurrent = o.ptInitStretch;
			// Rebuilds the box from the stored point and commits it with SvgEnd. The result is
			// measured from InitXPos and InitYPos as they stand at replay time.
			this.SvgStretchInit(m_ptInitStretchCurrent);
			SvgEnd();
        }
    }
}
