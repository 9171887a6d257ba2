/*
 * Models a circle whose center and radius exist both as string attributes (CX, CY, R) and as
 * parsed floats, with a second set of floats holding the baseline that interactive edits start
 * from. FinishEleAttr parses the attributes and sets the inherited center and rotation-center
 * fields. SvgStretch and SvgStretch0 resize from that baseline and rebuild the selection and
 * handle rectangles. SvgEnd then commits the working values as the new baseline and writes them
 * back into the attributes. DrawShape draws in local coordinates around the origin, filling before
 * stroking, and GetOperation builds operation objects that capture the state for move, rotate and
 * stretch.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using Android.Graphics;


namespace SvgLib.Framework
{
    /// <summary>
    /// Svg Circle element.
    /// </summary>
    public class SvgCircle : SvgBasicShape
    {
        /// <summary>
        /// Working center and radius; the nCx0, nCy0 and nR0 baselines below are reset by
        /// FinishEleAttr and SvgEnd, and nR0 also by SvgStretch0, so repeated SvgStretch calls
        /// during one drag don't accumulate.
        /// </summary>
        public float nCx;
        public float nCy;
        public float nR;

        //
        // the original values of nCx, nCy and nR.
        //
        public float nCx0;
        public float nCy0;
        public float nR0;

        /// <summary>
        /// CX holds the string form in the attribute table; nCx is read from it only in
        /// FinishEleAttr and the four-argument constructor, while SvgEnd writes the other way.
        /// </summary>
        [DescriptionAttribute("The x-axis coordinate of the center of the circle.")]
        [BrowsableAttribute(false)]
        [CategoryAttribute("(Specific)")]
        public string CX
        {
            get
            {
                return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_CX);
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_CX, value);
            }
        }

        [DescriptionAttribute("The y-axis coordinate of the center of the circle.")]
        [BrowsableAttribute(false)]
        [CategoryAttribute("(Specific)")]
        public string CY
        {
            get
            {
                return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_CY);
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_CY, value);
            }
        }

        [DescriptionAttribute("The radius of the circle.")]
        [BrowsableAttribute(false)]
        [CategoryAttribute("(Specific)")]
        public string R
        {
            get
            {
                return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_R);
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_R, value);
            }
        }

        public SvgCircle(SvgDoc doc)
            :base(doc)
        {
            Init();
        }

        /// <summary>
        /// Parses only non-empty strings, leaving the zero from Init otherwise, and copies the
        /// result into the baselines. It does not set the inherited center fields; FinishEleAttr
        /// does that.
        /// </summary>
        public SvgCircle(SvgDoc doc,string sCX, string sCY, string sRadius)
            : base(doc)
        {
            Init();

            this.CX = sCX;
            this.CY = sCY;
            this.R = sRadius;

            if (CX.Length > 0)
            {
                nCx = SvgDoc.ParseFloat(CX, SvgElement.localFormatProvider);
            }
            if (CY.Length > 0)
            {
                nCy = SvgDoc.ParseFloat(CY, SvgElement.localFormatProvider);
            }
            if (R.Length > 0)
            {
                nR = SvgDoc.ParseFloat(R, SvgElement.localFormatProvider);
            }

            nCx0 = nCx;
            nCy0 = nCy;
            nR0 = nR;
        }  

        /// <summary>
        /// Registers the three specific attributes with empty strings, which the Length checks
        /// elsewhere treat as absent.
        /// </summary>
        private void Init()
        {
            ElementName = "circle";
            ElementFriendName = "圆";

            ElementType = SvgElement.SvgElementType.typeCircle;

            initLink();

            nCx = 0;
            nCy = 0;
            nR = 0;

            nCx0 = 0;
            nCy0 = 0;
            nR0 = 0;

            initLink();
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_CX, "");
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_CY, "");
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_R, "");   

        }

        public override void FinishEleAttr()
        {
            base.FinishEleAttr();
            if (CX.Length > 0)
            {
                nCx = SvgDoc.ParseFloat(CX, SvgElement.localFormatProvider);
            }
            if (CY.Length > 0)
            {
                nCy = SvgDoc.ParseFloat(CY, SvgElement.localFormatProvider);
            }
            if (R.Length > 0)
            {
                nR = SvgDoc.ParseFloat(R, SvgElement.localFormatProvider);
            }

            if (Transform.Length>0)
            {
                ParseTransformData(Transform);
            }

            // The parsed center becomes both the current and the baseline center; an unrotated
            // circle also rotates about it, while a rotated one keeps its existing rotation
            // center.
            XCenter = nCx;
            YCenter = nCy;
            XCenter0 = XCenter;
            YCenter0 = YCenter;
            nCx0 = nCx;
            nCy0 = nCy;
            nR0 = nR;
			
			if(!Rotated)
			{
				XRotateCenter = XCenter;
				YRotateCenter = YCenter;
				XRotateCenter0 = XRotateCenter;
				YRotateCenter0 = YRotateCenter;
			}

            //
            // set m_rectBounding, so that we can select the current element.
            //
            m_rectBounding = new RectangleF(-nR, -nR, 2 * nR, 2 * nR);

            //
            // set m_rectMidtop
            //
            float rectX = -RotateCircleRadius;
            // Rectangles are in local coordinates with the center at the origin. For nR 30 the
            // bounding box is (-30, -30, 60, 60), the top handle's y is -70, 40 units above the
            // top edge, and the corner handle starts at (30, 30), the box's lower-right corner.
            float rectY = -40 - (nR);
            m_rectMidtop = new RectangleF(rectX, rectY, RotateCircleHeight, RotateCircleHeight);		

            //
            // set m_rectRightbottom.
            //
            rectX = nR;
            rectY = nR;
            m_rectRightbottom = new RectangleF(rectX, rectY, RotateCircleHeight, RotateCircleHeight);

        }

        public override void DrawShape(Canvas g)
        {
            PrepareTransformAndPainter(g);

            // With a transparent fill only the outline is drawn; otherwise the fill goes first so
            // the stroke is painted over its edge.
            if (Fill == System.Drawing.Color.Transparent)
            {
                SvgElement.painter.SetARGB(m_nStrokeOpacity, Stroke.R, Stroke.G, Stroke.B);
                SvgElement.painter.StrokeWidth = m_nStrokeWidth;
                SvgElement.painter.SetStyle(Paint.Style.Stroke);
                   // The radius is reduced by half the stroke width because the stroke straddles
                   // the path: nR 30 with width 4 gives radius 28, whose stroke reaches out to
                   // exactly 30.
                   g.DrawCircle(-(WidthValue / 2) + m_nStrokeWidth / 2, -(HeightValue / 2) + m_nStrokeWidth / 2,      nR  - (m_nStrokeWidth / 2), SvgElement.painter);
            }
            else
            {
                SvgElement.painter.SetARGB(m_nFillOpacity, Fill.R, Fill.G, Fill.B);
                SvgElement.painter.StrokeWidth = m_nStrokeWidth;
                SvgElement.painter.SetStyle(Paint.Style.Fill);
                g.DrawCircle(-(WidthValue / 2) + m_nStrokeWidth / 2, -(HeightValue / 2) + m_nStrokeWidth / 2,       nR  - (m_nStrokeWidth / 2), SvgElement.painter);

                SvgElement.painter.SetARGB(m_nStrokeOpacity, Stroke.R, Stroke.G, Stroke.B);
                SvgElement.painter.StrokeWidth = m_nStrokeWidth;
                SvgElement.painter.SetStyle(Paint.Style.Stroke);
                 g.DrawCircle(-(WidthValue / 2) + m_nStrokeWidth / 2, -(HeightValue / 2) + m_nStrokeWidth / 2 ,    nR  - (m_nStrokeWidth / 2), SvgElement.painter);
            }

            if (Selected)
            {
                DrawSelectedMark(g,false);
            }
            // Restore pops one saved canvas state, and Android throws when none is left, so a Save
            // must already have been made on g before this point.
            g.Restore();
        }

        public override bool SvgScale(float scaleX, float scaleY)
        {
            // The same factor scales all three values; SvgEnd then copies the radius into R and
            // nR0 and resets the baselines from the inherited center fields.
            nCx *= scaleX;
            nCy *= scaleX;
            nR *= scaleX;

            SvgEnd();

            return true;
        }

        public override bool SvgStretch(System.Drawing.PointF point)
        {
            System.Drawing.PointF pointCenter = TranslatePointToCenter(point);

            // dl and dh are how far the point's coordinates exceed nR0, and the smaller one wins
            // so the shape stays round: nR0 20 and a point at (30, 26) give dl 10, dh 6, dv 6 and
            // a new radius of 23.
            float dl = pointCenter.X - nR0;
            float dh = pointCenter.Y - nR0;

            float dv = dl;
            if (dl > dh)
            {
                dv = dh;
            }

            float nNewR = nR0 +dv/2;

            float nNewWidth = nR0*2;
            float nNewHeight = nR0*2;


            // A point within one unit of -nR0 on either axis, or beyond it, is rejected before any
            // field changes, so the circle keeps its previous state.
            if (pointCenter.X < (-nR0 + 1) || pointCenter.Y < (-nR0 + 1))
            {
                return false;
            }
            //
            // if the element is rotated, recalculate the location and size of the circle.
            //
            float width = 0;
            float height = 0;
            // For a rotated circle the growth (dv, dv) is turned by the baseline angle in degrees:
            // at 0 both stay dv, and at 90 the width becomes -dv and the height dv.
            if (Rotated)
            {
                double w = dv * Math.Cos(RotateAngle0 * Math.PI / 180) - dv * Math.Sin(RotateAngle0 * Math.PI / 180);
                double h = dv * Math.Cos(RotateAngle0 * Math.PI / 180) + dv * Math.Sin(RotateAngle0 * Math.PI / 180);
                width = (float)w;
                height = (float)h;
            }
            else
            {
                width = dv;
                height = dv;
            }
            // Unrotated, the center moves by half the growth in diameter, so the opposite edge
            // stays put: dv 6 moves the center 3 units, and its left edge stays at 20 - 20 = 23 -
            // 23 = 0 from the old center's frame.
            float newXCenter = XCenter0 + (width / 2);
            float newYCenter = YCenter0 + (height / 2);
            // A rotated circle shifts its rotation center from its own baseline by the same
            // amount; an unrotated one rotates about its new center.
            float newXRotateCenter = 0;
            float newYRotateCenter = 0;

            //
            // newXCenter equals to newWidth / 2 + XCenter0, this is the distance between the left top.
            // newYCenter is the same.
            //
            if (Rotated)
            {
                newXRotateCenter = XRotateCenter0 + width / 2;
                newYRotateCenter = YRotateCenter0 + height / 2;
            }
            else
            {
                newXRotateCenter = newXCenter;
                newYRotateCenter = newYCenter;
            }

            XCenter = newXCenter;
            YCenter = newYCenter;
            XRotateCenter = newXRotateCenter;
            YRotateCenter = newYRotateCenter;

            // Only the working values change here; the attributes and baselines stay until SvgEnd,
            // so each drag step is measured from the same start.
            nCx = XCenter;
            nCy = YCenter;
            nR = nNewR;
			
			//
            // set m_rectBounding, so that we can select the current element.
            //
            m_rectBounding = new RectangleF(-nR, -nR, 2 * nR, 2 * nR);
			
			//
			// set m_rectMidtop
			//
			float rectX = -RotateCircleRadius;
			float rectY = -40 - (nR);
			m_rectMidtop = new RectangleF(rectX, rectY, RotateCircleHeight, RotateCircleHeight);		

			//
			// set m_rectRightbottom.
			//
			rectX = nR;
			rectY = nR;
			m_rectRightbottom = new RectangleF(rectX, rectY, RotateCircleHeight, RotateCircleHeight);

            return true;			 
        }

        public override bool SvgStretch0(double dXref, double dYref)
        {
            // The smaller of the two ratios is used so the circle fits both: ratios 2 and 1.5 turn
            // nR0 20 into 30. A radius above 4000 is refused with no change.
            double ratio = dXref > dYref ? dYref : dXref;
            if ((nR0 * ratio) > 4000)
            {
                return false;
            }

            // Unlike SvgStretch, this also moves the baseline radius, so a later stretch starts
            // from the new size; the center is left alone.
            nR0 = nR = (float)(nR0 * ratio);

            //
            // set m_rectBounding, so that we can select the current element.
            //
            m_rectBounding = new RectangleF(-nR, -nR, 2 * nR, 2 * nR);
            
            //
            // set m_rectMidtop
            //
            float rectX = -RotateCircleRadius;
            float rectY = -40 - (nR);
            m_rectMidtop = new RectangleF(rectX, rectY, RotateCircleHeight, RotateCircleHeight);		

            //
            // set m_rectRightbottom.
            //
            rectX = nR;
            rectY = nR;
            m_rectRightbottom = new RectangleF(rectX, rectY, RotateCircleHeight, RotateCircleHeight);

            return true;
        }

        public override bool SvgEnd()
        {
            // Commits an edit: the current center, rotation center and angle become the baselines,
            // and the center and radius are written back to CX, CY and R with two decimals, so 23
            // becomes "23.00".
            XCenter0 = XCenter;
            YCenter0 = YCenter;
            XRotateCenter0 = XRotateCenter;
            YRotateCenter0 = YRotateCenter;
            RotateAngle0 = RotateAngle;

            nCx = XCenter;
            nCy = YCenter;
            nCx0 = nCx;
            nCy0 = nCy;

            CX = nCx.ToString("f2", SvgElement.localFormatProvider);
            CY = nCy.ToString("f2", SvgElement.localFormatProvider);

            nR0 = nR;
            R = nR.ToString("f2",SvgElement.localFormatProvider);

            SetTransformData();

            return true;
        }

        public override SvgOperation GetOperation(SvgOperationManager.OperationType type)
        {
            SvgOperation operation = null;

            // Snapshot only calls GetModifiableAttributes and, like create and any unlisted type,
            // returns null. Move and rotate capture the center or the angle as they are when this
            // is called.
            switch (type)
            {
                case SvgOperationManager.OperationType.OperationType_SnapShot:
                    GetModifiableAttributes();
                    break;
                case SvgOperationManager.OperationType.OperationType_Move:
                    operation = new SvgOperationMove(type, this);
                    ((SvgOperationMove)operation).XCenter = XCenter;
                    ((SvgOperationMove)operation).YCenter = YCenter;
                
                    break;
                case SvgOperationManager.OperationType.OperationType_Rotate:
                    operation = new SvgOperationRotate(type, this);
                    ((SvgOperationRotate)operation).RotateAngle = RotateAngle;
                    break;
                case SvgOperationManager.OperationType.OperationType_Stretch:
                    operation = new SvgOperationStretch(type, this);
                    break;
                case SvgOperationManager.OperationType.OperationType_Create:
                    break;
            }
            return operation;
        }

        public override bool SvgStretchInit(System.Drawing.PointF point)
        {
            // Starting a stretch runs the same calculation as each later step, so the first point
            // is checked and applied as well.
            return SvgStretch(point);
        }


    }
}
