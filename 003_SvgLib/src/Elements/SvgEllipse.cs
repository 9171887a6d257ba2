/*
 * Models an SVG ellipse that keeps two copies of its geometry: string attributes (CX, CY, Width,
 * Height, RX, RY) in the element's attribute store, and float fields that the drawing and editing
 * code uses. FinishEleAttr and the full constructor parse the strings into the floats. The edit
 * methods SvgStretchInit, SvgStretch, SvgStretch0 and SvgScale change the current floats, working
 * from baseline "0" fields. SvgEnd commits an edit by copying the current values into those
 * baselines and writing them back as two-decimal strings. GetOperation and Replay record and
 * rebuild edits, and Get/SetModifiableAttributes pack the attributes into one string.
 */
using System;
using Android.Graphics;
using Android.Text;
using SvgLib.Framework;
using System.ComponentModel;
using System.Drawing;
using Rectangle = System.Drawing.Rectangle;
using Color = System.Drawing.Color;
using PointF = System.Drawing.PointF;

namespace SvgLib.Elements
{
	/// <summary>
	/// Summary description for SvgEllipse.
	/// </summary>
	public class SvgEllipse : SvgBasicShape
	{
		#region attribute

		/// <summary>
		/// Each of these six properties reads and writes the attribute registered for it in Init.
		/// The float fields are the live geometry; they are refreshed from these strings only by
		/// parsing.
		/// </summary>
		[Category("(Specific)")]
		[Browsable(false)]
		[Description("The x-axis coordinate of the center of the ellipse.")]
		public string CX
		{
			get { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_CX); }
			set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_CX, value); }
		}

		[Category("(Specific)")]
		[Browsable(false)]
		[Description("The y-axis coordinate of the center of the ellipse.")]
		public string CY
		{
			get { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_CY); }
			set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_CY, value); }
		}

		[Category("(Specific)")]
		[Browsable(false)]
		[Description("Width of the element. A value of zero disables rendering of the element.")]
		public string Width
		{
			get { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_Width); }
			set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Width, value); }
		}

		[Category("(Specific)")]
		[Browsable(false)]
		[Description("Height of the element. A value of zero disables rendering of the element.")]
		public string Height
		{
			get { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_Height); }
			set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Height, value); }
		}

		/// <summary>
		/// SvgEnd writes the rotation centre's x here, and FinishEleAttr reads it back into
		/// XRotateCenter. It is read as a radius only when Width and Height are both empty.
		/// </summary>
		[Category("(Specific)")]
		[Browsable(false)]
		[Description("The x-axis radius of the ellipse.")]
		public string RX
		{
			get { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_RX); }
			set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_RX, value); }
		}

		[Category("(Specific)")]
		[Browsable(false)]
		[Description("The y-axis radius of the ellipse.")]
		public string RY
		{
			get { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_RY); }
			set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_RY, value); }
		}
		#endregion


		#region Constructor
		/// <summary>
		/// SvgEllipse
		/// </summary>
		public SvgEllipse(SvgDoc doc)
			: base(doc)
		{
			// Init registers the attributes that the property accessors rely on.
			this.Init();
		}

		/// <summary>
		/// SvgEllipse
		/// </summary>
		public SvgEllipse(SvgDoc doc, string sCX, string sCY, string sWidth, string sHeight)
			: base(doc)
		{
			// Init must run first so that the attributes exist before the setters and the Length
			// checks below.
			this.Init();

			CX = sCX;
			CY = sCY;
			Width = sWidth;
			Height = sHeight;
			// An empty string skips parsing and leaves the float field at its current value.
			if (CX.Length > 0)
				XCenter = SvgDoc.ParseFloat(CX, SvgElement.localFormatProvider);
			if (CY.Length > 0)
				YCenter = SvgDoc.ParseFloat(CY, SvgElement.localFormatProvider);
			if (Width.Length > 0)
				WidthValue = SvgDoc.ParseFloat(Width, SvgElement.localFormatProvider);
			if (Height.Length > 0)
				HeightValue = SvgDoc.ParseFloat(Height, SvgElement.localFormatProvider);
			// The rotation centre is the centre.
			XRotateCenter = XCenter;
			YRotateCenter = YCenter;

			// SvgStretchInit measures the drawn box from (InitXPos, InitYPos), so this anchors
			// that corner at the origin.
			InitXPos = 0;
			InitYPos = 0;
		}

		private void Init()
		{
			ElementName = "ellipse";
			ElementFriendName = "椭圆";
			ElementType = SvgElementType.typeEllipse;
			this.initLink();
			// Every attribute starts as an empty string, which is what the Length > 0 tests treat
			// as "not set".
			AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_CX, "");
			AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_CY, "");
			AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_Width, "");
			AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_Height, "");
			AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_RX, "");
			AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_RY, "");
		}
		#endregion

		#region Rendering...
		/// <summary>
		/// DrawShape
		/// </summary>
		public override void DrawShape(Canvas g)
		{
			// Drawing happens in a frame whose origin is the ellipse centre: each oval rectangle
			// below is symmetric about (0, 0).
			this.PrepareTransformAndPainter(g);

			// A transparent fill means only the outline is drawn.
			if (Fill == Color.Transparent)
			{
				// Draw Outline only.
				SvgElement.painter.SetARGB(m_nStrokeOpacity, Stroke.R, Stroke.G, Stroke.B);
				SvgElement.painter.StrokeWidth = m_nStrokeWidth;
				SvgElement.painter.SetStyle(Paint.Style.Stroke);
				// The rectangle is inset by half the stroke width so the stroke stays inside the
				// Width by Height box. For example, Width 100 with stroke 4 gives left -48 and
				// right 48, and the stroke then covers -50 to 50.
				g.DrawOval(new RectF(-WidthValue / 2 + m_nStrokeWidth / 2, -HeightValue / 2 + m_nStrokeWidth / 2, WidthValue / 2 - m_nStrokeWidth / 2, HeightValue / 2 - m_nStrokeWidth / 2), SvgElement.painter);
			}
			else
			{
				// Draw fill, then outline.
				SvgElement.painter.SetARGB(m_nFillOpacity, Fill.R, Fill.G, Fill.B);
				SvgElement.painter.StrokeWidth = m_nStrokeWidth;
				SvgElement.painter.SetStyle(Paint.Style.Fill);
				g.DrawOval(new RectF(-WidthValue / 2 + m_nStrokeWidth / 2, -HeightValue / 2 + m_nStrokeWidth / 2, WidthValue / 2 - m_nStrokeWidth / 2, HeightValue / 2 - m_nStrokeWidth / 2), SvgElement.painter);

				// The second pass draws the same rectangle in the stroke colour and opacity, so
				// the outline sits on top of the fill.
				SvgElement.painter.SetARGB(m_nStrokeOpacity, Stroke.R, Stroke.G, Stroke.B);
				SvgElement.painter.StrokeWidth = m_nStrokeWidth;
				SvgElement.painter.SetStyle(Paint.Style.Stroke);
				g.DrawOval(new RectF(-WidthValue / 2 + m_nStrokeWidth / 2, -HeightValue / 2 + m_nStrokeWidth / 2, WidthValue / 2 - m_nStrokeWidth / 2, HeightValue / 2 - m_nStrokeWidth / 2), SvgElement.painter);
			}
			// The selection mark is drawn before Restore, so it uses the same transform as the
			// shape.
			if (Selected)
				this.DrawSelectedMark(g, false);
			g.Restore();
		}
		#endregion


		#region Drawing Operation

		/// <summary>
		/// Called when the user begins to draw the ellipse.Using point as the center of body.
		/// </summary>
		/// <param name="point">The mouse point in the control Coordinate.</param>
		/// <returns>Return false if operation can't be finished.</returns>
		public override bool SvgStretchInit(PointF point)
		{
			// The point is kept so that GetOperation can record it for a Create and Replay can
			// feed it back.
			m_ptInitStretchCurrent = point;
			PointF pt = point;
			// The box runs from (InitXPos, InitYPos) to the point in either direction because the
			// offsets are absolute. Less than 1 on either axis is refused. For example, init (0,
			// 0) with point (40, -20) gives centre (20, -10), width 40 and height 20.
			var dXOffset = Math.Abs(pt.X - InitXPos);
			var dYOffset = Math.Abs(pt.Y - InitYPos);
			if (Math.Abs(dXOffset) < 1.0f || Math.Abs(dYOffset) < 1.0f)
				return false;

			XCenter = (pt.X + InitXPos) / 2;
			YCenter = (pt.Y + InitYPos) / 2;
			XRotateCenter = XCenter;
			YRotateCenter = YCenter;
			WidthValue = dXOffset;
			HeightValue = dYOffset;

			// The bounds are given relative to the centre.
			OnBoundingUpdated(-dXOffset / 2, -dYOffset / 2, dXOffset, dYOffset);

			return true;
		}

		/// <summary>
		/// Called when the user stretchs the ellipse.Moving current mouse point to point.
		/// </summary>
		/// <param name="point">The mouse point in the control Coordinate.</param>
		/// <returns>Return false if operation can't be finished.</returns>
		public override bool SvgStretch(PointF point)
		{
			if (!base.SvgStretch(point))
				return false;
			// If the centre and the rotation centre have drifted apart, they are realigned before
			// the point is mapped.
			if ((XCenter != XRotateCenter) || (YCenter != YRotateCenter))
				ResetRotateCenter();
			// The point is mapped into the centred frame. The width grows by how far it lies past
			// the baseline's right edge at WidthValue0/2, and the height by how far past the
			// bottom edge.
			PointF pt = TranslatePointToCenterRaw(point);
			// This refuses any point that would leave a width or height below 1. Width works out
			// as WidthValue0/2 + pt.X, so pt.X must be at least -WidthValue0/2 + 1.
			if ((pt.X < -WidthValue0 / 2 + 1) || (pt.Y < -HeightValue0 / 2 + 1))
				return false;

			// For example, WidthValue0 100 and pt.X 70 give dXOffset 20 and a width of 120.
			var dXOffset = pt.X - WidthValue0 / 2;
			var dYOffset = pt.Y - HeightValue0 / 2;
			WidthValue = WidthValue0 + dXOffset;
			HeightValue = HeightValue0 + dYOffset;

			float newXCenterOffset = 0;
			float newYCenterOffset = 0;

			// The opposite corner stays fixed, so the centre moves by half the growth. When the
			// shape is rotated, that growth is measured along its own axes and is first turned by
			// RotateAngle0 degrees into canvas axes.
			if (Rotated)
			{
				var temp_dX = dXOffset * Math.Cos(RotateAngle0 * Math.PI / 180) -
							 dYOffset * Math.Sin(RotateAngle0 * Math.PI / 180);
				var temp_dY = dYOffset * Math.Cos(RotateAngle0 * Math.PI / 180) +
							 dXOffset * Math.Sin(RotateAngle0 * Math.PI / 180);

				newXCenterOffset = (float)temp_dX;
				newYCenterOffset = (float)temp_dY;
			}
			else
			{
				newXCenterOffset = dXOffset;
				newYCenterOffset = dYOffset;
			}

			// Both centres are computed from their baselines, so repeated calls within one drag do
			// not accumulate. For example, an unrotated dXOffset of 20 moves the centre by 10.
			XCenter = XCenter0 + newXCenterOffset / 2;
			YCenter = YCenter0 + newYCenterOffset / 2;
			XRotateCenter = XRotateCenter0 + newXCenterOffset / 2;
			YRotateCenter = YRotateCenter0 + newYCenterOffset / 2;

			OnBoundingUpdated(-WidthValue / 2, -HeightValue / 2, WidthValue, HeightValue);
			return true;
		}

		public override bool SvgStretch0(double dXref, double dYref)
		{
			// Refuses if either scaled size would exceed 4000. Both the baseline and the current
			// size take the scaled value, but only the current size is then raised to at least 2
			// plus the stroke width. For example, WidthValue0 10, dXref 0.1 and stroke 2 give a
			// baseline of 1 and a WidthValue of 4.
			if (WidthValue0 * dXref > 4000 || HeightValue0 * dYref > 4000)
				return false;
			WidthValue0 = WidthValue = (float)(WidthValue0 * dXref);
			HeightValue0 = HeightValue = (float)(HeightValue0 * dYref);

			if (WidthValue < 2 + m_nStrokeWidth)
				WidthValue = 2 + m_nStrokeWidth;
			if (HeightValue < 2 + m_nStrokeWidth)
				HeightValue = 2 + m_nStrokeWidth;

			OnBoundingUpdated(-WidthValue / 2, -HeightValue / 2, WidthValue, HeightValue);
			return true;
		}

		public override bool SvgScale(float scaleX, float scaleY)
		{
			XCenter *= scaleX;
			YCenter *= scaleY;
			XRotateCenter *= scaleX;
			YRotateCenter *= scaleY;

			// Scales from the committed baseline size, but the centres from their current values.
			WidthValue = WidthValue0 * scaleX;
			HeightValue = HeightValue0 * scaleY;
			// Committing makes the scaled size the new baseline, so a second call scales that
			// result again.
			SvgEnd();
			return true;
		}
		/// <summary>
		/// Called when the user end rotating the ellipse.
		/// </summary>
		/// <returns>Return false if operation can't be finished.</returns>
		public override bool SvgEnd()
		{
			// These baselines are what SvgStretch, SvgStretch0 and SvgScale measure from until the
			// next commit.
			XCenter0 = XCenter;
			YCenter0 = YCenter;
			XRotateCenter0 = XRotateCenter;
			YRotateCenter0 = YRotateCenter;
			RotateAngle0 = RotateAngle;
			WidthValue0 = WidthValue;
			HeightValue0 = HeightValue;

			// Update XML data
			CX = XCenter.ToString("f2", SvgElement.localFormatProvider);
			CY = YCenter.ToString("f2", SvgElement.localFormatProvider);
			Width = WidthValue.ToString("f2", SvgElement.localFormatProvider);
			Height = HeightValue.ToString("f2", SvgElement.localFormatProvider);
			// RX and RY receive the rotation centre, not radii. All values are rounded to two
			// decimals, so reloading gives the rounded numbers.
			RX = XRotateCenter.ToString("f2", SvgElement.localFormatProvider);
			RY = YRotateCenter.ToString("f2", SvgElement.localFormatProvider);
			SetTransformData();

			OnBoundingUpdated(-WidthValue / 2, -HeightValue / 2, WidthValue, HeightValue);

			base.SvgEnd();
			return true;
		}

		public override void FinishEleAttr()
		{
			// The base attributes are finished first, then each non-empty string is parsed.
			base.FinishEleAttr();
			if (CX.Length > 0)
				XCenter = SvgDoc.ParseFloat(CX, SvgElement.localFormatProvider);
			if (CY.Length > 0)
				YCenter = SvgDoc.ParseFloat(CY, SvgElement.localFormatProvider);
			if (Width.Length > 0)
				WidthValue = SvgDoc.ParseFloat(Width, SvgElement.localFormatProvider);
			if (Height.Length > 0)
				HeightValue = SvgDoc.ParseFloat(Height, SvgElement.localFormatProvider);
			if (RX.Length > 0)
				XRotateCenter = SvgDoc.ParseFloat(RX, SvgElement.localFormatProvider);
			if (RY.Length > 0)
				YRotateCenter = SvgDoc.ParseFloat(RY, SvgElement.localFormatProvider);
			// With neither Width nor Height set, RX and RY are taken as radii: the size becomes
			// twice each radius and the rotation centre moves to the centre. For example, radii 30
			// and 20 give a 60 by 40 ellipse.
			if (Width.Length == 0 && Height.Length == 0)
			{
				WidthValue = XRotateCenter * 2;
				HeightValue = YRotateCenter * 2;
				XRotateCenter = XCenter;
				YRotateCenter = YCenter;
			}
			ParseTransformData(Transform);

			// When the root's m_bConvert is set, x values become (x + m_nXDiff) * xRatio -
			// m_nXDiff, and y values and sizes are only scaled. For example, ratio 2 and m_nXDiff
			// 10 turn x 50 into 110. SvgEnd then writes the converted values back to the strings.
			if (m_doc.GetSvgRoot().m_bConvert)
			{
				float xRatio = m_doc.GetSvgRoot().m_nXRatio;
				float yRatio = m_doc.GetSvgRoot().m_nYRatio;

				XCenter = XCenter * xRatio + (SvgElement.m_nXDiff * xRatio - SvgElement.m_nXDiff);
				YCenter = YCenter * yRatio;

				XRotateCenter = XRotateCenter * xRatio + (SvgElement.m_nXDiff * xRatio - SvgElement.m_nXDiff);
				YRotateCenter = YRotateCenter * yRatio;

				WidthValue *= xRatio;
				HeightValue *= yRatio;
				SvgEnd();
			}
			// The centre baselines are set so that the next drag starts from the loaded position.
			XCenter0 = XCenter;
			YCenter0 = YCenter;
			XRotateCenter0 = XRotateCenter;
			YRotateCenter0 = YRotateCenter;

			OnBoundingUpdated(-WidthValue / 2, -HeightValue / 2, WidthValue, HeightValue);
		}
		#endregion

		#region Hit Test
		/// <summary>
		/// Hit Test.
		/// </summary>
		/// <param name="point">The mouse point in the control Coordinate.</param>
		/// <returns>The PointPosition the hit at.</returns>
		public override SvgElement.PointPosition SearchPoint(PointF point)
		{
			// When the element is selected, hit testing is left entirely to the base, which covers
			// its handles.
			if (Selected)
				return base.SearchPoint(point);

			SvgElement.PointPosition pos = base.SearchPoint(point);

			PointF pt = TranslatePointToCenter(point);
			// An unfilled ellipse that the base did not hit counts as hit only near its outline. A
			// filled one returns the base result.
			if ((pos == SvgElement.PointPosition.ppUndefined) && (Fill == Color.Transparent))
			{
				// The band test divides by (half-size - 8), so each side must be larger than 16. At
				// a width of 16 the divisor is zero.
				if (WidthValue > 16 && HeightValue > 16)
				{
					// A hit needs the point to lie outside the ellipse shrunk by 8 on each
					// half-axis and inside the one grown by 8. For example, 100 by 60 with pt (50,
					// 0) gives dis_out 2500/1764 > 1 and dis_in 2500/3364 < 1, so it is selected.
					var dis_out = pt.X * pt.X / ((WidthValue / 2 - 8) * (WidthValue / 2 - 8)) +
						pt.Y * pt.Y / ((HeightValue / 2 - 8) * (HeightValue / 2 - 8));
					var dis_in = pt.X * pt.X / ((WidthValue / 2 + 8) * (WidthValue / 2 + 8)) +
						pt.Y * pt.Y / ((HeightValue / 2 + 8) * (HeightValue / 2 + 8));
					if (dis_out > 1.0f && dis_in < 1.0f)
						return SvgElement.PointPosition.ppSelect;
					else
						return SvgElement.PointPosition.ppUndefined;
				}
				else
				{
					// A small ellipse has no inner edge to the band: the point is a hit anywhere
					// inside the ellipse grown by 8 on each half-axis. E.g. WidthValue 6 and
					// HeightValue 6 with pt (10, 0) gives 100 / 121 < 1, so it hits.
					if (pt.X * pt.X / ((WidthValue / 2 + 8) * (WidthValue / 2 + 8)) + pt.Y * pt.Y / ((HeightValue / 2 + 8) * (HeightValue / 2 + 8)) < 1.0f)
						return SvgElement.PointPosition.ppSelect;
					else
						return SvgElement.PointPosition.ppUndefined;
				}
			}
			return pos;

		}
		#endregion

		#region Operation
		/// <summary>
		/// Get the modifiable attributes of current element.
		/// </summary>
		/// <returns>A string.</returns>
		public override string GetModifiableAttributes()
		{
			// The layout is "transform:CX CY Width Height RX RY strokeArgb strokeWidth fill". The
			// fill is either the transparent colour's name or an ARGB integer, and
			// SetModifiableAttributes parses it in the same order.
			string attr = Transform + ":" +
				CX + " " +
				CY + " " +
				Width + " " +
				Height + " " +
				RX + " " +
				RY + " " +
				Stroke.ToArgb().ToString() + " " +
				StrokeWidth.ToString(SvgElement.localFormatProvider) + " ";
			if (Fill == Color.Transparent)
				attr += Color.Transparent.Name;
			else
				attr += Fill.ToArgb().ToString();
			return attr;
		}

		/// <summary>
		/// Set the modifiable attributes of current element.
		/// </summary>
		/// <param name="attr">A string.</param>
		public override void SetModifiableAttributes(string attr)
		{
			// The string needs exactly one colon. The transform is parsed and stored before the
			// field count is checked, so a second part with fewer than nine fields still changes
			// the transform.
			string[] eles = attr.Split(':');
			if (eles.Length != 2)
				return;
			ParseTransformData(eles[0]);
			Transform = eles[0];
			// Split keeps empty entries, so an empty attribute still holds its position in the
			// list.
			string[] eles_p = eles[1].Split(' ');
			if (eles_p.Length < 9)
				return;
			CX = eles_p[0];
			CY = eles_p[1];
			Width = eles_p[2];
			Height = eles_p[3];
			RX = eles_p[4];
			RY = eles_p[5];
			Stroke = Color.FromArgb(Int32.Parse(eles_p[6]));
			StrokeWidth = SvgDoc.ParseFloat(eles_p[7], SvgElement.localFormatProvider);
			// Any entry not starting with the transparent name goes to Int32.Parse, which throws
			// on non-numeric text.
			if (eles_p[8].StartsWith(Color.Transparent.Name))
				Fill = Color.Transparent;
			else
				Fill = Color.FromArgb(Int32.Parse(eles_p[8]));
			// Re-parses the newly set strings into the float geometry.
			FinishEleAttr();
		}

		/// <summary>
		/// Get the operation creator.
		/// </summary>
		/// <returns></returns>
		public override SvgOperation GetOperation(SvgOperationManager.OperationType type)
		{
			// Data operations return the base result unchanged. The listed types replace it with a
			// snapshot of the matching state, and any other type keeps the base result.
			SvgOperation oper = base.GetOperation(type);

			if (type == SvgOperationManager.OperationType.OperationType_Data)
				return oper;
			switch (type)
			{
				case SvgOperationManager.OperationType.OperationType_Create:
					// Records the point that SvgStretchInit received so that Replay can rebuild
					// the shape.
					oper = new SvgOperationCreate(type, this);
					((SvgOperationCreate)oper).ptInitStretch = m_ptInitStretchCurrent;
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
		/// Redo an operation.
		/// </summary>
		/// <param name="oper">SvgOperation</param>

		public override void Replay(SvgOperation oper)
		{
			// Only Create is handled here: it reruns SvgStretchInit from the recorded point
			// against the current InitXPos and InitYPos, then commits with SvgEnd.
			if (oper.operationtype != SvgOperationManager.OperationType.OperationType_Create)
			{
				base.Replay(oper);
				return;
			}
			SvgOperationCreate operCreate = (SvgOperationCreate)oper;
			m_ptInitStretchCurrent = operCreate.ptInitStretch;
			SvgStretchInit(m_ptInitStretchCurrent);
			SvgEnd();
		}
		#endregion
	}
}
