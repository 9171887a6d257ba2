using Color = System.Drawing.Color;

namespace SvgLib.Framework
{
    /// <summary>
    /// Base of the shapes drawn with a fill and an outline. The stroke width and the two
    /// opacities (0..255) are kept in fields for drawing; their setters and FinishEleAttr keep
    /// the fields and the attributes in step.
    /// </summary>
    public abstract class SvgBasicShape : SvgElement
    {
        /// <summary>
        /// These defaults must equal the attribute values the constructor adds, so the fields and
        /// attributes agree before FinishEleAttr runs.
        /// </summary>
        protected float m_nStrokeWidth = 1;
        protected int m_nStrokeOpacity = 255;
        protected int m_nFillOpacity = 255;

        protected SvgBasicShape(SvgDoc doc)
            : base(doc)
        {
            // Transparent fill is written as "none".
            AddAttr(SvgAttribute.SvgAttributeType.attrPaint_Fill, Color.Transparent);
            AddAttr(SvgAttribute.SvgAttributeType.attrPaint_Stroke, Color.Black);
            AddAttr(SvgAttribute.SvgAttributeType.attrPaint_StrokeWidth, "1");
            AddAttr(SvgAttribute.SvgAttributeType.attrOpacity_FillOpacity, "255");
            AddAttr(SvgAttribute.SvgAttributeType.attrOpacity_StrokeOpacity, "255");
        }

        public Color Fill
        {
            get { return GetAttributeColorValue(SvgAttribute.SvgAttributeType.attrPaint_Fill); }
            set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrPaint_Fill, value); }
        }

        public Color Stroke
        {
            get { return GetAttributeColorValue(SvgAttribute.SvgAttributeType.attrPaint_Stroke); }
            set { SetAttributeValue(SvgAttribute.SvgAttributeType.attrPaint_Stroke, value); }
        }

        public float StrokeWidth
        {
            get { return m_nStrokeWidth; }
            set
            {
                m_nStrokeWidth = value;
                // Written in localFormatProvider's form, which SvgDoc.ParseFloat reads back.
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrPaint_StrokeWidth, value.ToString("f2", localFormatProvider));
            }
        }

        public int FillOpacity
        {
            get { return m_nFillOpacity; }
            set
            {
                // The value is not checked against 0..255.
                m_nFillOpacity = value;
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrOpacity_FillOpacity, value.ToString());
            }
        }

        public int StrokeOpacity
        {
            get { return m_nStrokeOpacity; }
            set
            {
                m_nStrokeOpacity = value;
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrOpacity_StrokeOpacity, value.ToString());
            }
        }

        public override void FinishEleAttr()
        {
            // Base first, so the attributes are fully read before the fields are taken from them.
            base.FinishEleAttr();
            m_nStrokeWidth = GetAttributeFloatValue(SvgAttribute.SvgAttributeType.attrPaint_StrokeWidth);
            m_nFillOpacity = GetAttributeIntValue(SvgAttribute.SvgAttributeType.attrOpacity_FillOpacity);
            m_nStrokeOpacity = GetAttributeIntValue(SvgAttribute.SvgAttributeType.attrOpacity_StrokeOpacity);
        }
    }
}
