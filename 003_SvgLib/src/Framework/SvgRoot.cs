/*
 * Represents the document's outermost svg element. The constructor registers its width, height,
 * page flag and background attributes with empty or null values, and the properties read and write
 * those attributes. FinishEleAttr turns width and height into numbers and derives one uniform
 * document-to-screen scale, stored in m_nXRatio and m_nYRatio. Null background attributes read
 * back as the None and Default enum values.
 */
using System;
using System.ComponentModel;

namespace SvgLib.Framework
{
    /// <summary>
    /// The root element of svg document.
    /// </summary>
    public class SvgRoot : SvgElement
    {
        /// <summary>
        /// Horizontal and vertical document-to-screen scale; FinishEleAttr always leaves them equal
        /// and never zero.
        /// </summary>
        public float m_nXRatio;
        public float m_nYRatio;
        /// <summary>
        /// Finish resets this flag to false.
        /// </summary>
        public bool m_bConvert;
        #region Properties

        /// <summary>
        /// XmlNs.
        /// </summary>
        [Category("Svg"),
        Description("Standard XML namespace.")]
        public string XmlNs
        {
            get
            {
                return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSvg_XmlNs);
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrSvg_XmlNs, value);
            }
        }
        /// <summary>
        /// Version.
        /// </summary>
        [Category("Svg"),
        Description("Standard XML version.")]
        public string Version
        {
            get
            {
                return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSvg_Version);
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrSvg_Version, value);
            }
        }
        /// <summary>
        /// Width.
        /// </summary>
        [Category("(Specific)"),
        Description("The width of the svg area."),
        Browsable(false)]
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
        /// Height.
        /// </summary>
        [Category("(Specific)"),
        Description("The height of the svg area."),
        Browsable(false)]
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
        public SvgAttribute.SvgBackgroundImage BackgroundImage
        {
            get
            {
                // An attribute still holding the null registered in the constructor reads back as
                // None instead of failing the unboxing cast.
                object vValue = GetAttributeValue(SvgAttribute.SvgAttributeType.attrSvgBackgroundImage);
                if (null == vValue)
                {
                    return SvgAttribute.SvgBackgroundImage.SvgBackgroundImage_None;
                }
                return (SvgAttribute.SvgBackgroundImage)vValue;
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrSvgBackgroundImage, value);
            }
        }
        public SvgAttribute.ImageAlign BackgroundImageAlign
        {
            get
            {
                // Null reads back as Default, for the same reason as BackgroundImage.
                object vValue = GetAttributeValue(SvgAttribute.SvgAttributeType.attrSvgBackgroundImageAlign);
                if (null == vValue)
                {
                    return SvgAttribute.ImageAlign.ImageAlign_Default;
                }
                return (SvgAttribute.ImageAlign)vValue;
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrSvgBackgroundImageAlign, value);
            }
        }
        #endregion
        #region "Method"

        public override void FinishEleAttr()
        {
            base.FinishEleAttr();
            // An empty string, as registered by the constructor, skips parsing; if WidthValue is
            // then 0, the checks below supply 1024 by 768.
            if (0 < this.Width.Length)
            {
                this.WidthValue = SvgDoc.ParseFloat(this.Width, localFormatProvider);
            }

            if (0 < this.Height.Length)
            {
                this.HeightValue = SvgDoc.ParseFloat(this.Height, localFormatProvider);
            }
            // A zero size falls back to 1024 by 768, which also keeps the ratio divisions below
            // from dividing by zero.
            if (0 == WidthValue)
            {
                WidthValue = 1024;
            }

            if (0 == HeightValue)
            {
                HeightValue = 768;
            }
            m_nYRatio = SvgManager.ScreenHeight / this.HeightValue;
            // The margin takes 8 pixels off the screen width when the document is wider than the
            // screen and adds 8 otherwise; for example, screen 1920 and width 1024 give 1928/1024
            // = 1.8828.
            if (SvgManager.ScreenWidth < WidthValue)
            {
                m_nXRatio = (SvgManager.ScreenWidth - 8) / this.WidthValue;
            }
            else
            {				
				m_nXRatio = (SvgManager.ScreenWidth+8) / this.WidthValue;
            }
            // Both ratios end up equal, so the aspect ratio is kept: when both are below 1 the
            // larger wins, otherwise the smaller. For example, screen 800x600 and document
            // 1024x768 give y 0.78125 and x 792/1024 = 0.7734, so both become 0.78125; screen
            // 1920x1080 gives y 1.40625 and x 1.8828, so both become 1.40625.
            if(m_nXRatio < 1 && m_nYRatio < 1)
			{
				//都小于1,取较大的比值
				if(m_nXRatio < m_nYRatio)
				{
					//x比值小,取y
					m_nXRatio = m_nYRatio;
				}
				else
				{
					m_nYRatio = m_nXRatio;
				}
			}
			else if(m_nXRatio > m_nYRatio)
			{
				m_nXRatio = m_nYRatio;
			}
			else
			{
				//x方向小,都取x方向的比值
				m_nYRatio = m_nXRatio;
			}
			// A zero ratio, such as one from a zero screen size, becomes 1.
			if(m_nXRatio == 0)
			{
				m_nXRatio = 1;
			}
			if(m_nYRatio == 0)
			{
				m_nYRatio = 1;
			}
        }

        public void Finish()
        {
            m_bConvert = false;
        }
        #endregion
        #region Constructors

        internal SvgRoot(SvgDoc doc)
            : base(doc)
        {
            ElementName = "svg";
            ElementType = SvgElement.SvgElementType.typeSvg;
            initLink();
            // Width and height start empty, so FinishEleAttr falls back to its defaults unless
            // values are set; the background attributes start null, so their getters return None
            // and Default.
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_Width, "");
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_Height, "");
            AddAttr(SvgAttribute.SvgAttributeType.attrPageShowScreenShade, "");
            AddAttr(SvgAttribute.SvgAttributeType.attrPageShowSpotLight, "");
            AddAttr(SvgAttribute.SvgAttributeType.attrPageShowSelfResearch, "");
            AddAttr(SvgAttribute.SvgAttributeType.attrPageShowCoResearch, "");
            AddAttr(SvgAttribute.SvgAttributeType.attrPageIsSummaryToday, "");
            AddAttr(SvgAttribute.SvgAttributeType.attrPageIsAssignmentToday, "");
            AddAttr(SvgAttribute.SvgAttributeType.attrPageIsGuideToday, "");
            AddAttr(SvgAttribute.SvgAttributeType.attrSvgBackgroundImage, null);
            AddAttr(SvgAttribute.SvgAttributeType.attrSvgBackgroundImageAlign, null);
        }


        #endregion
    }
}
