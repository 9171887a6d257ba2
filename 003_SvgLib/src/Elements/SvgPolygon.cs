/*
 * Keeps an SVG polygon as vertices relative to a centre point, with the page position held in the
 * centre fields, and draws, hit-tests and edits it on an Android canvas. The points attribute is
 * parsed into pointArray, and GetBoundingRect moves the vertices so they are relative to the
 * bounding-box centre. Edits such as stretch, scale and vertex drags rewrite pointArray, often by
 * scaling the baseline copy pointArray0. SvgEnd then commits the result into the baseline fields
 * and writes the points string back in page coordinates. GetOperation and Replay record and redo
 * these edits for the operation manager.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using SvgLib.Framework;
using Android.Graphics;
using Color = System.Drawing.Color;
using PointF = System.Drawing.PointF;

namespace SvgLib.Elements
{
	/// <summary>
	/// Represents an SVG polygon element.
	/// </summary>
	public class SvgPolygon : SvgLib.Framework.SvgBasicShape
	{
		#region Class members

        /// <summary>
        /// Reused for every draw: SetConcreteShapePath resets it and rebuilds it from pointArray at
        /// the start of each DrawShape.
        /// </summary>
        public Path m_gpConcretePath = new Path();

		/// <summary>
		/// Side of the square handle drawn on each vertex when the shape is selected; SearchPoint
		/// accepts a press within twice this distance, a 72-unit square.
		/// </summary>
		public const float DragSize = 18;

		/// <summary>
		/// Index of the vertex under the pointer. SearchPoint sets it, and SvgMoveHotPoint,
		/// GetOperation and Replay read it, so it must be a valid index into pointArray when those
		/// run.
		/// </summary>
		public int m_iHotPtIndex;
		
		/// <summary>
		/// 作为当前多边形struct使用的经过旋转变换后的坐标点数组
		/// </summary>
		public PointF[] pointArray = null;	
		/// <summary>
		/// Baseline vertices from the last commit, also centre-relative. Stretches scale these
		/// rather than pointArray, and SvgEnd copies pointArray back into it.
		/// </summary>
		public PointF[] pointArray0 = null;
		
		/// <summary>
		/// 作为当前多边形path使用的经过旋转变换后的坐标点数组
		/// </summary>
		public PointF[] pointFillArray = null;      

		/// <summary>
		/// Sets or gets the value of the "points" attribute.
		/// </summary>
		[Category("(Specific)")]
		[Description("The points that make up the polygon. All coordinate values are in the user coordinate system.")]
		[Browsable(false)]
		public string Points
		{
			// Holds the vertex list as "x,y x,y" text in page coordinates; SvgEnd and
			// FinishEleAttr rebuild it by adding the centre back to each centre-relative vertex.
			get { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_Points); }
			set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Points, value); }
		}

		/// <summary>
		/// Sets or gets the value of the "rx" attribute.
		/// </summary>
		[Category("(Specific)")]
		[Description("The x-axis radius of the ellipse.")]
		[Browsable(false)]
		public string RX
		{
			// Holds the X of the rotate centre as two-decimal text; SvgEnd writes it and
			// FinishEleAttr reads it back into XRotateCenter.
			get { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_RX); }
			set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_RX, value); }
		}

		/// <summary>
		/// Sets or gets the value of the "ry" attribute.
		/// </summary>
		[Category("(Specific)")]
		[Description("The y-axis radius of the ellipse.")]
		[Browsable(false)]
		public string RY
		{
			// Works like RX for the Y of the rotate centre; when both are empty, FinishEleAttr
			// puts the rotate centre on the shape centre.
			get { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_RY); }
			set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_RY, value); }
		}

		#endregion

		#region Member functions

		/// <summary>
		/// Constructor.
		/// </summary>
		public SvgPolygon(SvgDoc doc)
			: base(doc)
		{
			Init();
		}

		/// <summary>
		/// Builds a polygon straight from a points string: it parses the string, applies any
		/// transform and then makes the vertices centre-relative.
		/// </summary>
		public SvgPolygon(SvgDoc doc, string sPoints)
			: base(doc)
		{
			Init();

			this.InitXPos = 0;
			this.InitYPos = 0;

			Points = sPoints;   
			// The vertices are absolute here; GetBoundingRect below moves them around the box
			// centre.
			ParsePointsData(Points);  
			//处理该元素中的Transform数据
			if (Transform.Length > 0) 
			{      
				ParseTransformData(Transform);
			}

			GetBoundingRect(); 
		}

		private void Init()
		{
			// 初始化部分数据成员
			ElementName = "polygon";
			ElementFriendName = "多边形";
			ElementType = SvgElement.SvgElementType.typePolygon;

			// 初始化SvgMoveToPoint所需指针
			pointArray = null;
			pointArray0 = null;
			pointFillArray = null;

			initLink();

			// 初始化多边形的特有属性
			AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_Points, "");
			// The empty defaults let FinishEleAttr tell whether a rotate centre was loaded.
			AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_RX, "");
			AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_RY, "");
		}

		/// <summary>
		/// 根据多边形顶点数组生成当前多边形的Path。
		/// </summary>
		protected virtual void SetConcreteShapePath()
		{
			// The path closes back to the first vertex, so the points need no repeated end point.
			// With a null or empty vertex array the index access throws and is caught, which
			// leaves the path empty after Reset, so nothing is drawn.
			try
			{	
				m_gpConcretePath.Reset();

				m_gpConcretePath.MoveTo(pointArray[0].X,pointArray[0].Y);
				for(int i=1;i<pointArray.Length;i++)
				{
					m_gpConcretePath.LineTo(pointArray[i].X,pointArray[i].Y);
				}
				m_gpConcretePath.LineTo(pointArray[0].X,pointArray[0].Y);
			}
			catch (Exception)
			{        
			}
		}
        #endregion

		public override void DrawShape(Canvas g)
		{
			PrepareTransformAndPainter(g);
			
			SetConcreteShapePath();

			// A transparent fill draws only the outline. Otherwise the fill is painted first and
			// the stroke is drawn over it, so the border stays on top. Each pass takes its alpha
			// from its own opacity field and its RGB from the matching colour.
			if (this.Fill == Color.Transparent)
			{
				painter.SetARGB(this.m_nStrokeOpacity,
					this.Stroke.R, this.Stroke.G, this.Stroke.B);
				painter.StrokeWidth = this.m_nStrokeWidth;
				painter.SetStyle(Paint.Style.Stroke);

				g.DrawPath(m_gpConcretePath, painter);
			}
			else
			{
				painter.SetARGB(this.m_nFillOpacity,
					this.Fill.R, this.Fill.G, this.Fill.B);
				painter.StrokeWidth = this.m_nStrokeWidth;
				painter.SetStyle(Paint.Style.Fill);

				g.DrawPath(m_gpConcretePath, painter);

				painter.SetARGB(this.m_nStrokeOpacity,
					this.Stroke.R, this.Stroke.G, this.Stroke.B);
				painter.StrokeWidth = this.m_nStrokeWidth;
				painter.SetStyle(Paint.Style.Stroke);

				g.DrawPath(m_gpConcretePath, painter);
			}

			//绘制选中状态的标志记号；
			//此时图元的几何中心应该已经位于画布的坐标原点上；
			if (this.Selected)
			{
				// Passing false draws the handles under the transform already on the canvas,
				// before the single Restore below.
				DrawSelectedMark(g,false);
			}

			g.Restore();
		}

		/// <summary>
		/// 绘制制图状态时选择就绪或者被选中状态标志；
        /// 此时应该已经位于画布坐标原点上；
        /// bTransform表示是否需要先启用transform功能
		/// </summary>
		public override void DrawSelectedMark(Canvas g, bool bTransform)
		{
			base.DrawSelectedMark(g, bTransform);
			
			if (this.Selected)
			{
				// With bTransform true the mark is drawn on its own, so it sets up the transform
				// and restores the canvas afterwards; with false the caller's canvas already holds
				// the transform.
				if (bTransform)
				{
					PrepareTransformAndPainter(g);
				}
				else
				{
					PreparePainter();
				}

				painter.Color = Android.Graphics.Color.Blue;
				painter.SetStyle(Paint.Style.Fill);
								
				PointF ptf;
				for (int i = 0; i < pointArray.Length; i++ )
				{
					ptf = pointArray[i];
					// The vertices are stored unmirrored, so each handle is mirrored the same way
					// the shape is drawn.
					if (m_bHorizFlipped)
					{
						ptf.X = -ptf.X;
					}
					if (m_bVertFlipped)
					{
						ptf.Y = -ptf.Y;
					}

					// DrawRect takes left, top, right and bottom, so each handle is a DragSize
					// square centred on the vertex; for a vertex at (10, 0) it spans x 1..19 and y
					// -9..9.
					g.DrawRect(ptf.X - (DragSize / 2), ptf.Y - (DragSize / 2),
							ptf.X + (DragSize / 2), ptf.Y + (DragSize / 2),
							painter);
				}

				if (bTransform)
				{
					g.Restore();
				}
			}
		}

		/// <summary>
		/// 只是物理上进行热点的移动，这时的坐标距离真正的坐标还有一定距离；
		/// </summary>
		/// <returns></returns>
		public override bool SvgMoveHotPoint(PointF point, bool bTranslated)
		{
			PointF ptf = point;
			// A page point is first made relative to the centre; with bTranslated true, as Replay
			// passes it, the point is taken as already relative.
			if (!bTranslated)
			{
				ptf = this.TranslatePointToCenter(point);
			}

            // The mirror is taken off so the stored vertex stays unmirrored, as DrawSelectedMark
            // and SearchPoint expect.
            if (this.IsHorizFliped)
            {
                ptf.X = -ptf.X;
            }
            if (this.IsVertFliped)
            {
                ptf.Y = -ptf.Y;
            }

			this.pointArray[this.m_iHotPtIndex].X = ptf.X;
			this.pointArray[this.m_iHotPtIndex].Y = ptf.Y;

			base.SvgMoveHotPoint(point, bTranslated);

			// The bounds and centre are recomputed straight away, so each move ends with the
			// vertices re-centred.
			this.SvgReleaseHotPoint();
			
			return true;
		}

		/// <summary>
		/// 从热点中释放出来。进行制图区域刷新等操作；
		/// </summary>
		/// <returns></returns>
		public override bool SvgReleaseHotPoint()
		{
			//此时点的坐标还是真正位置


			//得到新的图形的外接矩形

			PointF ptf = pointArray[0];			
			// Example: a square (-10,-10),(10,-10),(10,10),(-10,10) with vertex 2 dragged to
			// (30,10) gives a box from x -10 to 30 and y -10 to 10, centre (10,0). Unrotated and
			// unflipped, the shape centre moves 10 in x and the vertices become
			// (-20,-10),(0,-10),(20,10),(-20,10). At least one vertex is needed.
			this.m_rectBounding = new RectangleF(ptf.X, ptf.Y, 0, 0);
			for(int i = 1; i < this.pointArray.Length; i++)
			{
				ptf = this.pointArray[i];
				
				this.m_rectBounding = RectangleF.FromLTRB(
					Math.Min(this.m_rectBounding.Left,ptf.X), 
					Math.Min(this.m_rectBounding.Top,ptf.Y),
					Math.Max(this.m_rectBounding.Right,ptf.X),
					Math.Max(this.m_rectBounding.Bottom,ptf.Y));
			}
			//每个边线占路线宽度的一半，因此要调整外接矩形至少各扩大边线宽度的一半
			this.m_rectBounding.Inflate(m_nStrokeWidth / 2, m_nStrokeWidth / 2);

			//更新图元的宽度和高度，此时是点的实际坐标
			this.WidthValue = m_rectBounding.Width;
			this.HeightValue = m_rectBounding.Height;
			
			// The new size also becomes the baseline, so a later stretch scales from this shape.
			this.WidthValue0 = this.WidthValue;
			this.HeightValue0 = this.HeightValue;

			//保存下来现在的坐标值		
            PointF ptfShift = new PointF();
            // The box centre, mirrored as the shape is drawn.
            float xBox = (m_rectBounding.Left + m_rectBounding.Width / 2) * (IsHorizFliped ? -1 : 1);
            float yBox = (m_rectBounding.Top + m_rectBounding.Height / 2) * (IsVertFliped ? -1 : 1);
            // When rotated, the box-centre offset is in the shape's own axes and is turned by
            // RotateAngle before it moves the page centre; at 90 degrees an offset of (10, 0)
            // becomes (0, 10).
            if (Rotated)
            {
                // A rotate centre off the centre is first folded into the centre, as SvgStretch
                // does, since the rotate centre is put on the centre below.
                if (XCenter != XRotateCenter || YCenter != YRotateCenter)
                {
                    this.ResetRotateCenter();
                }
                // Turned by the angle into page axes, as the shape is drawn.
                ptfShift.X = (float)(xBox * Math.Cos(RotateAngle * Math.PI / 180) - yBox * Math.Sin(RotateAngle * Math.PI / 180));
                ptfShift.Y = (float)(yBox * Math.Cos(RotateAngle * Math.PI / 180) + xBox * Math.Sin(RotateAngle * Math.PI / 180));
            }
            else
            {
                ptfShift.X = xBox;
                ptfShift.Y = yBox;
            }

            // The vertices are centre-relative, so the box centre is the offset that the moved
            // vertex caused. The shape centre is moved by that amount on the page.
            XRealCenter += ptfShift.X;
            YRealCenter += ptfShift.Y;
            XCenter += ptfShift.X;
            YCenter += ptfShift.Y;

			//几何中心的位移量，翻转时方向相反
			float xShift = xBox;
			float yShift = yBox;
			// Mirroring again undoes the mirror already in xBox and yBox, so the vertices shift by
			// the unmirrored box centre in their stored axes.
			if (IsHorizFliped)
			{
				xShift = -xShift;
			}
			if (IsVertFliped)
			{
				yShift = -yShift;
			}

			XCenter0 = XCenter;
			YCenter0 = YCenter;
			// The rotate centre is put on the new centre, and the same value goes into its
			// baseline.
			XRotateCenter = XCenter;
			YRotateCenter = YCenter;
            XRotateCenter0 = XCenter;
            YRotateCenter0 = YCenter;
			
			// The vertices are shifted by the box centre in their own axes, so on screen they stay
			// where they were while being re-expressed around the new centre.
			for(int i = 0; i < pointArray.Length; i++)
			{
				//点随几何中心的位移反向移动
				pointArray0[i].X -= xShift;
				pointArray0[i].Y -= yShift;

				pointArray[i].X -= xShift;
				pointArray[i].Y -= yShift;
			}

			//刷新制图区域
			OnBoundingUpdated(-WidthValue/2, -HeightValue/2, WidthValue, HeightValue);

			//置当前动作状态为空；
			return base.SvgReleaseHotPoint();
		}

		/// <summary>
		/// 根据在制图画布上的鼠标位置更新多边形的几何中心位置和宽度高度；
		/// 此时多边形的几何中心位于（xRealCenter，yRealCenter）点上，具有width和height的数值；
		/// </summary>
		/// <returns></returns>
		public override bool SvgStretchInit(PointF point)
		{
			// Used while a new polygon is drawn: the press point (InitXPos, InitYPos) and this
			// point span the box. For example, InitXPos 100 and a point at x 160 give width 60 and
			// centre x 130. A drag of under one unit on either axis is rejected.
			m_ptInitStretchCurrent = point;
			PointF ptf = point;

			float xWidth = Math.Abs(ptf.X - this.InitXPos);
			float yHeight = Math.Abs(ptf.Y - this.InitYPos);
			if (Math.Abs(xWidth) < 1 || Math.Abs(yHeight) < 1)
			{
				return false;
			}

			//移动几何中心和旋转中心的坐标
			XCenter = (ptf.X + InitXPos) / 2;
			YCenter = (ptf.Y + InitYPos) / 2;
			XRotateCenter = XCenter;
			YRotateCenter = YCenter;

			//移动宽度和高度
			WidthValue = xWidth ;
			HeightValue = yHeight ;

			// Scaling the baseline vertices by the ratio of new size to baseline size fits them
			// into the box; with baseline width 20 and new width 60, a vertex at x -10 goes to
			// -30.
			float xRatio = WidthValue / WidthValue0;
			float yRatio = HeightValue / HeightValue0;
			float x = 0, y = 0;

			//得到新的点的坐标
			for(int i = 0; i < pointArray.Length; i++)
			{
				x = xRatio*pointArray0[i].X;
				y = yRatio*pointArray0[i].Y;
				pointArray[i] = new PointF(x, y);
			}

			this.OnBoundingUpdated(-WidthValue / 2, -HeightValue / 2, WidthValue, HeightValue);
			
			return true;
		}

		/// <summary>
		/// 手拖当前图形时，刷新当前状态值；
		/// 此时当前状态值还记录在类成员的相关数据结构中；
		/// </summary>
		/// <returns></returns>
		public override bool SvgStretch(PointF point)
		{
			if (!base.SvgStretch(point))
			{
				return false;
			}

            // A rotate centre away from the centre is folded in first, so the stretch starts from
            // a matching pair.
            if (this.XCenter != this.XRotateCenter || this.YCenter != this.YRotateCenter)
            {
                this.ResetRotateCenter();
            }

			PointF ptf = this.TranslatePointToCenter(point);
            if (ptf.X < 25 || ptf.Y < 25)
            {
                return false;
            }

			//偏移0.5个坐标以使鼠标图标的箭头尖端保持不动；
			float x_offset = ptf.X - WidthValue0 / 2;
			float y_offset = ptf.Y - HeightValue0 / 2;

			//改变后的宽度和高度
			float width_new = WidthValue0 + x_offset;
			float height_new = HeightValue0 + y_offset;

            //宽度和高度不能为负值
            if (ptf.X < -WidthValue0 / 2 + 1 || ptf.Y < -HeightValue0 / 2 + 1)
            {
                return false;
            }

			float newXOffset = 0, newYOffset = 0;

			//首先需要找到鼠标拖动点的真正坐标
			if (this.Rotated)
			{
				// The offset is turned by the baseline angle into page axes before it moves the
				// centre.
				double newX0 = x_offset * Math.Cos(RotateAngle0 * Math.PI / 180)
					- y_offset * Math.Sin(RotateAngle0 * Math.PI / 180);
				double newY0 = y_offset * Math.Cos(RotateAngle0 * Math.PI / 180)
					+ x_offset * Math.Sin(RotateAngle0 * Math.PI / 180);
				newXOffset = (float)newX0;
				newYOffset = (float)newY0;
			}
			else
			{
				newXOffset = x_offset;
				newYOffset = y_offset;
			}
			
			//计算几何中心的新坐标
			float xc_new = XCenter0 + newXOffset / 2;
			float yc_new = YCenter0 + newYOffset / 2;
			
			//计算旋转中心的新坐标
			float xRC_new = 0, yRC_new = 0;

			if (this.Rotated)
			{
				xRC_new = this.XRotateCenter0 + newXOffset / 2;
				yRC_new = this.YRotateCenter0 + newYOffset / 2;
			}
			else
			{
				xRC_new = xc_new;
				yRC_new = yc_new;
			}
			
			//对数据成员而不是绘图对象的属性进行改变，以后根据需要修改具体的绘图对象
			//拖动后的新图元的几何属性
			XCenter = xc_new;
			YCenter = yc_new;

			XRotateCenter = xRC_new;
			YRotateCenter = yRC_new;

			//拖动后的新图元的物理属性
			WidthValue = width_new;
			HeightValue = height_new;

			// The vertices are taken from the baseline copy and scaled by the size ratio.
			float xRatio = WidthValue / WidthValue0;
			float yRatio = HeightValue / HeightValue0;
			float x = 0, y = 0;

			//得到新的点的坐标
			for(int i = 0; i < this.pointArray.Length; i++)
			{
				x = xRatio * this.pointArray0[i].X;
				y = yRatio * this.pointArray0[i].Y;
				this.pointArray[i] = new PointF(x, y);
			}

			//通知文档在制图区域更新当前图形
			this.OnBoundingUpdated(-WidthValue / 2, -HeightValue / 2, WidthValue, HeightValue);

			//记录操作步骤
			this.SvgEnd();

			// SvgEnd has already committed this step, so the next call measures the pointer
			// against this shape as the new baseline.
			return true;
		}
		
		/// <summary>
		/// 代码控制当前图形的大小
		/// 此时当前状态值还记录在类成员的相关数据结构中；
		/// </summary>
		/// <returns></returns>
		public override bool SvgStretch0(double dXref, double dYref)
		{
			// Resizes by factors from code and refuses any result over 4000 on either axis. For
			// example, baseline width 50 and dXref 2 give width 100, and every vertex x is
			// doubled.
			if (WidthValue0*dXref > 4000 || HeightValue0*dYref > 4000)
			{
				return false;
			}

			this.WidthValue0 = this.WidthValue = (float)(this.WidthValue0 * dXref);
			this.HeightValue0 = this.HeightValue = (float)(this.HeightValue0 * dYref);
			// The drawn size is kept at no less than 2 plus the stroke width, while the baselines
			// keep the unclamped product.
			if (WidthValue < 2 + m_nStrokeWidth)
			{
				WidthValue = 2 + m_nStrokeWidth;
			}
			if (HeightValue < 2 + m_nStrokeWidth)
			{
				HeightValue = 2 + m_nStrokeWidth;
			}

			float x = 0, y = 0;

			//得到新的点的坐标
			for(int i = 0; i < this.pointArray.Length; i++)
			{
				x = (float)(dXref * this.pointArray0[i].X);
				y = (float)(dYref * this.pointArray0[i].Y);
				this.pointArray[i] = new PointF(x, y);
			}

            // The scaled vertices become the baseline, so the next factor applies to this result.
            Array.Copy(this.pointArray, this.pointArray0, pointArray.Length);

			this.OnBoundingUpdated(-WidthValue / 2, -HeightValue / 2, WidthValue, HeightValue);

			return true;
		}

		/// <summary>
		/// 根据属性值初始化多边形的点集合 
		/// </summary>
		/// <param name="sPoints"></param>
		public void ParsePointsData(string sPoints)
		{
			// The numbers are separated by commas or white space, as in "x,y x,y" or "x y x y",
			// and taken two at a time; an odd last number is left out. An empty or blank string
			// gives zero-length arrays.
			string[] points = sPoints.Split(PointsSeparators, StringSplitOptions.RemoveEmptyEntries);	// 分割出每个坐标值
			ArrayList arr = new ArrayList();							// 定义动态数组管理每个点对象
			for (int i = 0; i + 1 < points.Length; i += 2)
			{
				string x = points[i];									// 坐标对的x, y值
				string y = points[i + 1];

				float xf = SvgDoc.ParseFloat(x, SvgElement.localFormatProvider);
				float yf = SvgDoc.ParseFloat(y, SvgElement.localFormatProvider);

				PointF ptf = new PointF(xf, yf);						// 初始化一个点对象
				arr.Add(ptf);												// 将创建的点对象添加到动态数组中
			}

			int iLength = arr.Count;
			pointArray = new PointF[iLength];
			pointArray0 = new PointF[iLength];
			pointFillArray = new PointF[iLength];
			for(int i = 0; i < iLength; i++)
			{
				pointArray[i] = (PointF)arr[i];
				// PointF is a struct, so this copy is by value and the two arrays change
				// independently.
				pointArray0[i] = pointArray[i];
			}
		}

		/// <summary>
		/// 获得点数组中的边界点
		/// </summary>
		public void GetBoundingRect()
		{
			// Empty input leaves the size, centre and bounds untouched.
			if(pointArray.Length == 0)
			{
				return;
			}

			PointF ptf = pointArray[0];
			// Example: (0,0),(20,0),(20,10) give a box from x 0 to 20 and y 0 to 10 with centre
			// (10,5), so the vertices become (-10,-5),(10,-5),(10,5). No stroke width is added
			// here.
			m_rectBounding = new RectangleF(ptf.X, ptf.Y, 0, 0);
			for(int i = 1; i < pointArray.Length; i++)
			{
				ptf = pointArray[i];
				m_rectBounding = RectangleF.FromLTRB(
					Math.Min(m_rectBounding.Left,ptf.X), 
					Math.Min(m_rectBounding.Top,ptf.Y),
					Math.Max(m_rectBounding.Right,ptf.X),
					Math.Max(m_rectBounding.Bottom,ptf.Y));
			}

			WidthValue = m_rectBounding.Width;
			HeightValue = m_rectBounding.Height;
			
			WidthValue0 = WidthValue;
			HeightValue0 = HeightValue;

			XCenter = m_rectBounding.Left + m_rectBounding.Width / 2;
			YCenter = m_rectBounding.Top + m_rectBounding.Height / 2;
			XCenter0 = XCenter;
			YCenter0 = YCenter;

			for(int i = 0; i < pointArray.Length; i++)
			{
				pointArray0[i].X = pointArray0[i].X - XCenter0;
				pointArray0[i].Y = pointArray0[i].Y - YCenter0;

				pointArray[i].X = pointArray[i].X - XCenter;
				pointArray[i].Y = pointArray[i].Y - YCenter;
            }

            // A rotate centre of exactly (0,0) is taken as unset and placed on the centre; any
            // other rotate centre is kept.
            if (XRotateCenter == 0 && YRotateCenter == 0)
            {
                this.XRotateCenter = this.XCenter;
                this.YRotateCenter = this.YCenter;

                this.XRotateCenter0 = XRotateCenter;
                this.YRotateCenter0 = YRotateCenter;
            }

            OnBoundingUpdated(-WidthValue / 2, -HeightValue / 2, WidthValue, HeightValue);
		}

		public override bool SvgScale(float scaleX, float scaleY)
		{
			// The centre, the rotate centre, the size and the centre-relative vertices are scaled,
			// so the whole shape scales about the page origin.
			XCenter *= scaleX;
			YCenter *= scaleY;
			XRotateCenter *= scaleX;
			YRotateCenter *= scaleY;

			WidthValue *= scaleX;
			HeightValue *= scaleY;
			for (int i = 0; i < pointArray.Length; i++)
			{
				pointArray[i].X *= scaleX;
				pointArray[i].Y *= scaleY;
			}

			// SvgEnd commits the scaled values as baselines and rewrites the points text.
			this.SvgEnd();
			return true;
		}

		public override bool SvgEnd()
		{	
			// Commits the current geometry as the baseline for the next edit; the stretch and
			// scale methods end here.
			XCenter0 = XCenter;
			YCenter0 = YCenter;

			XRotateCenter0 = XRotateCenter;
			YRotateCenter0 = YRotateCenter;

			RotateAngle0 = RotateAngle;

			WidthValue0 = WidthValue;
			HeightValue0 = HeightValue;

            // RX and RY store the rotate centre, not radii.
            this.RX = XRotateCenter.ToString("f2", SvgElement.localFormatProvider);
            this.RY = YRotateCenter.ToString("f2", SvgElement.localFormatProvider);

			for(int i = 0; i < pointArray.Length; i++)
			{
				pointArray0[i] = pointArray[i];
			}

			//get the string for shape data
			float x_float = 0;
			float y_float = 0;
			string sPoints = "";
			for(int i = 0; i < pointArray.Length; i++)
			{		
				// The points are written in page coordinates: vertex (-10,-5) with centre (10,5)
				// becomes "0.00,0.00", the pairs are joined by spaces and the trailing space is
				// trimmed.
				x_float = pointArray[i].X + XCenter;
				y_float = pointArray[i].Y + YCenter;
				sPoints += x_float.ToString("f2", SvgElement.localFormatProvider) + "," + 
					y_float.ToString("f2", SvgElement.localFormatProvider) + " ";
			}
			sPoints = sPoints.Trim();
			this.Points = sPoints;

			SetTransformData();
			
			base.SvgEnd();

			return true;
		}

		public override void FinishEleAttr ()
		{
			// Runs once the attribute text is set, whether by loading or through
			// SetModifiableAttributes, and rebuilds the geometry from that text.
			base.FinishEleAttr ();

			ParsePointsData(this.Points);
			ParseTransformData(this.Transform);
			
			// Non-empty RX and RY set the rotate centre directly.
			if (this.RX.Length > 0)
			{
				this.XRotateCenter = SvgDoc.ParseFloat(RX, SvgElement.localFormatProvider);
			}
			if (this.RY.Length > 0)
			{
				this.YRotateCenter = SvgDoc.ParseFloat(RY, SvgElement.localFormatProvider);
			}
			
            // With the root's convert flag set, each x is scaled by xRatio and moved by m_nXDiff
            // times (xRatio - 1), and each y is scaled only by yRatio; with xRatio 2 and m_nXDiff
            // 10, x becomes 2x + 10. The vertices are still absolute at this point.
            if (m_doc.GetSvgRoot().m_bConvert)
            {
                float x_float = 0;
                float y_float = 0;

                float xRatio = m_doc.GetSvgRoot().m_nXRatio;
                float yRatio = m_doc.GetSvgRoot().m_nYRatio;

                XRotateCenter = XRotateCenter * xRatio + (m_nXDiff * xRatio - m_nXDiff);
                YRotateCenter = YRotateCenter * yRatio;

                for (int i = 0; i < pointArray.Length; i++)
                {
                    pointArray[i].X = pointArray[i].X * xRatio + (m_nXDiff * xRatio - m_nXDiff);
                    pointArray[i].Y = pointArray[i].Y * yRatio;
                    pointArray0[i].X = pointArray0[i].X * xRatio + (m_nXDiff * xRatio - m_nXDiff);
                    pointArray0[i].Y = pointArray0[i].Y * yRatio;

                }

                RX = XRotateCenter.ToString("f2", SvgElement.localFormatProvider);
                RY = YRotateCenter.ToString("f2", SvgElement.localFormatProvider);

                for (int i = 0; i < pointArray.Length; i++)
                {
                    pointArray0[i] = pointArray[i];
                }

                //Set Points attribute
                x_float = 0;
                y_float = 0;
                string sPoints = "";
                for (int i = 0; i < pointArray.Length; i++)
                {
                    x_float = pointArray[i].X + XCenter;
                    y_float = pointArray[i].Y + YCenter;
                    sPoints += x_float.ToString("f2", SvgElement.localFormatProvider) + "," + 
					    y_float.ToString("f2", SvgElement.localFormatProvider) + " ";
                }
                sPoints = sPoints.Trim();
                this.Points = sPoints;
			
                this.XRotateCenter0 = XRotateCenter;
                this.YRotateCenter0 = YRotateCenter;
                this.RotateAngle0 = RotateAngle;

                SetTransformData();
            }

			// The vertices become centre-relative only now, after any conversion.
			GetBoundingRect();

			// With no stored rotate centre, it defaults to the shape centre and is written back.
			if (RX.Length == 0 && RY.Length == 0)
			{
				XRotateCenter = XCenter;
				YRotateCenter = YCenter;

				RX = XRotateCenter.ToString("f2", SvgElement.localFormatProvider);
				RY = YRotateCenter.ToString("f2", SvgElement.localFormatProvider);
			}
		}

		/// <summary>
		/// 多边形被选中后热点改变时，通过该函数判断当前点的状态
		/// </summary>
		public override SvgElement.PointPosition SearchPoint(PointF point)
		{
			// 如果图形被选中
			if (this.Selected)
			{
				// When the shape is selected, a press inside a 72-unit square around a mirrored
				// vertex grabs that vertex. The vertices are tested in order, so the first one in
				// range wins; if none is in range, the base test decides.
				PointF ptCenter = TranslatePointToCenter(point);
				PointF ptf;
				for (int i = 0; i < pointArray.Length; i++)
				{
					ptf = pointArray[i];
					if (m_bHorizFlipped)
					{
						ptf.X = -ptf.X;
					}
					if (m_bVertFlipped)
					{
						ptf.Y = -ptf.Y;
					}

					RectangleF recf = new RectangleF(ptf.X - DragSize * 2, ptf.Y - DragSize * 2, DragSize * 4, DragSize * 4);
					if (recf.Contains(ptCenter))
					{
						m_iHotPtIndex = i;
						return PointPosition.ppSelect;
					}
				}

				return base.SearchPoint(point);
			}


			// When the shape is not selected, the base test runs first, and for a filled shape its
			// answer is final. An unfilled shape is also hit within 8 units of an edge.
			SvgElement.PointPosition PP = base.SearchPoint(point);
			if (PP != SvgElement.PointPosition.ppUndefined || Fill != Color.Transparent)
				return PP;

			PointF pto = TranslatePointToCenter(point);
			// The vertices are drawn mirrored, so the point is mirrored back to meet them.
			if (m_bHorizFlipped)
			{
				pto.X = -pto.X;
			}
			if (m_bVertFlipped)
			{
				pto.Y = -pto.Y;
			}
			// Each edge from vertex i to i+1 uses the perpendicular distance from the point to the
			// line through both vertices, which is the cross product over the edge length. For an
			// edge from (0,0) to (10,0), a point at (5,6) is 6 away and selects. Zero-length edges
			// are skipped.
			for (int i = 0; i < pointArray.Length - 1; i++)
			{
				// 计算直线斜率k
				float xc = pointArray[i + 1].X - pointArray[i].X;
				float yc = pointArray[i + 1].Y - pointArray[i].Y;
				// 判断是否是一条直线
				if (xc == 0 && yc == 0)
				{
					continue;
				}
				// 计算鼠标移到的点到当前线的距离
				float d = (float)Math.Sqrt(xc * xc + yc * yc);
				if (Math.Abs(Math.Abs(yc * pto.X - xc * pto.Y + pointArray[i].Y * pointArray[i + 1].X - pointArray[i].X * pointArray[i + 1].Y) / d) < 8)
				{
					return PointPosition.ppSelect;
				}
			}
			// 处理首尾相接的直线
			int iLength = pointArray.Length;
			// The closing edge, from the last vertex back to the first, is tested the same way.
			float xcont = pointArray[0].X - pointArray[iLength - 1].X;
			float ycont = pointArray[0].Y - pointArray[iLength - 1].Y;
			float dcont = (float)Math.Sqrt(xcont * xcont + ycont * ycont);
			if (Math.Abs(Math.Abs(
				ycont * pto.X - xcont * pto.Y + pointArray[iLength - 1].Y * pointArray[0].X - pointArray[iLength - 1].X * pointArray[0].Y) / dcont) < 8)
			{
				return PointPosition.ppSelect;
			}

			return PointPosition.ppUndefined;
		}

		public override string GetModifiableAttributes()
		{
			// Serialises as "transform:points:rx ry fill stroke width"; the fill is the
			// transparent colour's name or an ARGB integer, and SetModifiableAttributes reads the
			// same layout.
			String atts = Transform;
			atts += ":";
			atts += this.Points;

			atts += ":";
			atts += this.RX + " ";
			atts += this.RY + " ";
			
			if (this.Fill == Color.Transparent)
			{
				atts += Color.Transparent.Name + " ";
			}
			else
			{
				atts += this.Fill.ToArgb().ToString() + " ";
			}
			
			atts += this.Stroke.ToArgb().ToString() + " ";

			atts += this.StrokeWidth.ToString(SvgElement.localFormatProvider);

			return atts;
		}

		public override void SetModifiableAttributes(string attr)
		{
			// The text needs exactly three colon-separated parts and at least five space-separated
			// values in the last part. Failing the first check returns with nothing changed;
			// failing the second returns with the transform and points already set.
			string[] attrs = attr.Split(':');
			if (attrs.Length != 3)
			{
				return;
			}

			ParseTransformData(attrs[0]);
			this.Transform = attrs[0];

			this.Points = attrs[1];

			string[] atts = attrs[2].Split(' ');
			if (atts.Length < 5)
			{
				return;
			}
			this.RX = atts[0];
			this.RY = atts[1];

			if (atts[2].StartsWith(Color.Transparent.Name))
			{
				this.Fill = Color.Transparent;
			}
			else
			{
				this.Fill = Color.FromArgb(int.Parse(atts[2]));
			}
			
			this.Stroke = Color.FromArgb(int.Parse(atts[3]));
				
			this.StrokeWidth = SvgDoc.ParseFloat(atts[4], SvgElement.localFormatProvider);

			// FinishEleAttr rebuilds the vertices, centre and rotate centre from the new text.
			this.FinishEleAttr();
		}

		/// <summary>
		/// 获取当前操作；
		/// </summary>
		/// <returns></returns>
		public override SvgOperation GetOperation(SvgOperationManager.OperationType type)
		{
			// The base builds the record first, and the switch replaces it with a typed record
			// that holds what Replay needs, such as the hot vertex index and its centre-relative,
			// unmirrored position.
			SvgOperation operRet = base.GetOperation(type);
			if (type == SvgOperationManager.OperationType.OperationType_Undefined)
			{
				return operRet;
			}

			switch (type)
			{
				case SvgOperationManager.OperationType.OperationType_Create :
					SvgOperationCreate operCreate;
					operCreate = new SvgOperationCreate(type, this);
					operCreate.ptInitStretch = this.m_ptInitStretchCurrent;

					operRet = operCreate;
					break;
				case SvgOperationManager.OperationType.OperationType_Move :
					SvgOperationMove operMove;
					operMove = new SvgOperationMove(type, this);
					operMove.XCenter = XCenter;
					operMove.YCenter = YCenter;

					operRet = operMove;
					break;
				case SvgOperationManager.OperationType.OperationType_Rotate :
					SvgOperationRotate operRotate;
					operRotate = new SvgOperationRotate(type, this);
					operRotate.RotateAngle = RotateAngle;

					operRet = operRotate;
					break;
				case SvgOperationManager.OperationType.OperationType_Stretch :
					SvgOperationStretch operStretch;
					operStretch = new SvgOperationStretch(type, this);
					operStretch.point = this.m_ptStretchCurrent;

					operRet = operStretch;
					break;
				case SvgOperationManager.OperationType.OperationType_HotpointMove:
					SvgOperationHotpointMove operHotpointMove;
					operHotpointMove = new SvgOperationHotpointMove(type, this);
					operHotpointMove.m_nIndexOfPoint = this.m_iHotPtIndex;
					operHotpointMove.m_ptHotpoint = this.pointArray[this.m_iHotPtIndex];
					
					operRet = operHotpointMove;
					break;
			}

			return operRet;
		}

		/// <summary>
		/// 重新执行操作
		/// </summary>
		/// <param name="oper"></param>
		public override void Replay(SvgOperation oper)
		{
			SvgOperationManager.OperationType type = oper.operationtype;
			switch (type)
			{
				case SvgOperationManager.OperationType.OperationType_Create :
					base.Replay(oper);
					SvgOperationCreate operCreate = (SvgOperationCreate)oper;
					// Create redoes the first stretch from the recorded point and commits it.
					m_ptInitStretchCurrent = operCreate.ptInitStretch;
					this.SvgStretchInit(m_ptInitStretchCurrent);
					this.SvgEnd();
					break;
				case SvgOperationManager.OperationType.OperationType_HotpointMove:
					SvgOperationHotpointMove operHotpointMove = (SvgOperationHotpointMove)oper;
					this.m_iHotPtIndex = operHotpointMove.m_nIndexOfPoint;
					// Passing true skips the translation to centre-relative coordinates, because
					// the recorded point is already centre-relative. It is stored unmirrored, so it
					// is mirrored as drawn for SvgMoveHotPoint to take the mirror off again.
					PointF ptHotpoint = operHotpointMove.m_ptHotpoint;
					if (this.IsHorizFliped)
					{
						ptHotpoint.X = -ptHotpoint.X;
					}
					if (this.IsVertFliped)
					{
						ptHotpoint.Y = -ptHotpoint.Y;
					}
					this.SvgMoveHotPoint(ptHotpoint, true);
					break;
				default :
					base.Replay(oper);
					break;
			}

			return;
		}
	}
}
