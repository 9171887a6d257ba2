/*
 * Models an SVG g element that groups child elements and moves, turns, stretches, flips and draws
 * them as one unit. GetBoundingRect derives the group's box, centre and angle from its non-path
 * children. It uses the four GetRect helpers to widen the box for any child turned differently
 * from the first one. Each transform has a relative form (SvgPan, SvgAngleRotate) and a form
 * measured from the stored baseline values ending in 0 (SvgPan0, SvgAngleRotate0, SvgStretch0),
 * and each carries the change down to the children. FinishEleAttr and SvgEnd finish the children
 * first, rebuild the box and then copy the current values into those baselines, so the baseline
 * forms measure from the state at the last such call. Children's editable attributes are flattened
 * into one '?'-separated string for snapshots and Replay.
 */
namespace SvgLib.Framework
{
    using Android.Graphics;

    using System;
    using System.Drawing;
    using System.ComponentModel;

    using PointF = System.Drawing.PointF;

    public class SvgGroup : SvgElement
    {
        /// <summary>
        /// Becomes true once GetBoundingRect finds a box with positive width and height; until then
        /// DrawShape returns without drawing the group or its children. Only the constructor sets
        /// it back to false in this code.
        /// </summary>
        public bool m_bHasElement;
        /// <summary>
        /// True when every non-path child after the first has the same RotateAngle0 as the group,
        /// as found by the last GetBoundingRect; CanStretch and SvgStretch0 refuse to stretch while
        /// it is false.
        /// </summary>
        public bool m_bSameAngle;

        // Attributes

