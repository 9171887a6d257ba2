/*
 * Models a freehand stroke as an SVG polyline element. It keeps its vertices in two arrays: a
 * working one that is drawn, erased and stretched, and a baseline one that stretching, hit testing
 * and replay start from. FinishEleAttr parses the Points, CX, CY, RX and RY attributes, and
 * GetBoundingRect then moves every vertex into coordinates relative to the stroke's center. SvgEnd
 * goes the other way: it commits the working state as the new baseline and writes page coordinates
 * back into the attributes. The rubber marks vertices as PointF.Empty, and DrawShape then draws
 * the stroke as separate runs between those gaps.
 */
using System;
using System.Collections;
using System.Drawing;
using SvgLib.Framework;
namespace SvgLib.Elements
{
        /// <summary>
        /// The attribute-backed properties are strings kept through SetAttributeValue. The numeric
        /// state (centers, sizes and both point arrays) and the attributes agree only after
        /// FinishEleAttr has read them or SvgEnd has written them.
        /// </summary>
        public class SvgPolyline : SvgBasicShape
        {
                #region Properties
                /// <summary>
                /// Holds the raw attribute text. Setting it doesn't touch pointArray, which changes
                /// only when FinishEleAttr calls ParsePointsData.
                /// </summary>
                [System.ComponentModel.DescriptionAttribute("The points that make up the polygon. All coordinate values are in the user coordinate system.")]
                [System.ComponentModel.BrowsableAttribute(false)]
                [System.ComponentModel.CategoryAttribute("(Specific)")]
                public string Points
                {
                        get
                        {
                                return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_Points);
                        }
                        set
                        {
                                SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Points, value);
                        }
                }
                /// <summary>
                /// SvgEnd writes XCenter here with two decimals, and FinishEleAttr parses it back
                /// when it is not empty. An empty value lets GetBoundingRect use the box center
                /// instead.
                /// </summary>
                [System.ComponentModel.DescriptionAttribute("The x-axis coordinate of the center of the polyline.")]
                [System.ComponentModel.BrowsableAttribute(false)]
                [System.ComponentModel.CategoryAttribute("(Specific)")]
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
                [System.ComponentModel.DescriptionAttribute("The y-axis coordinate of the center of the polyline.")]
                [System.ComponentModel.BrowsableAttribute(false)]
                [System.ComponentModel.CategoryAttribute("(Specific)")]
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
                /// <summary>
                /// SvgEnd writes XRotateCenter here, and FinishEleAttr parses it back into
                /// XRotateCenter when it is not empty.
                /// </summary>
                [System.ComponentModel.DescriptionAttribute("The x-axis coordinate of the side of the element which has the smaller x-axis coordinate value in the current user coordinate system. If the attribute is not specified, the effect is as if a value of 0 were specified.")]
                [System.ComponentModel.BrowsableAttribute(false)]
                [System.ComponentModel.CategoryAttribute("(Specific)")]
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
                /// <summary>
                /// SvgEnd writes YRotateCenter here, and FinishEleAttr parses it back into
                /// YRotateCenter when it is not empty.
                /// </summary>
                [System.ComponentModel.DescriptionAttribute("The y-axis coordinate of the side of the element which has the smaller y-axis coordinate value in the current user coordinate system. If the attribute is not specified, the effect is as if a value of 0 were specified.")]
                [System.ComponentModel.BrowsableAttribute(false)]
                [System.ComponentModel.CategoryAttribute("(Specific)")]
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
                /// <summary>
                /// Read by casting the stored attribute value back to the enum. Init stores solid,
                /// so a value exists from construction on.
                /// </summary>
                [System.ComponentModel.DescriptionAttribute("线型")]
                [System.ComponentModel.DisplayName("线型")]
                [System.ComponentModel.CategoryAttribute("绘制")]
                public SvgAttribute.SvgPenDashStyle PenDashStyle
                {
                        get
                        {
                                return (SvgAttribute.SvgPenDashStyle)GetAttributeValue(SvgAttribute.SvgAttributeType.attrPaint_PenDashStyle);
                        }
                        set
                        {
                                SetAttributeValue(SvgAttribute.SvgAttributeType.attrPaint_PenDashStyle, value);
                        }
                }

                /// <summary>
                /// Init stores round for both caps. DrawShape sets the paint's cap to round itself
                /// and doesn't read this value.
                /// </summary>
                [System.ComponentModel.DescriptionAttribute("笔头")]
                [System.ComponentModel.DisplayName("笔头")]
                [System.ComponentModel.CategoryAttribute("绘制")]
                public SvgAttribute.SvgPenLineCap PenStartLineCap
                {
                        get
                        {
                                return (SvgAttribute.SvgPenLineCap)GetAttributeValue(SvgAttribute.SvgAttributeType.attrPaint_PenStartCap);
                        }
                        set
                        {
                                SetAttributeValue(SvgAttribute.SvgAttributeType.attrPaint_PenStartCap, value);
                        }
                }

                [System.ComponentModel.DescriptionAttribute("笔尾")]
                [System.ComponentModel.DisplayName("笔尾")]
                [System.ComponentModel.CategoryAttribute("绘制")]
                public SvgAttribute.SvgPenLineCap PenEndLineCap
                {
                        get
                        {
                                return (SvgAttribute.SvgPenLineCap)GetAttributeValue(SvgAttribute.SvgAttributeType.attrPaint_PenEndCap);
                        }
                        set
                        {
                                SetAttributeValue(SvgAttribute.SvgAttributeType.attrPaint_PenEndCap, value);
                        }
                }
                public static int INTERVAL { get; set; }
                public static int DISTANCE { get; set; }
                #endregion
                #region Constructor
                /// <summary>
                /// Leaves pointArray and pointArray0 null, so FinishEleAttr has to run before
                /// drawing, erasing or stretching.
                /// </summary>
                public SvgPolyline(SvgDoc doc)
                    : base(doc)
                {
                        Init();
                }
                /// <summary>
                /// Only stores the text. The vertex arrays are built later, when FinishEleAttr
                /// parses Points.
                /// </summary>
                public SvgPolyline(SvgDoc doc, string sPoints)
                    : base(doc)
                {
                        Init();
                        this.Points = sPoints;
                        if (this.Transform.Length > 0)
                        {
                                ParseTransformData(this.Transform);
                        }
                }
                #endregion
                /// <summary>
                /// Zeroes every center and rotation center; GetBoundingRect reads zero as unset and
                /// replaces it with the box center. Points starts empty, the dash style solid and
                /// both caps round.
                /// </summary>
                private void Init()
                {
                        this.ElementName = "polyline";
                        this.ElementFriendName = "手写";
                        this.ElementType = SvgElement.SvgElementType.typePolygline;
                        pointArray = null;
                        pointArray0 = null;
                        bErasing = false;
                        initLink();
                        this.XCenter = this.XCenter0 = 0;
                        this.YCenter = this.YCenter0 = 0;
                        this.XRotateCenter = this.XRotateCenter0 = 0;
                        this.YRotateCenter = this.YRotateCenter0 = 0;
                        this.AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_Points, "");
                        this.AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_CX);
                        this.AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_CY);
                        this.AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_RX);
                        this.AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_RY);
                        this.AddAttr(SvgAttribute.SvgAttributeType.attrPaint_PenDashStyle, SvgAttribute.SvgPenDashStyle.solid);
                        this.AddAttr(SvgAttribute.SvgAttributeType.attrPaint_PenStartCap, SvgAttribute.SvgPenLineCap.round);
                        this.AddAttr(SvgAttribute.SvgAttributeType.attrPaint_PenEndCap, SvgAttribute.SvgPenLineCap.round);      
                }
                #region Operation methods
                /// <summary>
                /// Erases by vertex, not by segment: each working vertex within half the eraser
                /// width of pt becomes PointF.Empty, which DrawShape treats as a break and SvgEnd
                /// drops. Nothing is removed from the array, so its length stays the same.
                /// </summary>
                public void ProcessRubberOper(PointF pt, int nEraserWidth)
                {
                        PointF[] points = pointArray;
                        int PointLen = points.Length;
                        // When the stroke is mirrored, the eraser point is mirrored the same way
                        // before it is compared with the stored vertices.
                        if (m_bHorizFlipped)
                                pt.X = -pt.X;
                        if (m_bVertFlipped)
                                pt.Y = -pt.Y;
                        bool bErased = false;
                        for (int i = 0; i < PointLen; i++)
                        {
                                float distx = points[i].X - pt.X;
                                float disty = points[i].Y - pt.Y;
                                // nEraserWidth / 2 is integer division, so an odd width rounds down.
                                // A width of 5 gives a radius of 2, and a width of 1 gives 0,
                                // which only catches a vertex exactly under the rubber.
                                if (Math.Sqrt(distx * distx + disty * disty) <= nEraserWidth / 2)
                                {
                                        points[i] = PointF.Empty;
                                        bErased = true;
                                        bErasing = true;
                                }
                        }
                        // Only a call that erased something is recorded, and not while a replay
                        // runs, so replaying an erase doesn't push it again. The operation keeps
                        // the mirrored eraser point and the width, which is enough to repeat the
                        // call.
                        if (bErased && !SvgManager.Instance.ReplayInstance.m_bReplaying)
                        {
                                SvgOperationErase oper = new SvgOperationErase(SvgOperationManager.OperationType.OperationType_Erase, this);
                                oper.m_ptEraser = pt;
								oper.m_nEraserWidth = nEraserWidth;
                                SvgManager.Instance.ReplayInstance.Push(oper);
                        }
                }
				/// <summary>
				/// A single path shared by all calls and instances; DrawLines resets it each time
				/// instead of allocating a new one.
				/// </summary>
				private static Android.Graphics.Path pathDrawLines = new Android.Graphics.Path();
				/// <summary>
				/// Strokes one connected line through len points starting at offset, and a len of
				/// -1 means the array's full length. points[offset] is read before the loop, so at
				/// least one point is needed, and a single point gives a path with only a move.
				/// </summary>
				public static void DrawLines(Android.Graphics.Canvas g, Android.Graphics.Paint painter, PointF[] points, int offset = 0, int len = -1)
				{
					if(len == -1)
						len = points.Length;
					pathDrawLines.Reset();
					pathDrawLines.MoveTo(points[offset].X, points[offset].Y);
					for (int i = 1; i < len; i++)
						pathDrawLines.LineTo(points[offset + i].X, points[offset + i].Y);
					g.DrawPath(pathDrawLines, painter);
				}
                /// <summary>
                /// The colour comes from Stroke, with m_nStrokeOpacity as alpha. Caps and joins are
                /// round and the style is stroke only, so Fill is not painted here.
                /// </summary>
                public override void DrawShape(Android.Graphics.Canvas g)
				{
					PrepareTransformAndPainter(g);
					painter.SetARGB(m_nStrokeOpacity, Stroke.R, Stroke.G, Stroke.B);
					painter.StrokeWidth = StrokeWidth;
					painter.StrokeCap = Android.Graphics.Paint.Cap.Round;
					painter.StrokeJoin = Android.Graphics.Paint.Join.Round;
					painter.Dither = true;
					painter.AntiAlias = true;
					painter.SetStyle(Android.Graphics.Paint.Style.Stroke);
					// Once anything is erased, the vertices are split at every empty point and
					// each run of two or more is drawn as its own line; a lone vertex between gaps
					// is not drawn. For A B _ C _ D E F, at i 2 the run from offset 0 has two
					// points and is drawn. At i 4 the run from offset 3 has one and is skipped.
					// After the loop, i is 8 and offset is 5, so D-E-F is drawn.
					if (bErasing)
					{
						int len = pointArray.Length;
						PointF pt = PointF.Empty;
						int i = 0;
						int offset = 0;
						for (i = 0; i < len; i++)
						{
							pt = pointArray[i];
							if (pt.IsEmpty)
							{
								// i > offset + 1 means at least two vertices lie between offset
								// and this gap.
								if (i > offset + 1)
								{
									PointF[] pointsToLine = new PointF[i - offset];
									for (int j = 0; j < pointsToLine.Length; j++)
										pointsToLine[j] = pointArray[offset + j];
									DrawLines(g, painter, pointsToLine, 0, -1);
								}
								offset = i + 1;
							}
						}
						// Draws the run after the last gap, which no empty point closes; i equals
						// len here.
						if (i > offset + 1)
						{
							PointF[] pointsToLine = new PointF[i - offset];
							for (int j = 0; j < pointsToLine.Length; j++)
								pointsToLine[j] = pointArray[offset + j];
							DrawLines(g, painter, pointsToLine, 0, -1);
						}
					}
					else if (pointArray.Length > 0)
					{
						DrawLines(g, painter, pointArray, 0, -1);
					}

					if (Selected)
					{
						DrawSelectedMark(g, false);
					}
					// Restore pops the canvas state only after both the stroke and the selection
					// mark are drawn, so the mark is drawn under the same state.
					g.Restore();
                }
                /// <summary>
                /// Draws a two-point polyline as a line: its end follows the pointer from the
                /// anchor set with SetInitOperationPostion.
                /// </summary>
                public override bool SvgStretchInit(PointF point)
                {
                        m_ptInitStretchCurrent = point;
                        Points = InitXPos.ToString("f2", localFormatProvider) + "," + InitYPos.ToString("f2", localFormatProvider) + " " + point.X.ToString("f2", localFormatProvider) + "," + point.Y.ToString("f2", localFormatProvider);
                        // Clearing these attributes makes FinishEleAttr skip parsing them, and the
                        // zeroed centers let GetBoundingRect set them to the box center of the new
                        // two-point line.
                        CX = CY = RX = RY = "";
                        XCenter = YCenter = XRotateCenter = YRotateCenter = 0;
                        FinishEleAttr();
                        return true;
                }
                /// <summary>
                /// Drags the right and bottom edges: the baseline box keeps its opposite corner and
                /// grows by how far the pointer is past its half size. With WidthValue0 100 and the
                /// pointer 70 right of the center, dxC is 20 and the new width 120. The center
                /// moves 10, so the left edge stays 50 left of the old center. The points are
                /// rescaled from pointArray0 and then resampled along a curve.
                /// </summary>
                public override bool SvgStretch(PointF point)
                {
                        if (base.SvgStretch(point) == false)
                                return false;

                        if (XCenter != XRotateCenter || YCenter != YRotateCenter)
                                ResetRotateCenter();
                        PointF ptC = TranslatePointToCenterRaw(point);
                        float dxC = ptC.X - WidthValue0 / 2;
                        float dyC = ptC.Y - HeightValue0 / 2;
                        float newWidth = WidthValue0 + dxC;
                        float newHeight = HeightValue0 + dyC;
                        // Shrinking is refused once either new size would be 8 or less, and
                        // growing is not limited here. A refused call returns false before the
                        // centers, sizes or points change.
                        if (dxC < 0 || dyC < 0)
                        {
                                if (newWidth <= 8 || newHeight <= 8)
                                        return false;
                        }
                        float dx = 0;
                        float dy = 0;
                        // The offset is measured in the shape's unrotated axes, so for a rotated
                        // shape it is turned by RotateAngle0 degrees into page axes. Both centers
                        // then move by half of it, since the fixed opposite edge takes the other
                        // half.
                        if (Rotated)
                        {
                                double ddsaveX = dxC * Math.Cos(RotateAngle0 * Math.PI / 180.0) - dyC * Math.Sin(RotateAngle0 * Math.PI / 180.0);
                                double ddsaveY = dyC * Math.Cos(RotateAngle0 * Math.PI / 180.0) + dxC * Math.Sin(RotateAngle0 * Math.PI / 180.0);
                                dx = (float)ddsaveX;
                                dy = (float)ddsaveY;
                        }
                        else
                        {
                                dx = dxC;
                                dy = dyC;
                        }
                        XCenter = XCenter0 + dx / 2.0f;
                        YCenter = YCenter0 + dy / 2.0f;
                        XRotateCenter = XRotateCenter0 + dx / 2.0f;
                        YRotateCenter = YRotateCenter0 + dy / 2.0f;
                        WidthValue = newWidth;
                        HeightValue = newHeight;
                        // The scale factors are taken against the baseline, so repeated calls
                        // during one drag don't compound; each starts again from pointArray0.
                        float cx = WidthValue / WidthValue0;
                        float cy = HeightValue / HeightValue0;
                        // At most three samples are added per segment, so the (n - 1) * 3 + 1
                        // entries that can be written always fit in this buffer.
                        PointF[] pts = new PointF[pointArray0.Length * 3 + 16];
                        // The scaled vertices are written into pointArray in place and serve as
                        // the curve's control points, which needs pointArray to be at least as
                        // long as pointArray0. pts keeps only the first vertex and the samples, so
                        // the other vertices themselves don't reach the result.
                        pointArray[0].X = pts[0].X = cx * pointArray0[0].X;
                        pointArray[0].Y = pts[0].Y = cy * pointArray0[0].Y;
                        int indexj = 1;
                        for (int i = 1; i < pointArray0.Length; i++)
                        {
                                pointArray[i].X = cx * pointArray0[i].X;
                                pointArray[i].Y = cy * pointArray0[i].Y;
                                // The sample count per segment is the segment's length halved and
                                // clamped to 2..4, giving 1 to 3 samples. A length of 5 gives 2,
                                // with one sample at t 0.5. A length of 20 gives 10, clamped to 4,
                                // with samples at 0.25, 0.5 and 0.75.
                                int nInsertCount = (int)Math.Sqrt((double)((pointArray[i].X - pointArray[i - 1].X) * (pointArray[i].X - pointArray[i - 1].X) + (pointArray[i].Y - pointArray[i - 1].Y) * (pointArray[i].Y - pointArray[i - 1].Y)));
                                nInsertCount /= 2;
                                if (nInsertCount <= 1)
                                        nInsertCount = 2;
                                if (nInsertCount > 4)
                                        nInsertCount = 4;
                                float nInterval = 1.0f / nInsertCount;
                                for (int j = 1; j < nInsertCount; j++)
                                {
                                        float alpha;
                                        float beta;
                                        float gama;
                                        // alpha, beta and gama are the uniform quadratic B-spline
                                        // weights (1-t)²/2, (-2t²+2t+1)/2 and t²/2, which sum to
                                        // 1; at t 0.5 they are 0.125, 0.75 and 0.125.
                                        float cAlpha = j * nInterval;
                                        float alpha2 = cAlpha * cAlpha;
                                        alpha = (alpha2 - 2 * cAlpha + 1) / 2;
                                        beta = cAlpha - alpha2 + (0.5f);
                                        gama = alpha2 / 2;
                                        float p;
                                        float q;
                                        // Each sample uses the two previous vertices and this one.
                                        // The first segment has no earlier vertex, so the first
                                        // vertex takes both the alpha and the beta weights.
                                        if (i > 1)
                                        {
                                                p = alpha * pointArray[i - 2].X + beta * pointArray[i - 1].X + gama * pointArray[i].X;
                                                q = alpha * pointArray[i - 2].Y + beta * pointArray[i - 1].Y + gama * pointArray[i].Y;
                                        }
                                        else
                                        {
                                                p = alpha * pointArray[i - 1].X + beta * pointArray[i - 1].X + gama * pointArray[i].X;
                                                q = alpha * pointArray[i - 1].Y + beta * pointArray[i - 1].Y + gama * pointArray[i].Y;
                                        }
                                        pts[indexj] = new PointF(p, q);
                                        indexj++;
                                }
                        }
                        // The working array is replaced by the resampled one, so its length can
                        // differ from pointArray0's until SvgEnd copies it back.
                        pointArray = new PointF[indexj];
                        for (int i = 0; i < indexj; i++)
                                pointArray[i] = pts[i];
                        // Bounds are reported relative to the center, as a box of the new size
                        // centered on it.
                        OnBoundingUpdated(-WidthValue / 2.0f, -HeightValue / 2.0f, WidthValue, HeightValue);
                        return true;
                }
                /// <summary>
                /// Scales the baseline by the two ratios and makes the result both the working and
                /// the baseline state at once. The call is refused when either new size would pass
                /// 4000. Unlike SvgStretch, nothing is resampled, so the point count stays the
                /// same.
                /// </summary>
                public override bool SvgStretch0(double dXref, double dYref)
                {
                        if (WidthValue0 * dXref > 4000 || HeightValue0 * dYref > 4000)
                                return false;
                        WidthValue0 = WidthValue = (float)(WidthValue0 * dXref);
                        HeightValue0 = HeightValue = (float)(HeightValue0 * dYref);
                        float ppox = 0;
                        float ppoy = 0;
                        // Any exception in the loop or the copy is swallowed; the sizes already
                        // set stay, and the bounds are still reported.
                        try
                        {
                                for (int i = 0; i < pointArray.Length; i++)
                                {
                                        ppox = (float)(dXref * pointArray0[i].X);
                                        ppoy = (float)(dYref * pointArray0[i].Y);
                                        pointArray[i] = new PointF(ppox, ppoy);
                                }
                                // Copying back makes the next call start from this result, so two
                                // calls with a ratio of 2 scale by 4 overall.
                                Array.Copy(pointArray, pointArray0, pointArray.Length);
                        }
                        catch (Exception)
                        {
                        }
                        OnBoundingUpdated(-WidthValue / 2.0f, -HeightValue / 2.0f, WidthValue, HeightValue);
                        return true;
                }
                /// <summary>
                /// Expects numbers separated by commas or white space, taken two at a time, for
                /// example "10,20 30.5,40" or "10 20 30.5 40". Extra separators are skipped, and
                /// an odd last number is left out. A pair whose numbers fail to parse is dropped
                /// without an error, so the result can be shorter than the input. Both arrays are
                /// rebuilt here, replacing any erased or stretched state.
                /// </summary>
                public void ParsePointsData(string sPoints)
                {
                        // RemoveEmptyEntries makes a run of separators count as one, so "10,  20"
                        // still gives two numbers.
                        String[] PolylineArray = sPoints.Split(PointsSeparators, StringSplitOptions.RemoveEmptyEntries);
                        ArrayList mArrayList = new ArrayList();
                        for (int nIndex = 0; nIndex + 1 < PolylineArray.Length; nIndex += 2)
                        {
                                string xValue = PolylineArray[nIndex];
                                string yValue = PolylineArray[nIndex + 1];
                                try
                                {
                                        float xtmp = SvgDoc.ParseFloat(xValue, localFormatProvider);
                                        float ytmp = SvgDoc.ParseFloat(yValue, localFormatProvider);
                                        PointF point = new PointF(xtmp, ytmp);
                                        mArrayList.Add(point);
                                }
                                catch (Exception)
                                {
                                }
                        }
                        // Both arrays get separate copies of the same points and have equal
                        // lengths; GetBoundingRect and the conversion in FinishEleAttr index them
                        // in step.
                        int count = mArrayList.Count;
                        pointArray = new PointF[count];
                        pointArray0 = new PointF[count];
                        for (int i = 0; i < count; i++)
                        {
                                pointArray[i] = (PointF)mArrayList[i];
                                pointArray0[i] = pointArray[i];
                        }
                }
                /// <summary>
                /// Computes the box of all vertices, grown by half the stroke width on each side,
                /// then moves both arrays into coordinates relative to the box center. For (10,20)
                /// and (50,80) with stroke width 4, the box is 8..52 by 18..82, the size 44 by 64
                /// and the center (30,50), so (10,20) becomes (-20,-30). Both arrays must have the
                /// same length. Running it again on center-relative points shifts them a second
                /// time.
                /// </summary>
                public void GetBoundingRect()
                {
                        // An empty stroke leaves the bounds, sizes, centers and arrays as they
                        // were.
                        if (pointArray.Length == 0)
                        {
                                return;
                        }

                        PointF point = pointArray[0];
                        // Starts as a zero-size box at the first vertex and grows point by point
                        // through FromLTRB's min and max.
                        m_rectBounding = new RectangleF(point.X, point.Y, 0, 0);

                        for (int i = 1; i < pointArray.Length; i++)
                        {
                                point = pointArray[i];
                                m_rectBounding = RectangleF.FromLTRB(
                                        Math.Min(m_rectBounding.Left, point.X),
                                        Math.Min(m_rectBounding.Top, point.Y),
                                        Math.Max(m_rectBounding.Right, point.X),
                                        Math.Max(m_rectBounding.Bottom, point.Y));
                        }

                        // Inflate grows each side by the given amount, so the width and height
                        // grow by the whole stroke width.
                        m_rectBounding.Inflate(m_nStrokeWidth / 2f, m_nStrokeWidth / 2f);
                        WidthValue = m_rectBounding.Width;
                        HeightValue = m_rectBounding.Height;
                        WidthValue0 = WidthValue;
                        HeightValue0 = HeightValue;
                        XRealCenter = m_rectBounding.Left + m_rectBounding.Width / 2;
                        YRealCenter = m_rectBounding.Top + m_rectBounding.Height / 2;
                        for (int i = 0; i < pointArray.Length; i++)
                        {
                                pointArray0[i].X = pointArray0[i].X - XRealCenter;
                                pointArray0[i].Y = pointArray0[i].Y - YRealCenter;

                                pointArray[i].X = pointArray[i].X - XRealCenter;
                                pointArray[i].Y = pointArray[i].Y - YRealCenter;
                        }

                        // A center of exactly (0,0) counts as unset and takes the box center. A
                        // center parsed from CX and CY keeps its value, while the points stay
                        // relative to the box center.
                        if (XCenter == 0 && YCenter == 0)
                        {
                                XCenter = XRealCenter;
                                YCenter = YRealCenter;
                                XCenter0 = XCenter;
                                YCenter0 = YCenter;
                        }
                        // The rotation center defaults to the shape center in the same way.
                        if (XRotateCenter == 0 && YRotateCenter == 0)
                        {
                                XRotateCenter = XCenter;
                                YRotateCenter = YCenter;
                                XRotateCenter0 = XRotateCenter;
                                YRotateCenter0 = YRotateCenter;
                        }
                        OnBoundingUpdated(-WidthValue / 2.0f, -HeightValue / 2.0f, WidthValue, HeightValue);
                }
                /// <summary>
                /// Scales the centers, the size and the center-relative points, so the whole
                /// stroke scales about the page origin. SvgEnd then makes the result the new
                /// baseline and writes it out.
                /// </summary>
                public override bool SvgScale(float scaleX, float scaleY)
                {
                        XCenter *= scaleX;
                        YCenter *= scaleY;
                        XRotateCenter *= scaleX;
                        YRotateCenter *= scaleY;
                        WidthValue *= scaleX;
                        HeightValue *= scaleY;
                        // pointArray0 is left alone here; SvgEnd replaces it with these scaled
                        // points.
                        for (int i = 0; i < pointArray.Length; i++)
                        {
                                pointArray[i].X *= scaleX;
                                pointArray[i].Y *= scaleY;
                        }
                        SvgEnd();
                        return true;
                }
                /// <summary>
                /// Commits the current centers, angle, size and working points as the baseline that
                /// the next stretch or rotate starts from, then writes them out. Each point is
                /// written in page coordinates, with the center added to the center-relative vertex
                /// and two decimals: (-20,-30) with center (30,50) becomes "10.00,20.00".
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
                        // Resampling in SvgStretch can change the working length, so the baseline
                        // is reallocated to match before the copy. Empty points are copied too, so
                        // the baseline still holds the gaps.
                        if (pointArray0.Length != pointArray.Length)
                                pointArray0 = new PointF[pointArray.Length];
                        for (int i = 0; i < pointArray.Length; i++)
                                pointArray0[i] = pointArray[i];
                        float x = 0; float y = 0;
                        string sPolyline = "";
                        for (int i = 0; i < pointArray.Length; i++)
                        {
                                // An erased point is no point of the stroke and is left out.
                                if (bErasing && pointArray[i].IsEmpty)
                                        continue;
                                x = pointArray[i].X + XCenter;
                                y = pointArray[i].Y + YCenter;
                                sPolyline += x.ToString("f2", localFormatProvider) + "," + y.ToString("f2", localFormatProvider) + " ";
                        }
                        sPolyline = sPolyline.Trim();
                        this.Points = sPolyline;
                        // The transform and all four center attributes are written after Points,
                        // so FinishEleAttr can read the same values back.
                        SetTransformData();
                        this.CX = this.XCenter.ToString("f2", localFormatProvider);
                        this.CY = this.YCenter.ToString("f2", localFormatProvider);
                        this.RX = this.XRotateCenter.ToString("f2", localFormatProvider);
                        this.RY = this.YRotateCenter.ToString("f2", localFormatProvider);
                        base.SvgEnd();
                        return true;
                }
                #endregion
                /// <summary>
                /// Rebuilds the numeric state from the attributes in this order: points, transform,
                /// then CX, CY, RX and RY where not empty, an optional rescale, and last
                /// GetBoundingRect. GetBoundingRect makes the points center-relative and fills any
                /// zero center. An exception skips the remaining steps and is swallowed, so a bad
                /// value leaves the element partly rebuilt.
                /// </summary>
                public override void FinishEleAttr()
                {
                        try
                        {
                                base.FinishEleAttr();
                                ParsePointsData(Points);
                                ParseTransformData(this.Transform);
                                if (this.CX.Length > 0)
                                {
                                        this.XCenter = SvgDoc.ParseFloat(CX, localFormatProvider);
                                }
                                if (this.CY.Length > 0)
                                {
                                        this.YCenter = SvgDoc.ParseFloat(CY, localFormatProvider);
                                }
                                if (this.RX.Length > 0)
                                {
                                        this.XRotateCenter = SvgDoc.ParseFloat(RX, localFormatProvider);
                                }
                                if (this.RY.Length > 0)
                                {
                                        this.YRotateCenter = SvgDoc.ParseFloat(RY, localFormatProvider);
                                }
                                // When the root asks for conversion, the centers, sizes and
                                // page-coordinate points are scaled by the root's ratios, with a
                                // ratio of 0 counting as 1. The x formula x*cx + (d*cx - d), with
                                // d as m_nXDiff, equals (x + d)*cx - d, a scale about x = -d: for
                                // cx 2, d 10 and x 5 it gives 20. y is only scaled.
                                if (m_doc != null && m_doc.GetSvgRoot() != null && m_doc.GetSvgRoot().m_bConvert)
                                {
                                        float cx = m_doc.GetSvgRoot().m_nXRatio == 0 ? 1 : m_doc.GetSvgRoot().m_nXRatio;
                                        float cy = m_doc.GetSvgRoot().m_nYRatio == 0 ? 1 : m_doc.GetSvgRoot().m_nYRatio;
                                        XCenter = XCenter * cx + (m_nXDiff * cx - m_nXDiff);
                                        YCenter = YCenter * cy;
                                        XRotateCenter = XRotateCenter * cx + (m_nXDiff * cx - m_nXDiff);
                                        YRotateCenter = YRotateCenter * cy;
                                        WidthValue = WidthValue * cx;
                                        HeightValue = HeightValue * cy;
                                        // The points are still in page coordinates here, before
                                        // GetBoundingRect, so they go into Points without a center
                                        // added.
                                        for (int i = 0; i < pointArray.Length; i++)
                                        {
                                                pointArray[i].X = pointArray[i].X * cx + (m_nXDiff * cx - m_nXDiff);
                                                pointArray[i].Y = pointArray[i].Y * cy;

                                                pointArray0[i].X = pointArray0[i].X * cx + (m_nXDiff * cx - m_nXDiff);
                                                pointArray0[i].Y = pointArray0[i].Y * cy;
                                        }
                                        float x = 0; float y = 0;
                                        string sPolyline = "";
                                        for (int i = 0; i < pointArray.Length; i++)
                                        {
                                                x = pointArray[i].X;
                                                y = pointArray[i].Y;
                                                sPolyline += x.ToString("f2", localFormatProvider) + "," + y.ToString("f2", localFormatProvider) + " ";
                                        }
                                        sPolyline = sPolyline.Trim();
                                        this.Points = sPolyline;
                                        XRotateCenter0 = XRotateCenter;
                                        YRotateCenter0 = YRotateCenter;
                                        SetTransformData();
                                        this.CX = this.XCenter.ToString("f2", localFormatProvider);
                                        this.CY = this.YCenter.ToString("f2", localFormatProvider);
                                        this.RX = this.XRotateCenter.ToString("f2", localFormatProvider);
                                        this.RY = this.YRotateCenter.ToString("f2", localFormatProvider);
                                        XRotateCenter0 = XRotateCenter;
                                        YRotateCenter0 = YRotateCenter;
                                        RotateAngle0 = RotateAngle;
                                        SetTransformData();
                                }
                                // Has to come after every point change above, since it shifts both
                                // arrays by the box center it finds.
                                GetBoundingRect();
                                XCenter0 = XCenter;
                                YCenter0 = YCenter;
                                XRotateCenter0 = XRotateCenter;
                                YRotateCenter0 = YRotateCenter;
                        }
                        catch (Exception)
                        {
                        }
                }
                #region Others
                /// <summary>
                /// For an unselected stroke with a transparent fill, a hit inside the box counts
                /// only near a vertex: the test point, moved to center-relative coordinates, must
                /// have a baseline vertex nearby. Otherwise the result is ppUndefined. A selected
                /// stroke, or one whose fill has any alpha, keeps the base result.
                /// </summary>
                public override SvgElement.PointPosition SearchPoint(PointF point)
                {
                        if (Selected)
                                return base.SearchPoint(point);
                        PointPosition pp = base.SearchPoint(point);
                        PointF TestPoint = TranslatePointToCenter(point);
                        if (pp == PointPosition.ppInside)
                        {
                                if (Fill.A == 0)
                                {
                                        // The 16 by 16 box is centered on the test point, and
                                        // RectangleF.Contains takes points from 8 before it up to
                                        // just under 8 after it on each axis.
                                        RectangleF TestRect = new RectangleF(TestPoint.X - 8, TestPoint.Y - 8, 16, 16);
                                        for (int i = 0; i < pointArray0.Length; i++)
                                        {
                                                if (TestRect.Contains(pointArray0[i]))
                                                        return PointPosition.ppSelect;
                                        }
                                        return PointPosition.ppUndefined;
                                }
                        }
                        return pp;
                }
                /// <summary>
                /// Packs the editable state as transform:cx cy rx ry fill stroke width:points, with
                /// the colours as signed ARGB integers. SetModifiableAttributes splits it back on
                /// ':' and ' '.
                /// </summary>
                public override string GetModifiableAttributes()
                {
                        return this.Transform + ":" + this.CX + " " + this.CY + " " + this.RX + " " + this.RY + " " + this.Fill.ToArgb().ToString() + " " + this.Stroke.ToArgb().ToString() + " " + this.StrokeWidth.ToString(localFormatProvider) + ":" + this.Points;
                }
                /// <summary>
                /// Needs exactly three ':' parts and returns at once otherwise, so a ':' inside the
                /// transform or the points text stops it. If the middle part then has fewer than
                /// seven space-separated values, it returns with only the transform applied.
                /// Otherwise it stores every value, re-runs FinishEleAttr and commits with SvgEnd.
                /// </summary>
                public override void SetModifiableAttributes(string attr)
                {
                        string[] list = attr.Split(':');
                        if (list.Length != 3)
                                return;
                        this.ParseTransformData(list[0]);
                        this.Transform = list[0];
                        string[] sets = list[1].Split(' ');
                        if (sets.Length < 7)
                                return;
                        this.CX = sets[0];
                        this.CY = sets[1];
                        this.RX = sets[2];
                        this.RY = sets[3];
                        this.Fill = Color.FromArgb(int.Parse(sets[4], localFormatProvider));
                        this.Stroke = Color.FromArgb(int.Parse(sets[5], localFormatProvider));
                        this.StrokeWidth = SvgDoc.ParseFloat(sets[6], localFormatProvider);
                        this.Points = list[2];
                        FinishEleAttr();
                        this.SvgEnd();
                }
                /// <summary>
                /// Starts from the base operation, and None returns it unchanged. Create, move,
                /// rotate and stretch replace it with a typed operation that captures the current
                /// state: the center for a move, the angle for a rotate and m_ptStretchCurrent for
                /// a stretch. Other types keep the base result.
                /// </summary>
                public override SvgOperation GetOperation(SvgOperationManager.OperationType type)
                {
                        SvgOperation oper = base.GetOperation(type);
                        if (type == SvgOperationManager.OperationType.OperationType_None)
                                return oper;
                        switch (type)
                        {
                                case SvgOperationManager.OperationType.OperationType_Create:
                                        oper = new SvgOperationCreate(type, this);
                                        break;
                                case SvgOperationManager.OperationType.OperationType_Move:
                                        oper = new SvgOperationMove(type, this);
                                        ((SvgOperationMove)oper).XCenter = XCenter;
                                        ((SvgOperationMove)oper).YCenter = YCenter;
                                        break;
                                case SvgOperationManager.OperationType.OperationType_Rotate:
                                        oper = new SvgOperationRotate(type, this);
                                        ((SvgOperationRotate)oper).RotateAngle = RotateAngle;
                                        break;
                                case SvgOperationManager.OperationType.OperationType_Stretch:
                                        oper = new SvgOperationStretch(type, this);
                                        ((SvgOperationStretch)oper).point = m_ptStretchCurrent;
                                        break;
                        }

                        return oper;
                }
                /// <summary>
                /// Replaying a create doesn't reach the base. It rebuilds the working points as a
                /// fresh copy of the baseline, which drops changes made to pointArray since the
                /// last commit, such as erased vertices. A None operation sets m_bReplayFlags
                /// before the base replay.
                /// </summary>
                public override void Replay(SvgOperation oper)
                {
                        if (oper.operationtype != SvgOperationManager.OperationType.OperationType_Create)
                        {
                                if (oper.operationtype == SvgOperationManager.OperationType.OperationType_None)
                                {
                                        m_bReplayFlags = true;
                                }
                                base.Replay(oper);
                        }
                        else
                        {
                                pointArray = new PointF[pointArray0.Length];
                                for (int i = 0; i < pointArray0.Length; i++)
                                        pointArray[i] = pointArray0[i];
                        }
                }			
                /// <summary>
                /// Set to true when a None operation is replayed.
                /// </summary>
                public bool m_bReplayFlags;
                /// <summary>
                /// Working vertices: drawn, erased, stretched and scaled. After GetBoundingRect
                /// they are relative to the shape center, and erased entries are PointF.Empty.
                /// </summary>
                public PointF[] pointArray;
                /// <summary>
                /// Cleared by Init and set by the rubber. While it is true, DrawShape splits the
                /// stroke at empty points and SvgEnd leaves them out.
                /// </summary>
                public bool bErasing;
                /// <summary>
                /// Baseline vertices from the last commit or parse. SvgStretch scales from them,
                /// SearchPoint tests against them, and a replayed create copies them back.
                /// </summary>
                public PointF[] pointArray0;
                #endregion
        }
}