        [Browsable(false), Category("Style"), Description("This attribute assigns a (CSS) class name or set of class names to an element.")]
        public string Class
        {
            // Like every attribute here, the value lives as a string in the element's attribute
            // table, so reading and writing go through GetAttributeStringValue and
            // SetAttributeValue rather than a field.
            get { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrStyle_Class); }
            set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrStyle_Class, value); }
        }

        [Browsable(false), Category("Question"), Description("the time when this question was created")]
        public string QuestionTime
        {
            get { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrQuestion_time); }
            set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrQuestion_time, value); }
        }

        [Browsable(false), Category("Question"), Description("the answer tothis question")]
        public string QuestionAnswer
        {
            get { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrQuestion_answer); }
            set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrQuestion_answer, value); }
        }

        [Browsable(false), Category("Question"), Description("the ratio of this question answered correctly")]
        public string QuestionRatio
        {
            get { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrQuestion_ratio); }
            set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrQuestion_ratio, value); }
        }

        /// <summary>
        /// CX, CY, RX and RY hold the centre and the rotation centre as text: SvgEnd writes all
        /// four with two decimals, and FinishEleAttr reads RX and RY back to restore the rotation
        /// centre.
        /// </summary>
        [Browsable(false), Category("(Specific)"), Description("The x-axis coordinate of the center of the ellipse.")]
        public string CX
        {
            get { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_CX); }
            set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_CX, value); }
        }

        [Browsable(false), Category("(Specific)"), Description("The y-axis coordinate of the center of the ellipse.")]
        public string CY
        {
            get { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_CY); }
            set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_CY, value); }
        }

        [Browsable(false), Category("(Specific)"), Description("The x-axis radius of the ellipse.")]
        public string RX
        {
            get { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_RX); }
            set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_RX, value); }
        }

        [Browsable(false), Category("(Specific)"), Description("The y-axis radius of the ellipse.")]
        public string RY
        {
            get { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_RY); }
            set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_RY, value); }
        }

        /// <summary>
        /// Registers the class and the four centre attributes and starts with no drawable content
        /// and zero size; the real box is only known once FinishEleAttr or SvgEnd calls
        /// GetBoundingRect after children exist.
        /// </summary>
        public SvgGroup(SvgDoc doc)
            : base(doc)
        {
            this.ElementName = "g";
            this.ElementFriendName = "组";
            this.ElementType = SvgElement.SvgElementType.typeGroup;
            
            // The centre attributes start as empty strings, which FinishEleAttr treats as not set
            // through its Length checks.
            AddAttr(SvgAttribute.SvgAttributeType.attrStyle_Class, null);
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_RX, "");
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_RY, "");
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_CX, "");
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_CY, "");

            this.m_bHasElement = false;
            this.m_bSameAngle = false;
            this.initLink();
            this.WidthValue = 0;
            this.HeightValue = 0;
            this.WidthValue0 = 0;
            this.HeightValue0 = 0;
        }

        /// <summary>
        /// Returns the smallest x reached by rect after turning it nDiffAngle degrees about its own
        /// centre. The four candidates are centre ± halfwidth·cos ± halfheight·sin, one per corner,
        /// so the minimum is the true left edge. For Left 0, width 20, height 10 and 90 degrees the
        /// candidates are 15, 15, 5 and 5, giving 5: the 20-wide box stood on end spans 5 to 15.
        /// </summary>
        public float GetRectMinXpos(RectangleF rect, float nDiffAngle)
        {
            float xpos = 0;
            float halfwidth = rect.Width / 2;
            float halfheight = rect.Height / 2;
            xpos = rect.Left + (float)(halfwidth * (1 - Math.Cos(nDiffAngle * Math.PI / 180)))
                + (float)(halfheight * Math.Sin(nDiffAngle * Math.PI / 180));
            float xmin = xpos;

            xpos = rect.Right - (float)(halfwidth * (1 - Math.Cos(nDiffAngle * Math.PI / 180)))
                + (float)(halfheight * Math.Sin(nDiffAngle * Math.PI / 180));
            float xmin1 = Math.Min(xmin, xpos);

            xpos = rect.Left + (float)(halfwidth * (1 - Math.Cos(nDiffAngle * Math.PI / 180)))
                - (float)(halfheight * Math.Sin(nDiffAngle * Math.PI / 180));
            float xmin2 = Math.Min(xmin1, xpos);

            xpos = rect.Right - (float)(halfwidth * (1 - Math.Cos(nDiffAngle * Math.PI / 180)))
                - (float)(halfheight * Math.Sin(nDiffAngle * Math.PI / 180));
            float xmin3 = Math.Min(xmin2, xpos);

            return xmin3;
        }

        /// <summary>
        /// Same idea for y, with candidates centre ± halfheight·cos ± halfwidth·sin. With Top 0,
        /// width 20, height 10 and 90 degrees they are -5, 15, -5 and 15, so the top edge is -5.
        /// </summary>
        public float GetRectMinYpos(RectangleF rect, float nDiffAngle)
        {
            float ypos = 0;
            float halfwidth = rect.Width / 2;
            float halfheight = rect.Height / 2;
            ypos = rect.Top + (float)(halfheight * (1 - Math.Cos(nDiffAngle * Math.PI / 180)))
                - (float)(halfwidth * Math.Sin(nDiffAngle * Math.PI / 180));
            float ymin = ypos;

            ypos = rect.Top + (float)(halfheight * (1 - Math.Cos(nDiffAngle * Math.PI / 180)))
                + (float)(halfwidth * Math.Sin(nDiffAngle * Math.PI / 180));
            float ymin1 = Math.Min(ymin, ypos);

            ypos = rect.Bottom - (float)(halfheight * (1 - Math.Cos(nDiffAngle * Math.PI / 180)))
                - (float)(halfwidth * Math.Sin(nDiffAngle * Math.PI / 180));
            float ymin2 = Math.Min(ymin1, ypos);

            ypos = rect.Bottom - (float)(halfheight * (1 - Math.Cos(nDiffAngle * Math.PI / 180)))
                + (float)(halfwidth * Math.Sin(nDiffAngle * Math.PI / 180));
            float ymin3 = Math.Min(ymin2, ypos);

            return ymin3;
        }

        /// <summary>
        /// Largest x of the turned rect, from the same four candidates as GetRectMinXpos; at 0
        /// degrees they reduce to Left and Right, so an unturned rect returns its own Right.
        /// </summary>
        public float GetRectMaxXpos(RectangleF rect, float nDiffAngle)
        {
            float xpos = 0;
            float halfwidth = rect.Width / 2;
            float halfheight = rect.Height / 2;
            xpos = rect.Left + (float)(halfwidth * (1 - Math.Cos(nDiffAngle * Math.PI / 180)))
                + (float)(halfheight * Math.Sin(nDiffAngle * Math.PI / 180));
            float xmax = xpos;

            xpos = rect.Right - (float)(halfwidth * (1 - Math.Cos(nDiffAngle * Math.PI / 180)))
                + (float)(halfheight * Math.Sin(nDiffAngle * Math.PI / 180));
            float xmax1 = Math.Max(xmax, xpos);

            xpos = rect.Left + (float)(halfwidth * (1 - Math.Cos(nDiffAngle * Math.PI / 180)))
                - (float)(halfheight * Math.Sin(nDiffAngle * Math.PI / 180));
            float xmax2 = Math.Max(xmax1, xpos);

            xpos = rect.Right - (float)(halfwidth * (1 - Math.Cos(nDiffAngle * Math.PI / 180)))
                - (float)(halfheight * Math.Sin(nDiffAngle * Math.PI / 180));
            float xmax3 = Math.Max(xmax2, xpos);

            return xmax3;
        }

        /// <summary>
        /// Largest y of the turned rect, from the same candidates as GetRectMinYpos; it gives 15 in
        /// the 90-degree example there.
        /// </summary>
        public float GetRectMaxYpos(RectangleF rect, float nDiffAngle)
        {
            float ypos = 0;
            float halfwidth = rect.Width / 2;
            float halfheight = rect.Height / 2;
            ypos = rect.Top + (float)(halfheight * (1 - Math.Cos(nDiffAngle * Math.PI / 180)))
                - (float)(halfwidth * Math.Sin(nDiffAngle * Math.PI / 180));
            float ymax = ypos;

            ypos = rect.Top + (float)(halfheight * (1 - Math.Cos(nDiffAngle * Math.PI / 180)))
                + (float)(halfwidth * Math.Sin(nDiffAngle * Math.PI / 180));
            float ymax1 = Math.Max(ymax, ypos);

            ypos = rect.Bottom - (float)(halfheight * (1 - Math.Cos(nDiffAngle * Math.PI / 180)))
                - (float)(halfwidth * Math.Sin(nDiffAngle * Math.PI / 180));
            float ymax2 = Math.Max(ymax1, ypos);

            ypos = rect.Bottom - (float)(halfheight * (1 - Math.Cos(nDiffAngle * Math.PI / 180)))
                + (float)(halfwidth * Math.Sin(nDiffAngle * Math.PI / 180));
            float ymax3 = Math.Max(ymax2, ypos);

            return ymax3;
        }

        /// <summary>
        /// Rebuilds the group's box from its children. The first non-path child seeds the box and
        /// lends the group its angle. Each later non-path child's box is moved to its centre in the
        /// group's turned frame and, if its angle differs, widened to the extent of its turned box
        /// before joining the union. Nested groups are rebuilt first, and path children never
        /// affect the box. On success the size becomes the box size and the centre is filled in
        /// only if it was (0,0). The box and handle rectangles are then expressed about the origin.
        /// </summary>
        public void GetBoundingRect()
        {
            // Assumed true until a child with a different angle is found below.
            this.m_bSameAngle = true;
            float xpos = 0;
            float ypos = 0;
            float xCenterRaw = 0;
            float yCenterRaw = 0;
            // The group can only pan, rotate or stretch if all its children can; this loop only
            // clears the flags, so a cleared flag stays cleared until something else sets it.
            for (SvgElement element = this.Child; element != null; element = element.Next)
            {
                if (!element.m_bCanPan)
                {
                    this.m_bCanPan = false;
                }
                if (!element.m_bCanRotate)
                {
                    this.m_bCanRotate = false;
                }
                if (!element.m_bCanStretch)
                {
                    this.m_bCanStretch = false;
                }
            }
            // Skips leading paths; childelem ends on the first non-path child. If there is none it
            // ends as null, and m_rectBounding keeps whatever it held before.
            SvgElement childelem = Child;
            for (; childelem != null && childelem.ElementType == SvgElement.SvgElementType.typePath; childelem = childelem.Next)
            {
                ;
            }
            if (childelem != null)
            {
                if (childelem.ElementType == SvgElement.SvgElementType.typeGroup)
                    ((SvgGroup)childelem).GetBoundingRect();

                m_rectBounding = childelem.ObjectBounding;

                // The group's rotation state is copied from this child, so every later child is
                // measured against this angle.
                Rotated = childelem.Rotated;
                RotateAngle = childelem.RotateAngle;
                RotateAngle0 = childelem.RotateAngle0;
                xCenterRaw = childelem.XCenter;
                yCenterRaw = childelem.YCenter;
                // A translated child's effective centre includes its translate distance.
                if (childelem.Translated)
                {
                    xCenterRaw += childelem.XTranslateDist;
                    yCenterRaw += childelem.YTranslateDist;
                }

                xpos = xCenterRaw;
                ypos = yCenterRaw;
                // Turning by -RotateAngle0 takes the page-space centre into the group's own frame,
                // where the child's box is axis-aligned. At 90 degrees the centre (10,0) becomes
                // (0,-10).
                if (Rotated)
                {
                    xpos = (float)(xCenterRaw * Math.Cos(RotateAngle0 * Math.PI / 180) + yCenterRaw * Math.Sin(RotateAngle0 * Math.PI / 180));
                    ypos = (float)(yCenterRaw * Math.Cos(RotateAngle0 * Math.PI / 180) - xCenterRaw * Math.Sin(RotateAngle0 * Math.PI / 180));
                }
                // Offsetting by the centre places the child's ObjectBounding around that centre in
                // the group's frame.
                m_rectBounding.Offset(xpos, ypos);
            }

            while (childelem != null)
            {
                childelem = childelem.Next;
                // A path is skipped; the child that follows it is reached on the next pass.
                if (childelem != null && childelem.ElementType == SvgElement.SvgElementType.typePath)
                {
                    continue;
                }

                if (childelem != null)
                {
                    if (childelem.ElementType == SvgElement.SvgElementType.typeGroup)
                        ((SvgGroup)childelem).GetBoundingRect();

                    RectangleF rc = childelem.ObjectBounding;

                    xCenterRaw = childelem.XCenter;
                    yCenterRaw = childelem.YCenter;
                    if (childelem.Translated)
                    {
                        xCenterRaw += childelem.XTranslateDist;
                        yCenterRaw += childelem.YTranslateDist;
                    }

                    xpos = xCenterRaw;
                    ypos = yCenterRaw;
                    if (Rotated)
                    {
                        xpos = (float)(xCenterRaw * Math.Cos(RotateAngle0 * Math.PI / 180) + yCenterRaw * Math.Sin(RotateAngle0 * Math.PI / 180));
                        ypos = (float)(yCenterRaw * Math.Cos(RotateAngle0 * Math.PI / 180) - xCenterRaw * Math.Sin(RotateAngle0 * Math.PI / 180));
                    }
                    rc.Offset(xpos, ypos);

                    // A child turned 30 degrees more than the group gives nDiffAngle 30; its box
                    // is widened by the GetRect helpers and m_bSameAngle is cleared.
                    float nDiffAngle = childelem.RotateAngle0 - RotateAngle0;
                    if (nDiffAngle != 0) this.m_bSameAngle = false;

                    float newxmin = GetRectMinXpos(rc, nDiffAngle);
                    float newymin = GetRectMinYpos(rc, nDiffAngle);
                    float newxmax = GetRectMaxXpos(rc, nDiffAngle);
                    float newymax = GetRectMaxYpos(rc, nDiffAngle);
                    // The union grows child by child, taking the outer edges of the current box
                    // and the widened child box.
                    m_rectBounding = RectangleF.FromLTRB(Math.Min(m_rectBounding.Left, newxmin),
                        Math.Min(m_rectBounding.Top, newymin), Math.Max(m_rectBounding.Right, newxmax), Math.Max(m_rectBounding.Bottom, newymax));

                }
            }

            // RectangleF.IsEmpty is true for zero or negative width or height, so a group with no
            // measurable child keeps its old size and handles.
            if (!m_rectBounding.IsEmpty)
            {
                WidthValue = m_rectBounding.Width;
                HeightValue = m_rectBounding.Height;
                WidthValue0 = WidthValue;
                HeightValue0 = HeightValue;

                float xcenter = m_rectBounding.Left + m_rectBounding.Width / 2;
                float ycenter = m_rectBounding.Top + m_rectBounding.Height / 2;

                // The centre is derived only when it is (0,0). FinishEleAttr,
                // SetModifiableAttributes and, for nested groups, SvgEnd zero it first to force
                // this. The box centre lies in the turned frame and is turned back by
                // +RotateAngle0 into page space.
                if (XCenter == 0 && YCenter == 0)
                {
                    XCenter = xcenter;
                    YCenter = ycenter;
                    if (Rotated)
                    {
                        XCenter = (float)(xcenter * Math.Cos(RotateAngle0 * Math.PI / 180) - ycenter * Math.Sin(RotateAngle0 * Math.PI / 180));
                        YCenter = (float)(ycenter * Math.Cos(RotateAngle0 * Math.PI / 180) + xcenter * Math.Sin(RotateAngle0 * Math.PI / 180));
                    }
                    XCenter0 = XCenter;
                    YCenter0 = YCenter;
                }
                // Likewise the rotation centre defaults to the centre only while both its
                // coordinates are zero.
                if (XRotateCenter == 0 && YRotateCenter == 0)
                {
                    XRotateCenter = XCenter;
                    YRotateCenter = YCenter;
                    XRotateCenter0 = XRotateCenter;
                    YRotateCenter0 = YRotateCenter;
                }

                // From here the box is held about the group's centre, with (0,0) in its middle.
                m_rectBounding = RectangleF.FromLTRB(-WidthValue / 2, -HeightValue / 2, WidthValue / 2, HeightValue / 2);

                //top
                xcenter = -RotateCircleRadius;
                // The rotation handle sits 40 units above the top edge, centred by starting at
                // -RotateCircleRadius. The stretch handle starts at the bottom-right corner, and
                // the link box sits just inside the bottom-left corner.
                ycenter = -40 - HeightValue / 2;
                m_rectMidtop = new RectangleF(xcenter, ycenter, RotateCircleHeight, RotateCircleHeight);

                xcenter = WidthValue / 2;
                ycenter = HeightValue / 2;
                m_rectRightbottom = new RectangleF(xcenter, ycenter, RotateCircleHeight, RotateCircleHeight);
                m_bHasElement = true;

                xcenter = -WidthValue / 2;
                ycenter = HeightValue / 2;
                m_rectLink = new RectangleF(xcenter, ycenter - TargetLinkRectangleLen, TargetLinkRectangleLen, TargetLinkRectangleLen);
            }
        }

        /// <summary>
        /// Moves the group so its centre sits at (r, r), r being half the diagonal, which keeps a
        /// box turned about its centre inside positive coordinates. With width 60 and height 80, r
        /// is 50, so a centre at (120,30) is panned by (-70,20). SvgEnd then fixes the new position
        /// as the baseline.
        /// </summary>
        public override bool SvgPanZero(bool bRotated)
        {
            this.ResetRotateCenter();

            float maxradius = (float)Math.Sqrt(WidthValue * WidthValue + HeightValue * HeightValue) / 2;
            float nDx = maxradius - XCenter;
            float nDy = maxradius - YCenter;

            SvgPan(nDx, nDy);
            SvgEnd();

            return true;
        }

        /// <summary>
        /// Applies a pending flip before drawing; the flags are cleared right after, so each
        /// request mirrors the children once.
        /// </summary>
        public override void DrawShape(Canvas g)
        {
            if (this.IsHorizFliped || this.IsVertFliped)
            {
                this.Flip(m_bHorizFlipped, m_bVertFlipped);
                this.IsHorizFliped = false;
                this.IsVertFliped = false;
            }
            // Nothing is drawn, not even children, until GetBoundingRect has produced a box.
            if (!this.m_bHasElement) return;
            PrepareTransformAndPainter(g);
            if (this.Selected)
            {
                this.DrawSelectedMark(g, false);
            }
            // The canvas is restored before the children draw, so only the selection mark uses the
            // group's transform and each visible child applies its own in DrawShape.
            g.Restore();
            for (SvgElement elem = this.Child; elem != null; elem = elem.Next)
            {
                if (elem.Visible)
                {
                    elem.DrawShape(g);
                }
            }
        }

        /// <summary>
        /// Absolute pan from the baseline: centre and rotation centre become their 0 values plus
        /// the offset, and children get the same offset to apply to their own baselines. Calling it
        /// repeatedly with the running total of a drag gives the same result as one call. A locked
        /// group returns false and nothing moves, children included.
        /// </summary>
        public override bool SvgPan0(float nDx, float nDy)
        {
            if (Locked)
                return false;

            this.XCenter = XCenter0 + nDx;
            this.YCenter = YCenter0 + nDy;
            this.XRotateCenter = XRotateCenter0 + nDx;
            this.YRotateCenter = YRotateCenter0 + nDy;
            for (SvgElement elem = Child; elem != null; elem = elem.Next)
            {
                elem.SvgPan0(nDx, nDy);
            }

            return true;
        }


        /// <summary>
        /// Relative pan that adds to the current position, children first, so repeated calls
        /// accumulate and callers pass only the step since the last call.
        /// </summary>
        public override bool SvgPan(float nDx, float nDy)
        {
            if (Locked)
                return false;

            for (SvgElement elem = Child; elem != null; elem = elem.Next)
            {
                elem.SvgPan(nDx, nDy);
            }
            this.XCenter = XCenter + nDx;
            this.YCenter = YCenter + nDy;
            this.XRotateCenter = XRotateCenter + nDx;
            this.YRotateCenter = YRotateCenter + nDy;

            return true;
        }

        /// <summary>
        /// Turns the group by the angle swept from ptPrev to ptCur about its rotation centre. The
        /// step is added to RotateAngle. Each child is then turned by the total since RotateAngle0
        /// and swung by that total around the group's baseline centre, starting from its own
        /// baseline.
        /// </summary>
        public override bool SvgPointRotate(PointF ptPrev, PointF ptCur)
        {
            if (Locked)
                return false;

            PointF point1 = this.TranslatePointToRotateCenter(ptPrev);
            PointF point2 = this.TranslatePointToRotateCenter(ptCur);

            double oldAngle = 0;

            // Pointer angles are in degrees. A prev point at (10,0) and a cur point at (0,10)
            // relative to the rotation centre give 0 and 90, a step of 90.
            oldAngle = Math.Atan2(point1.Y, point1.X) * 180 / Math.PI;

            float newRotate = (float)(Math.Atan2(point2.Y, point2.X) * 180 / Math.PI - oldAngle);
            this.RotateAngle = this.RotateAngle + newRotate;
            // An angle within 0.1 degree of zero counts as no rotation, and ResetRotate is called.
            if (this.RotateAngle < 0.1 && this.RotateAngle > -0.1)
            {
                this.Rotated = false;
                this.ResetRotate();
            }
            else
            {
                this.Rotated = true;
            }

            // Children get the total turn since the baseline, not this step, because they are
            // rotated and placed from their own baselines.
            double args = (RotateAngle - RotateAngle0) * Math.PI / 180;

            for (SvgElement element = this.Child; element != null; element = element.Next)
            {
                if (element.ElementType == SvgElement.SvgElementType.typeGroup)
                    element.SvgAngleRotate0(RotateAngle - RotateAngle0);
                else
                    element.SvgRotate0(RotateAngle - RotateAngle0);

                // The child's baseline centre, plus its baseline translation when translated, is
                // measured from the group's baseline centre XCenter0; SvgAngleRotate0 measures
                // from XRotateCenter0 instead.
                double xpos = element.XCenter0 + (element.Translated ? element.XTranslateDist0 : 0) - XCenter0;
                double ypos = element.YCenter0 + (element.Translated ? element.YTranslateDist0 : 0) - YCenter0;
                // Offset that carries that point around the centre: dx = x(cos-1) - y·sin and dy =
                // x·sin + y(cos-1). At 90 degrees the point (10,0) gets (-10,10), landing on (0,10).
                double newypos = xpos * Math.Sin(args) + ypos * (Math.Cos(args) - 1);
                float xdist = (float)(xpos * (Math.Cos(args) - 1) - ypos * Math.Sin(args));
                float ydist = (float)(newypos);
                // As in SvgAngleRotate0, a nested group is panned relatively, so its children
                // keep the turn about its centre that SvgAngleRotate0 has just given them.
                if (element.ElementType == SvgElement.SvgElementType.typeGroup)
                {
                    element.SvgPan(xdist, ydist);
                }
                else
                {
                    element.SvgPan0(xdist, ydist);
                }

            }

            return true;
        }

        /// <summary>
        /// Sets the angle to RotateAngle0 plus nDiffAngle and repositions children from their
        /// baselines, so repeated calls with the running total of a drag do not accumulate. A
        /// parent group calls this on each nested group with its own total turn.
        /// </summary>
        public override bool SvgAngleRotate0(float nDiffAngle)
        {
            if (Locked)
                return false;

            this.RotateAngle = this.RotateAngle0 + nDiffAngle;
            if (this.RotateAngle < 0.1 && this.RotateAngle > -0.1)
            {
                this.Rotated = false;
                this.ResetRotate();
            }
            else
            {
                this.Rotated = true;
            }

            double args = nDiffAngle * Math.PI / 180;
            for (SvgElement element = this.Child; element != null; element = element.Next)
            {
                if (element.ElementType == SvgElement.SvgElementType.typeGroup)
                    element.SvgAngleRotate0(RotateAngle - RotateAngle0);
                else
                    element.SvgRotate0(RotateAngle - RotateAngle0);

                // Positions are measured from the baseline rotation centre, so children swing
                // around that point.
                double xpos = element.XCenter0 + (element.Translated ? element.XTranslateDist0 : 0) - XRotateCenter0;
                double ypos = element.YCenter0 + (element.Translated ? element.YTranslateDist0 : 0) - YRotateCenter0;
                double newypos = xpos * Math.Sin(args) + ypos * (Math.Cos(args) - 1);
                float xdist = (float)(xpos * (Math.Cos(args) - 1) - ypos * Math.Sin(args));
                float ydist = (float)(newypos);
                if (element.ElementType == SvgElement.SvgElementType.typeGroup)
                {
                    element.SvgPan(xdist, ydist);
                }
                else
                {
                    element.SvgPan0(xdist, ydist);
                }
            }
            return true;
        }

        /// <summary>
        /// Relative rotation by nDiffAngle, used by Replay. Children are still turned by the total
        /// since RotateAngle0, but their positions are measured from the current rotation centre
        /// rather than its baseline.
        /// </summary>
        public override bool SvgAngleRotate(float nDiffAngle)
        {
            if (Locked)
                return false;

            this.RotateAngle = this.RotateAngle + nDiffAngle;
            if (this.RotateAngle < 0.1 && this.RotateAngle > -0.1)
            {
                this.Rotated = false;
                this.ResetRotate();
            }
            else
            {
                this.Rotated = true;
            }

            double args = (RotateAngle - RotateAngle0) * Math.PI / 180;
            for (SvgElement element = this.Child; element != null; element = element.Next)
            {
                if (element.ElementType == SvgElement.SvgElementType.typeGroup)
                    element.SvgAngleRotate0(RotateAngle - RotateAngle0);
                else
                    element.SvgRotate0(RotateAngle - RotateAngle0);

                float xtranslate = (element.Translated ? element.XTranslateDist0 : 0);
                float ytranslate = (element.Translated ? element.YTranslateDist0 : 0);

                double xpos = element.XCenter0 + xtranslate - XRotateCenter;
                double ypos = element.YCenter0 + ytranslate - YRotateCenter;
                double newypos = xpos * Math.Sin(args) + ypos * (Math.Cos(args) - 1);
                float xdist = (float)(xpos * (Math.Cos(args) - 1) - ypos * Math.Sin(args));
                float ydist = (float)(newypos);
                if (element.ElementType == SvgElement.SvgElementType.typeGroup)
                {
                    element.SvgPan(xdist, ydist);
                }
                else
                {
                    element.SvgPan0(xdist, ydist);
                }
            }
            return true;
        }

        /// <summary>
        /// Forwards rotate and move notifications to each direct child, whose angle and position
        /// the group's turn alters.
        /// </summary>
        protected override void SvgElement_RotatePropertyChanged(object sender, EventArgs e)
        {
            for (SvgElement elem = Child; elem != null; elem = elem.Next)
            {
                elem.raiseRotateEvent();

                elem.raiseMoveEvent();
            }
        }

        /// <summary>
        /// Scales the group by dXref and dYref against the baseline size, about the baseline
        /// centre. It returns false when a direct child is text or typeModePolyline, or when
        /// children have mixed angles; the rotation centre may already have been reset by then.
        /// </summary>
        public override bool SvgStretch0(double dXref, double dYref)
        {
            // Stretching works about the centre, so the rotation centre is first moved back onto
            // it.
            if (this.XCenter0 != this.XRotateCenter0 || this.YCenter0 != this.YRotateCenter0)
            {
                this.ResetRotateCenter();
            }

            SvgElement elem = this.Child;
            for (; elem != null; elem = elem.Next)
            {
                if (elem.ElementType == SvgElementType.typeText || elem.ElementType == SvgElementType.typeModePolyline)
                    return false;

            }

            if (!this.m_bSameAngle)
                return false;

            // Sizes are derived from the baselines, so dXref 1.5 on a baseline width of 40 gives
            // 60 however often it is called.
            WidthValue = (float)dXref * WidthValue0;
            HeightValue = (float)dYref * HeightValue0;
            this.m_rectBounding = new RectangleF(-WidthValue / 2, -HeightValue / 2, WidthValue, HeightValue);
            //top
            float xpos = -RotateCircleRadius;
            var ypos = -40 - HeightValue / 2;
            m_rectMidtop = new RectangleF(xpos, ypos, RotateCircleHeight, RotateCircleHeight);
            //rightbottom
            xpos = WidthValue / 2;
            ypos = HeightValue / 2;
            m_rectRightbottom = new RectangleF(xpos, ypos, RotateCircleHeight, RotateCircleHeight);

            xpos = -WidthValue / 2;
            ypos = HeightValue / 2;
            m_rectLink = new RectangleF(xpos, ypos - TargetLinkRectangleLen, TargetLinkRectangleLen, TargetLinkRectangleLen);

            elem = this.Child;
            for (; elem != null; elem = elem.Next)
            {
                float xref = 0;
                float yref = 0;
                double xdist = 0;
                double ydist = 0;
                // When the group is turned, the child's offset is measured in the group's frame
                // (turned by -RotateAngle0) and scaled there. The extra displacement is then
                // turned back into page space, so stretching follows the group's own axes.
                if (this.Rotated)
                {
                    double originx = XCenter0 * Math.Cos(RotateAngle0 * Math.PI / 180) + YCenter0 * Math.Sin(RotateAngle0 * Math.PI / 180);
                    double originy = YCenter0 * Math.Cos(RotateAngle0 * Math.PI / 180) - XCenter0 * Math.Sin(RotateAngle0 * Math.PI / 180);
                    double elemx = elem.XCenter0 * Math.Cos(RotateAngle0 * Math.PI / 180) + elem.YCenter0 * Math.Sin(RotateAngle0 * Math.PI / 180);
                    double elemy = elem.YCenter0 * Math.Cos(RotateAngle0 * Math.PI / 180) - elem.XCenter0 * Math.Sin(RotateAngle0 * Math.PI / 180);
                    xdist = elemx - originx;
                    ydist = elemy - originy;
                    double newxdist = xdist * dXref - xdist;
                    double newydist = ydist * dYref - ydist;
                    double xsin = newxdist * Math.Cos(RotateAngle0 * Math.PI / 180) - newydist * Math.Sin(RotateAngle0 * Math.PI / 180);
                    double ysin = newydist * Math.Cos(RotateAngle0 * Math.PI / 180) + newxdist * Math.Sin(RotateAngle0 * Math.PI / 180);
                    xref = (float)xsin;
                    yref = (float)ysin;
                }
                else
                {
                    // An unturned child moves by its offset times (factor - 1): a child 30 right
                    // of the centre with dXref 2 moves 30 further and ends 60 away.
                    xdist = elem.XCenter0 - XCenter0;
                    ydist = elem.YCenter0 - YCenter0;
                    xref = (float)(xdist * dXref - xdist);
                    yref = (float)(ydist * dYref - ydist);
                }
                // The child is moved first and then stretched with the same factors, so its own
                // size scales as well.
                elem.SvgPan(xref, yref);
                elem.SvgStretch0(dXref, dYref);
            }

            return true;
        }

        /// <summary>
        /// Recursive test used by SvgStretch. Children must share one angle according to
        /// m_bSameAngle, no direct child may be text or typeModePolyline, and every nested group
        /// must pass the same test.
        /// </summary>
        public bool CanStretch()
        {
            if (this.m_bSameAngle == false)
                return false;

            for (SvgElement elem = Child; elem != null; elem = elem.Next)
            {
                if (elem.ElementType == SvgElementType.typeText || elem.ElementType == SvgElementType.typeModePolyline)
                    return false;
                if (elem.ElementType == SvgElementType.typeGroup && ((SvgGroup)elem).CanStretch() == false)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Stretches by dragging the bottom-right handle to point, keeping the baseline top-left
        /// corner in place. It refuses when the base class or CanStretch does, when the point lies
        /// less than 10 right of or below the centre, or when the new width or height would be 8 or
        /// less.
        /// </summary>
        public override bool SvgStretch(PointF point)
        {
            if (base.SvgStretch(point) == false) return false;

            if (!this.CanStretch()) return false;

            if (this.XCenter != this.XRotateCenter || this.YCenter != this.YRotateCenter)
            {
                this.ResetRotateCenter();
            }
            PointF curpoint = this.TranslatePointToCenterRaw(point);
            if (curpoint.X < 10 || curpoint.Y < 10)
                return false;
            // newwidth is how far the point lies beyond the baseline half-width: with WidthValue0
            // 100 and a point 70 to the right, newwidth is 20 and the new width is 120.
            float newwidth = curpoint.X - WidthValue0 / 2;
            float newheight = curpoint.Y - HeightValue0 / 2;

            float newWVal = WidthValue0 + newwidth;
            float newHVal = HeightValue0 + newheight;
            if (newWVal <= 8 || newHVal <= 8)
                return false;

            float xdist = 0;
            float ydist = 0;
            // When the group is turned, the size change is rotated into page space. The centre
            // moves by half of it so the opposite corner stays put; in the example the centre
            // shifts 10 from XCenter0.
            if (this.Rotated)
            {
                double newxdist = newwidth * Math.Cos(RotateAngle0 * Math.PI / 180) - newheight * Math.Sin(RotateAngle0 * Math.PI / 180);
                double newydist = newheight * Math.Cos(RotateAngle0 * Math.PI / 180) + newwidth * Math.Sin(RotateAngle0 * Math.PI / 180);
                xdist = (float)newxdist;
                ydist = (float)newydist;
            }
            else
            {
                xdist = newwidth;
                ydist = newheight;
            }

            this.XCenter = XCenter0 + xdist / 2;
            this.YCenter = YCenter0 + ydist / 2;
            this.XRotateCenter = XRotateCenter0 + xdist / 2;
            this.YRotateCenter = YRotateCenter0 + ydist / 2;

            WidthValue = newWVal;
            HeightValue = newHVal;

            this.m_rectBounding = new RectangleF(-WidthValue / 2, -HeightValue / 2, WidthValue, HeightValue);

            //top
            float xpos = -RotateCircleRadius;
            var ypos = -40 - HeightValue / 2;
            m_rectMidtop = new RectangleF(xpos, ypos, RotateCircleHeight, RotateCircleHeight);

            //rightbottom
            xpos = WidthValue / 2;
            ypos = HeightValue / 2;
            m_rectRightbottom = new RectangleF(xpos, ypos, RotateCircleHeight, RotateCircleHeight);

            xpos = -WidthValue / 2;
            ypos = HeightValue / 2;
            m_rectLink = new RectangleF(xpos, ypos - TargetLinkRectangleLen, TargetLinkRectangleLen, TargetLinkRectangleLen);

            // Scale factors against the baseline size, 1.2 in the example, which are passed on to
            // each child's SvgStretch0.
            double xwref = (double)WidthValue / (double)WidthValue0;
            double yhref = (double)HeightValue / (double)HeightValue0;
            SvgElement elem = this.Child;
            for (; elem != null; elem = elem.Next)
            {
                float xref = 0;
                float yref = 0;
                double xdistx = 0;
                double ydisty = 0;
                if (this.Rotated)
                {
                    double originx = XCenter0 * Math.Cos(RotateAngle0 * Math.PI / 180) + YCenter0 * Math.Sin(RotateAngle0 * Math.PI / 180);
                    double originy = YCenter0 * Math.Cos(RotateAngle0 * Math.PI / 180) - XCenter0 * Math.Sin(RotateAngle0 * Math.PI / 180);
                    double elemx = elem.XCenter0 * Math.Cos(RotateAngle0 * Math.PI / 180) + elem.YCenter0 * Math.Sin(RotateAngle0 * Math.PI / 180);
                    double elemy = elem.YCenter0 * Math.Cos(RotateAngle0 * Math.PI / 180) - elem.XCenter0 * Math.Sin(RotateAngle0 * Math.PI / 180);
                    xdistx = elemx - (originx - WidthValue0 / 2);
                    ydisty = elemy - (originy - HeightValue0 / 2);
                    double newxdist = xdistx * xwref - xdistx;
                    double newydist = ydisty * yhref - ydisty;
                    double xsin = newxdist * Math.Cos(RotateAngle0 * Math.PI / 180) - newydist * Math.Sin(RotateAngle0 * Math.PI / 180);
                    double ysin = newydist * Math.Cos(RotateAngle0 * Math.PI / 180) + newxdist * Math.Sin(RotateAngle0 * Math.PI / 180);
                    xref = (float)xsin;
                    yref = (float)ysin;
                }
                else
                {
                    // Children are placed by their scaled offset from the baseline left and top
                    // edges: a child 25 from the left edge moves 25·0.2 = 5 so it stays
                    // proportionally placed.
                    xdistx = elem.XCenter0 - (XCenter0 - WidthValue0 / 2);
                    ydisty = elem.YCenter0 - (YCenter0 - HeightValue0 / 2);
                    xref = (float)(xdistx * xwref - xdistx);
                    yref = (float)(ydisty * yhref - ydisty);
                }
                // SvgPan0 sets the child's position from its baseline, so each drag step
                // recomputes it rather than adding to it.
                elem.SvgPan0(xref, yref);
                elem.SvgStretch0(xwref, yhref);
            }

            return true;
        }

        /// <summary>
        /// Delegates cleanup to each direct child; the group's own attributes are left as they are.
        /// </summary>
        public override void CleanupAttribute()
        {
            for (SvgElement elem = Child; elem != null; elem = elem.Next)
            {
                elem.CleanupAttribute();
            }
        }

        /// <summary>
        /// Completes loading. Children finish first so their centres and boxes exist; then the
        /// group's box and centre are rebuilt from them. The stored RX and RY restore the rotation
        /// centre, and all current values become the baselines.
        /// </summary>
        public override void FinishEleAttr()
        {
            base.FinishEleAttr();
            for (SvgElement elem = Child; elem != null; elem = elem.Next)
            {
                elem.FinishEleAttr();
            }
            // Zeroing the centre forces GetBoundingRect to derive it from the children.
            this.XCenter = this.YCenter = 0;
            this.GetBoundingRect();
                        
            // An empty RX or RY, as the constructor sets, keeps the derived rotation centre.
            if (this.RX.Length > 0)
                this.XRotateCenter = SvgDoc.ParseFloat(this.RX, SvgElement.localFormatProvider);
            if (this.RY.Length > 0)
                this.YRotateCenter = SvgDoc.ParseFloat(this.RY, SvgElement.localFormatProvider);
            if (this.m_doc.GetSvgRoot() != null && this.m_doc.GetSvgRoot().m_bConvert == true)
            {
                float xratio = this.m_doc.GetSvgRoot().m_nXRatio;
                float yratio = this.m_doc.GetSvgRoot().m_nYRatio;

                // When the root converts coordinates, x becomes (x + m_nXDiff)·xratio - m_nXDiff
                // and y is only multiplied by yratio; the centre itself is not converted here.
                this.XRotateCenter = this.XRotateCenter * xratio + SvgElement.m_nXDiff * xratio - SvgElement.m_nXDiff;
                this.YRotateCenter = this.YRotateCenter * yratio;
            }

            // These baselines are what SvgPan0, SvgAngleRotate0, SvgStretch0 and SvgStretch
            // measure from.
            this.XCenter0 = XCenter;
            this.YCenter0 = YCenter;
            this.XTranslateDist0 = XTranslateDist;
            this.YTranslateDist0 = YTranslateDist;
            this.XRotateCenter0 = XRotateCenter;
            this.YRotateCenter0 = YRotateCenter;
            this.RotateAngle0 = RotateAngle;
            this.WidthValue0 = WidthValue;
            this.HeightValue0 = HeightValue;
        }

        /// <summary>
        /// Ends an edit. Children commit first and the box is rebuilt from them. Current values
        /// become the baselines, and the centre and rotation centre are written back to CX, CY, RX
        /// and RY.
        /// </summary>
        public override bool SvgEnd()
        {
            SvgElement elem = null;
            for (elem = Child; elem != null; elem = elem.Next)
            {
                elem.SvgEnd();
            }

            // A nested group recomputes its centre and rotation centre from its children every
            // time, while a group directly under the top group keeps its current centre.
            if (this.Parent != this.m_doc.GetSvgTopGroup())
            {
                this.XRotateCenter = 0;
                this.XCenter = 0;
                this.YRotateCenter = 0;
                this.YCenter = 0;
            }
            this.GetBoundingRect();
            this.XCenter0 = XCenter;
            this.YCenter0 = YCenter;
            this.XTranslateDist0 = XTranslateDist;
            this.YTranslateDist0 = YTranslateDist;
            this.XRotateCenter0 = XRotateCenter;
            this.YRotateCenter0 = YRotateCenter;
            this.RotateAngle0 = RotateAngle;
            this.WidthValue0 = WidthValue;
            this.HeightValue0 = HeightValue;

            // Written with two decimals using localFormatProvider, the provider FinishEleAttr
            // parses RX and RY with, so the values round-trip to 0.01.
            float val = XCenter;
            this.CX = val.ToString("f2", SvgElement.localFormatProvider);
            val = YCenter;
            this.CY = val.ToString("f2", SvgElement.localFormatProvider);
            val = XRotateCenter;
            this.RX = val.ToString("f2", SvgElement.localFormatProvider);
            val = YRotateCenter;
            this.RY = val.ToString("f2", SvgElement.localFormatProvider);
            base.SvgEnd();

            return true;
        }

        /// <summary>
        /// Mirrors each child's centre through the group centre along the chosen axes and toggles
        /// the child's own flip flags. In a horizontal flip, a child 30 right of the centre is
        /// panned by -60 and ends 30 left of it. Each child is committed with SvgEnd, and the
        /// document is refreshed once at the end.
        /// </summary>
        private void Flip(bool bHoriz, bool bVert)
        {
            for (SvgElement element = this.Child; element != null; element = element.Next)
            {
                PointF p = new PointF(element.XCenter, element.YCenter);
                // In group-local coordinates, mirroring is simply negating a coordinate.
                p = TranslatePointToCenter(p);
                if (bHoriz)
                {
                    p.X = -p.X;
                }
                if (bVert)
                {
                    p.Y = -p.Y;
                }
                p = TranslatePointToPage(p);
                element.SvgPan(p.X - element.XCenter, p.Y - element.YCenter);
                element.raiseMoveEvent();
                if (bHoriz)
                {
                    element.IsHorizFliped = !element.IsHorizFliped;
                }
                if (bVert)
                {
                    element.IsVertFliped = !element.IsVertFliped;
                }
                element.raiseFlipEvent();
                element.SvgEnd();
            }
            this.m_doc.raiseRefreshEvent();
        }

        /// <summary>
        /// Joins each direct child's attribute string with '?'. A nested group returns its own
        /// children joined the same way, so the result is flat: a child a plus a group holding b
        /// and c give a?b?c. An empty group gives an empty string.
        /// </summary>
        public override string GetModifiableAttributes()
        {
            SvgElement elem = Child;
            string r = "";
            if (elem != null)
            {
                r = elem.GetModifiableAttributes();
                elem = elem.Next;
            }

            for (; elem != null; elem = elem.Next)
            {
                r += "?" + elem.GetModifiableAttributes();
            }

            return r;
        }

        /// <summary>
        /// Counts non-group descendants, so a nested group is worth as many '?' segments as the
        /// leaves it holds; an empty nested group counts 0.
        /// </summary>
        private int GetNumberGroupChilds(SvgElement svgGroup)
        {
            int num = 0;
            SvgElement elem = svgGroup.Child;
            for (; elem != null; elem = elem.Next)
            {
                if (elem.ElementType == SvgElementType.typeGroup)
                {
                    num += GetNumberGroupChilds(elem);
                }
                else
                {
                    num++;
                }
            }

            return num;
        }

        /// <summary>
        /// Inverse of GetModifiableAttributes: segments are handed out in child order, and a nested
        /// group receives as many rejoined segments as GetNumberGroupChilds reports. For children
        /// leaf, group of two, leaf and the string a?b?c?d, the first leaf gets a, the group gets
        /// b?c and the last leaf gets d.
        /// </summary>
        public override void SetModifiableAttributes(string attr)
        {
            string[] array = attr.Split('?');
            if (array != null && array.Length >= 1)
            {
                int num = 0;
                SvgElement elem = Child;
                while (elem != null)
                {
                    // Once the segments run out, the remaining children are left unchanged.
                    if (num >= array.Length)
                        break;

                    if (elem.ElementType == SvgElementType.typeGroup)
                    {
                        string newattr = array[num];
                        int tmp = GetNumberGroupChilds(elem);
                        for (int i = 0; i < tmp - 1; i++)
                        {
                            newattr += "?" + array[num + i + 1];
                        }
                        elem.SetModifiableAttributes(newattr);
                        num += tmp;
                        elem = elem.Next;
                    }
                    else
                    {
                        elem.SetModifiableAttributes(array[num]);

                        elem = elem.Next;
                        num++;
                    }

                }

            }
            // Zeroed so SvgEnd rebuilds the centre, rotation centre and box from the restored
            // children.
            this.XCenter = this.XRotateCenter = 0;
            this.YCenter = this.YRotateCenter = 0;
            this.SvgEnd();
        }

        /// <summary>
        /// Moves each child's centre to where it actually appears. Pre operations act on the point
        /// in the reverse of the order they are added, so the origin maps to rotationCentre +
        /// R(centre - rotationCentre + translation). With centre (10,0), rotation centre at the
        /// origin, no translation and 90 degrees, ResetCenter receives (0,10).
        /// </summary>
        public void ResetChildRotateCenter()
        {
            SvgElement element = this.Child;
            Android.Graphics.Matrix m = new Android.Graphics.Matrix();
            for (; element != null; element = element.Next)
            {
                m.Reset();
                if (element.Rotated)
                {
                    m.PreTranslate(element.XRotateCenter, element.YRotateCenter);
                    m.PreRotate(element.RotateAngle);
                    m.PreTranslate(element.XCenter - element.XRotateCenter, element.YCenter - element.YRotateCenter);
                }
                else
                {
                    m.PreTranslate(element.XCenter, element.YCenter);
                }
                if (element.Translated)
                {
                    m.PreTranslate(element.XTranslateDist, element.YTranslateDist);
                }

                float[] pp = new float[2];
                pp[0] = 0;
                pp[1] = 0;
                m.MapPoints(pp);
                element.ResetCenter(pp[0], pp[1]);
            }
        }

        /// <summary>
        /// Unlocks every direct child; the children of nested groups keep their flags.
        /// </summary>
        public void ResetChildLockFlag()
        {
            SvgElement element = this.Child;
            for (; element != null; element = element.Next)
            {
                element.IsLocked = false;
            }
        }

        /// <summary>
        /// Records what a later Replay needs: the centre for moves, the angle for rotations and the
        /// current stretch point for stretches. Snapshots and any other type keep the base class's
        /// operation.
        /// </summary>
        public override SvgOperation GetOperation(SvgOperationManager.OperationType type)
        {
            SvgOperation oper = base.GetOperation(type);
            if (type == SvgOperationManager.OperationType.OperationType_SnapShot)
                return oper;

            switch (type)
            {
                case SvgOperationManager.OperationType.OperationType_Move:
                    oper = new SvgOperationMove(type, this) { XCenter = this.XCenter, YCenter = this.YCenter };
                    break;
                case SvgOperationManager.OperationType.OperationType_Rotate:
                    oper = new SvgOperationRotate(type, this) { RotateAngle = this.RotateAngle };
                    break;
                case SvgOperationManager.OperationType.OperationType_Stretch:
                    oper = new SvgOperationStretch(type, this) { point = this.m_ptStretchCurrent };
                    break;
                default:
                    break;
            }

            return oper;
        }

        /// <summary>
        /// Restores a recorded state. Snapshots reapply the attribute string. Moves pan by the
        /// difference and put the rotation centre on the centre, and rotations turn by the
        /// difference through SvgAngleRotate.
        /// </summary>
        public override void Replay(SvgOperation oper)
        {
            SvgOperationManager.OperationType type = oper.operationtype;

            switch (type)
            {
                case SvgOperationManager.OperationType.OperationType_SnapShot:
                    {
                        SvgOperationSnapshot snapshot = (SvgOperationSnapshot)oper;
                        this.SetModifiableAttributes(snapshot.m_strAttributes);
                        break;
                    }
                case SvgOperationManager.OperationType.OperationType_Move:
                    {
                        SvgOperationMove moveOper = (SvgOperationMove)oper;
                        // A current centre of 100 and a recorded 80 give xdist 20, so the pan of
                        // -20 lands on 80.
                        float xdist = this.XCenter - moveOper.XCenter;
                        float ydist = this.YCenter - moveOper.YCenter;
                        SvgPan(-xdist, -ydist);
                        this.XRotateCenter = this.XCenter;
                        this.YRotateCenter = this.YCenter;
                        break;

                    }
                case SvgOperationManager.OperationType.OperationType_Rotate:
                    {
                        SvgOperationRotate rotateOper = (SvgOperationRotate)oper;
                        this.Rotated = rotateOper.Rotated;
                        // A current angle of 50 and a recorded 20 give 30, so turning by -30
                        // returns the angle to 20.
                        float nDiffAngle = this.RotateAngle - rotateOper.RotateAngle; ;
                        SvgAngleRotate(-nDiffAngle);
                        break;
                    }
                // Stretch operations are recorded but not replayed here.
                case SvgOperationManager.OperationType.OperationType_Stretch:
                    break;
                default:
                    break;
            }
        }
    }
}
