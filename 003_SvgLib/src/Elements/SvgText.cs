/*
 * Represents an SVG text element in an editable drawing and keeps its geometry in two linked
 * forms: attribute strings (X, Y, Width, Height, RX, RY, Transform) and float state inherited from
 * the base element (centre, size, rotation centre, translation). Suffix-0 copies of the float
 * state hold the last committed baseline. After attributes are loaded, FinishEleAttr turns the
 * strings into floats, optionally rescales them for the document root, and lays out the handle
 * rectangles. SvgEnd goes the other way: it snapshots the floats as the new baseline and writes
 * them back as two-decimal strings. UpdateBoundingFromChildren resizes the box from its tspan
 * children, and undo/redo goes through a colon/at-sign string and typed operation objects.
 */
using System;
using System.Xml;
using System.Drawing;
using System.ComponentModel;

using SvgLib.Framework;

namespace SvgLib.Elements
{
    /// <summary>
    /// A box described by its centre. The X and Y strings hold the top-left corner, XCenter/YCenter
    /// hold the middle, and UpdateBoundingFromChildren measures growth from the suffix-0 baseline.
    /// Only tspan children are drawn or measured.
    /// </summary>
    public class SvgText : SvgElement
    {
        #region Core

        /// <summary>
        /// This property and the other plain string properties below read and write one attribute
        /// slot each through the base element. The getter returns whatever the setter or the loader
        /// last stored in that slot, with no parsing.
        /// </summary>
        [Category("(Core)")]
        [Description("Specifies a base URI other than the base URI of the "
                   + "document or external entity.")]
        [Browsable(false)]
        public string XmlBase
        {
            get
            {
                return (this.GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrCore_XmlBase));
            }

            set
            {
                this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrCore_XmlBase, value);
            }
        }

        [Category("(Core)")]
        [Description("Standard XML attribute to specify the language (e.g., "
                   + "English) used in the contents and attribute values of "
                   + "particular elements.")]
        [Browsable(false)]
        public string XmlLang
        {
            get
            {
                return (this.GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrCore_XmlLang));
            }

            set
            {
                this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrCore_XmlLang, value);
            }
        }


        [Category("(Core)")]
        [Description("Standard XML attribute to specify whether white space is "
                   + "preserved in character data. The only possible values are "
                   + "default and preserve.")]
        [Browsable(false)]
        public string XmlSpace
        {
            get
            {
                return (this.GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrCore_XmlSpace));
            }

            set
            {
                this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrCore_XmlSpace, value);
            }
        }


        #endregion


        #region Style

        [Category("Style")]
        [Description("This attribute assigns a (CSS) class name or set of class "
                  + "names to an element.")]
        [Browsable(false)]
        public string Class
        {
            get
            {
                return (this.GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrStyle_Class));
            }

            set
            {
                this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrStyle_Class, value);
            }
        }

        [Category("Style")]
        [Description("This attribute specifies style information for the current "
                  + "element. The style attribute specifies style information for a "
                  + "single element.")]
        [Browsable(false)]
        public string Style
        {
            get
            {
                return (this.GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrStyle_Style));
            }

            set
            {
                this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrStyle_Style, value);
            }
        }


        #endregion

        #region Paint

        /// <summary>
        /// The colour is stored as a Color rather than text. The constructor's default is
        /// Transparent, and GetModifiableAttributes treats Transparent as unset, writing "null" for
        /// it.
        /// </summary>
        [Category("绘制")]
        [Description("颜色")]
        [DisplayName("颜色")]
        public System.Drawing.Color Fill
        {
            get
            {
                return GetAttributeColorValue(SvgAttribute.SvgAttributeType.attrPaint_Fill);
            }

            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrPaint_Fill, value);
            }
        }


        #endregion

        #region Specific


        /// <summary>
        /// Holds the top-left x as text. SvgEnd rewrites it as XCenter minus half of WidthValue,
        /// and FinishEleAttr parses it back into a float when it is non-empty.
        /// </summary>
        [Category("(Specific)")]
        [Description("The x-axis coordinate of the side of the element which has "
                  + "the smaller x-axis coordinate value in the current user "
                  + "coordinate system. If the attribute is not specified, the "
                  + "effect is as if a value of 0 were specified.")]
        [Browsable(false)]
        public string X
        {
            get
            {
                return (this.GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_X));
            }

            set
            {
                this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_X, value);
            }
        }


        [Category("(Specific)")]
        [Description("The y-axis coordinate of the side of the element which has "
                  + "the smaller y-axis coordinate value in the current user "
                  + "coordinate system. If the attribute is not specified, the "
                  + "effect is as if a value of 0 were specified.")]
        [Browsable(false)]
        public string Y
        {
            get
            {
                return (this.GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_Y));
            }

            set
            {
                this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Y, value);
            }
        }


        [Category("(Specific)")]
        [Description("The x-axis coordinate of the side of the element which has "
                  + "the smaller x-axis coordinate value in the current user "
                  + "coordinate system. If the attribute is not specified, the "
                  + "effect is as if a value of 0 were specified.")]
        [Browsable(false)]
        public string RX
        {
            get
            {
                return (this.GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_RX));
            }

            set
            {
                this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_RX, value);
            }
        }


        [Category("(Specific)")]
        [Description("The y-axis coordinate of the side of the element which has "
                  + "the smaller y-axis coordinate value in the current user "
                  + "coordinate system. If the attribute is not specified, the "
                  + "effect is as if a value of 0 were specified.")]
        [Browsable(false)]
        public string RY
        {
            get
            {
                return (this.GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_RY));
            }

            set
            {
                this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_RY, value);
            }
        }


        /// <summary>
        /// Stored as text and parsed into WidthValue by FinishEleAttr. SvgEnd writes it back from
        /// WidthValue0 with two decimals.
        /// </summary>
        [Category("(Specific)")]
        [Description("Width of the element. A value of zero disables rendering "
                  + "of the element.")]
        [Browsable(false)]
        public string Width
        {
            get
            {
                return (this.GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_Width));
            }

            set
            {
                this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Width, value);
            }
        }


        [Category("(Specific)")]
        [Description("Height of the element. A value of zero disables rendering "
                  + "of the element.")]
        [Browsable(false)]
        public string Height
        {
            get
            {
                return (this.GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_Height));
            }

            set
            {
                this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Height, value);
            }
        }

        [Category("(Specific)")]
        [Description("Shifts in the current text position along the x-axis for "
                  + "the characters within this element or any of its descendants.")]
        [Browsable(false)]
        public string DX
        {
            get
            {
                return (this.GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_DX));
            }

            set
            {
                this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_DX, value);
            }
        }

        [Category("(Specific)")]
        [Description("Shifts in the current text position along the y-axis for "
                  + "the characters within this element or any of its descendants.")]
        [Browsable(false)]
        public string DY
        {
            get
            {
                return (this.GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_DY));
            }

            set
            {
                this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_DY, value);
            }
        }

        [Category("(Specific)")]
        [Description("The supplemental rotation about the current text position "
                  + "that will be applied to all of the glyphs corresponding to "
                  + "each character within this element.")]
        [Browsable(false)]
        public string Rotate
        {
            get
            {
                return (this.GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_Rotate));
            }

            set
            {
                this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Rotate, value);
            }
        }

        [Category("(Specific)")]
        [Description("The author's computation of the total sum of all of the "
                  + "advance values that correspond to character data within this "
                  + "element, including the advance value on the glyph (horizontal "
                  + "or vertical), the effect of properties 'kerning', "
                  + "'letter-spacing' and 'word-spacing' and adjustments due to "
                  + "attributes dx and dy on 'tspan' elements. This value is used "
                  + "to calibrate the user agent's own calculations with that "
                  + "of the author.")]
        [Browsable(false)]
        public string TextLength
        {
            get
            {
                return (this.GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_TextLength));
            }

            set
            {
                this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_TextLength, value);
            }
        }

        [Category("(Specific)")]
        [Description("Indicates the type of adjustments which the user agent "
                  + "shall make to make the rendered length of the text match "
                  + "the value specified on the textLength attribute.")]
        [Browsable(false)]
        public SvgAttribute.SvgLengthAdjust LengthAdjust
        {
            get
            {
                // The enum is stored in the slot as its integer value. The constructor registers
                // 0, so an untouched element reads back the member whose value is 0.
                return (SvgAttribute.SvgLengthAdjust)(this.GetAttributeIntValue(SvgAttribute.SvgAttributeType.attrSpecific_LengthAdjust));
            }

            set
            {
                this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_LengthAdjust, (int)value);
            }
        }
        #endregion

        #region Font

        [Category("Font")]
        [Description("Indicates which font family is to be used to render the "
                   + "text, specified as a prioritized list of font "
                   + "family names and/or generic family names.")]
        [Browsable(false)]
        public string FontFamily
        {
            get
            {
                return (this.GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrFont_Family));
            }

            set
            {
                this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrFont_Family, value);
            }
        }

        [Category("Font")]
        [Description("This property refers to the size of the font from baseline "
                    + "to baseline when multiple lines of text are set solid in "
                    + "a multiline layout environment.")]
        [Browsable(false)]
        public string FontSize
        {
            get
            {
                return (this.GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrFont_Size));
            }

            set
            {
                // Only a value ending in "pt" is changed. TrimEnd with the characters 'p' and 't'
                // strips the whole trailing run of those letters, so "12pt" is stored as "12".
                // Null and other units pass through unchanged.
                if ((value != null) && (value.EndsWith("pt") == true))
                {
                    string ss = "pt";
                    value = value.TrimEnd(ss.ToCharArray());
                }
                this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrFont_Size, value);
            }
        }


        [Category("Font")]
        [Description("This property allows authors to specify an aspect value for "
                    + "an element that will preserve the x-height of the first "
                    + "choice font in a substitute font.")]
        [Browsable(false)]
        public string SizeAdjust
        {
            get
            {
                return (this.GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrFont_SizeAdjust));
            }

            set
            {
                this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrFont_SizeAdjust, value);
            }
        }

        [Category("Font")]
        [Description("This property allows authors to specify fontstyle")]
        [Browsable(false)]
        public SvgAttribute.SvgFontStyle FontStyle
        {
            get
            {
                // Same integer round trip as LengthAdjust. GetModifiableAttributes keeps only
                // attribute_not_set and italic; every other style is recorded as "Normal".
                return (SvgAttribute.SvgFontStyle)(this.GetAttributeIntValue(SvgAttribute.SvgAttributeType.attrFont_Style));
            }

            set
            {
                this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrFont_Style, (int)value);
            }
        }

        [Category("Font")]
        [Description("This property allows authors to specify fontstyle")]
        [Browsable(false)]
        public SvgAttribute.SvgFontWeight FontWeight
        {
            get
            {
                return (SvgAttribute.SvgFontWeight)(this.GetAttributeIntValue(SvgAttribute.SvgAttributeType.attrFont_Weight));
            }

            set
            {
                this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrFont_Weight, (int)value);
            }
        }


        [Category("Font")]
        [Description("This property indicates whether this text is underlined or not")]
        [Browsable(false)]
        public SvgAttribute.SvgFontUnderline Underline
        {
            get
            {
                return (SvgAttribute.SvgFontUnderline)(this.GetAttributeIntValue(SvgAttribute.SvgAttributeType.attrFont_Underline));
            }

            set
            {
                this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrFont_Underline, (int)value);
            }
        }


        [Category("Font")]
        [Description("This property indicates whether this text is strikeout or not")]
        [Browsable(false)]
        public SvgAttribute.SvgFontStrikeout Strikeout
        {
            get
            {
                return (SvgAttribute.SvgFontStrikeout)(this.GetAttributeIntValue(SvgAttribute.SvgAttributeType.attrFont_Strikeout));
            }

            set
            {
                this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrFont_Strikeout, (int)value);
            }
        }

        [Category("Font")]
        [Description("This property indicates the desired amount of condensing or "
                    + "expansion in the glyphs used to render the text.")]
        [Browsable(false)]
        public SvgAttribute.SvgFontStretch Stretch
        {
            get
            {
                return (SvgAttribute.SvgFontStretch)(this.GetAttributeIntValue(SvgAttribute.SvgAttributeType.attrFont_Stretch));
            }

            set
            {
                this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrFont_Stretch, (int)value);
            }
        }

        #endregion
        /// <summary>
        /// While true, SvgEnd returns false without snapshotting or writing any strings. This also
        /// turns the commit at the end of UpdateBoundingFromChildren and the Translated branch of
        /// FinishEleAttr into no-ops, while their float changes remain.
        /// </summary>
        public bool fLockText = false;

        public static float ScaleRatio = 1.37f;   //字号与尺寸大小的转换倍数

        /// <summary>
        /// Sets up the element with no size and registers every attribute slot that the properties
        /// use, so the getters find an entry even before anything is loaded.
        /// </summary>
        public SvgText(SvgDoc doc) : base(doc)
        {
            this.ElementName = "text";
            this.ElementFriendName = "文本";
            this.HasValue = true;
            this.ElementType = SvgElementType.typeText;
            // Stretching is switched off for text; SvgStretch below also reports false.
            this.m_bCanStretch = false;

            // Size and baseline start at zero and stay that way until FinishEleAttr parses
            // Width/Height or UpdateBoundingFromChildren measures the children.
            WidthValue = 0;
            HeightValue = 0;
            WidthValue0 = 0;
            HeightValue0 = 0;

            initLink();

            // Each slot is registered with its default value. Strings start empty and enum-backed
            // slots start at 0, which matches the integer casts in the enum properties.
            this.AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_X, "");
            this.AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_Y, "");
            this.AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_RX, "");
            this.AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_RY, "");
            // Width and Height start as null rather than as an empty string, unlike the other
            // geometry slots.
            this.AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_Width, null);
            this.AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_Height, null);
            this.AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_DX, "");
            this.AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_DY, "");
            this.AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_Rotate, "");
            this.AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_TextLength, "");
            this.AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_LengthAdjust, 0);

            this.AddAttr(SvgAttribute.SvgAttributeType.attrStyle_Class, "");
            this.AddAttr(SvgAttribute.SvgAttributeType.attrStyle_Style, "");

            // Transparent here is the value that GetModifiableAttributes and
            // SetModifiableAttributes use to mean that no fill is set.
            this.AddAttr(SvgAttribute.SvgAttributeType.attrPaint_Fill, System.Drawing.Color.Transparent);

            
            this.AddAttr(SvgAttribute.SvgAttributeType.attrFont_Family, "");
            this.AddAttr(SvgAttribute.SvgAttributeType.attrFont_Size, "");
            this.AddAttr(SvgAttribute.SvgAttributeType.attrFont_SizeAdjust, "");
            this.AddAttr(SvgAttribute.SvgAttributeType.attrFont_Style, 0);
            // The variant slot is registered, but no property in this class reads or writes it.
            this.AddAttr(SvgAttribute.SvgAttributeType.attrFont_Variant, "");
            this.AddAttr(SvgAttribute.SvgAttributeType.attrFont_Weight, 0);

            this.AddAttr(SvgAttribute.SvgAttributeType.attrFont_Underline, 0);
            this.AddAttr(SvgAttribute.SvgAttributeType.attrFont_Strikeout, 0);
        }

        
        /// <summary>
        /// The base stretch logic still runs for its side effects, but text always reports false,
        /// whatever the point.
        /// </summary>
        public override bool SvgStretch(PointF point)
        {
            base.SvgStretch(point);
            return false;
        }

        /// <summary>
        /// Commits the current float geometry. It copies the live values into the suffix-0
        /// baseline, writes them back as attribute strings and then lets the base element finish.
        /// </summary>
        public override bool SvgEnd()
        {
            // A locked text returns false before anything is copied, so both the baseline and the
            // strings keep their previous values.
            if (fLockText)
                return false;

            // The baseline has to be refreshed before the strings are written, because Width and
            // Height are formatted from WidthValue0 and HeightValue0.
            XCenter0 = XCenter;
            YCenter0 = YCenter;
            XRotateCenter0 = XRotateCenter;
            YRotateCenter0 = YRotateCenter;
            RotateAngle0 = RotateAngle;
            WidthValue0 = WidthValue;
            HeightValue0 = HeightValue;
            XTranslateDist0 = XTranslateDist;
            YTranslateDist0 = YTranslateDist;

            Width = WidthValue0.ToString("f2", localFormatProvider);
            Height = HeightValue0.ToString("f2", localFormatProvider);
            // Converts the centre back to the top-left corner. For example, XCenter 100 and
            // WidthValue 40 give x 80, which is stored as "80.00" through localFormatProvider.
            float x = this.XCenter - WidthValue / 2;
            float y = this.YCenter - HeightValue / 2;
            X = x.ToString("f2", localFormatProvider);
            Y = y.ToString("f2", localFormatProvider);
            RX = XRotateCenter.ToString("f2", localFormatProvider);
            RY = YRotateCenter.ToString("f2", localFormatProvider);

            // Runs after RX/RY and the centre are updated, so the transform is rebuilt from the
            // committed values before base.SvgEnd runs.
            SetTransformData();

            base.SvgEnd();

            return true;
        }


        /// <summary>
        /// Resizes the box so that it encloses all tspan children, moves the centre by half of the
        /// growth so the near edges stay put, and then commits through SvgEnd. With no tspan
        /// children, maxRight and maxBottom stay 0, so the new width and height are 0.
        /// </summary>
        public void UpdateBoundingFromChildren()
        {
            float maxRight = 0f;
            float maxBottom = 0f;

            // Walks the sibling chain that starts at Child. Children of any other element type are
            // ignored.
            for (SvgElement child = Child; child != null; child = child.Next)
            {
                if (child.ElementType == SvgElementType.typeTSpan)
                {
                    SvgTSpan te = (SvgTSpan)child;
                    SizeF teSize = te.GetSize();
                    // The right edge is the child's xPos plus its measured width. Because maxRight
                    // starts at 0, a negative extent never shrinks the box below 0.
                    if (maxRight < (te.xPos + teSize.Width))
                        maxRight = te.xPos + teSize.Width;
                    // For height, only the child's yPos is compared, not its measured height.
                    if (maxBottom < te.yPos)
                        maxBottom = te.yPos;
                }
            }

            // The growth is measured against the committed baseline, not the live size. For
            // example, with WidthValue0 40 and a tspan at xPos 5 that is 50 wide, maxRight is 55,
            // dWidth is 15 and the new width is 55.
            float dWidth = maxRight - WidthValue0;
            float dHeight = maxBottom - HeightValue0;

            float WidthValueNew = WidthValue0 + dWidth;
            float HeightValueNew = HeightValue0 + dHeight;

            float dWidthView = 0.0f;
            float dHeightView = 0.0f;

            // When the element is rotated, the growth in local axes has to be turned into screen
            // axes before it is applied to the centre, which lives in screen space.
            if (Rotated)
            {
                // A standard 2D rotation by RotateAngle0, converted from degrees to radians. At 90
                // degrees, a growth of dWidth 10 and dHeight 0 becomes a screen shift of 0 across
                // and 10 down.
                double dWidthRotated = (double)(dWidth) * Math.Cos(RotateAngle0 * Math.PI / 180.0) - (double)(dHeight) * Math.Sin(RotateAngle0 * Math.PI / 180.0);   //转换为现实旋转后的尺寸
                double dHeightRotated = (double)(dHeight) * Math.Cos(RotateAngle0 * Math.PI / 180.0) + (double)(dWidth) * Math.Sin(RotateAngle0 * Math.PI / 180.0);
                dWidthView = (float)dWidthRotated;
                dHeightView = (float)dHeightRotated;
            }
            else
            {
                dWidthView = dWidth;
                dHeightView = dHeight;
            }

            // Each centre moves by half of the growth from its baseline, so the box grows away
            // from its top-left corner. In the unrotated example, XCenter0 100 becomes 107.5.
            XCenter = XCenter0 + dWidthView / 2;
            YCenter = YCenter0 + dHeightView / 2;
            XRotateCenter = XRotateCenter0 + dWidthView / 2;
            YRotateCenter = YRotateCenter0 + dHeightView / 2;
            WidthValue = WidthValueNew;
            HeightValue = HeightValueNew;

            // Reports the new box in element-local coordinates, centred on the origin, before the
            // commit.
            OnBoundingUpdated(-WidthValue / 2, -HeightValue / 2, WidthValue, HeightValue, 0f);
            // Makes the measured size the new baseline and rewrites the X/Y/Width/Height strings.
            // If fLockText is set, only the float state keeps the change.
            SvgEnd();
            

        }


        /// <summary>
        /// The text element paints nothing of its own. It applies its transform, lets each tspan
        /// child draw itself, adds the selection mark and then restores the canvas.
        /// </summary>
        public override void DrawShape(Android.Graphics.Canvas g)
        {
            if (!Visible) return;

            PrepareTransformAndPainter(g);
            for (SvgElement ele = Child; ele != null; ele = ele.Next)
            {
                // Only tspan children are drawn; other child types are skipped.
                if (ele.ElementType == SvgElementType.typeTSpan)
                    ele.DrawShape(g);
                    
            }

            if (Selected)
            {
                DrawSelectedMark(g, false);
            }

            // Restore pops the canvas's most recently saved state. The selection mark above is
            // drawn before this call, so it is drawn under the same canvas state as the children.
            g.Restore();
            return;
        }

        /// <summary>
        /// Turns the loaded attribute strings into float geometry, applies the root's optional
        /// rescale, derives the centre from the top-left corner, folds any translation into the
        /// position and finally rebuilds the handle rectangles around the origin.
        /// </summary>
        public override void FinishEleAttr()
        {
            base.FinishEleAttr();
            float x = 0;
            float y = 0;
            // Each string is parsed only when it is non-empty. An empty X or Y leaves the corner
            // at 0, and an empty Width, Height, RX or RY keeps the current float value.
            if (X.Length > 0)
            {
                x = SvgLib.Framework.SvgDoc.ParseFloat(X, SvgLib.Framework.SvgElement.localFormatProvider);
            }
            if (Y.Length > 0)
            {
                y = SvgLib.Framework.SvgDoc.ParseFloat(Y, SvgLib.Framework.SvgElement.localFormatProvider);
            }
            if (Width.Length > 0)
            {
                WidthValue = SvgLib.Framework.SvgDoc.ParseFloat(Width, SvgLib.Framework.SvgElement.localFormatProvider);
            }
            if (Height.Length > 0)
            {
                HeightValue = SvgLib.Framework.SvgDoc.ParseFloat(Height, SvgLib.Framework.SvgElement.localFormatProvider);
            }
            if (RX.Length > 0)
            {
                XRotateCenter = SvgLib.Framework.SvgDoc.ParseFloat(RX, SvgLib.Framework.SvgElement.localFormatProvider);
            }
            if (RY.Length > 0)
            {
                YRotateCenter = SvgLib.Framework.SvgDoc.ParseFloat(RY, SvgLib.Framework.SvgElement.localFormatProvider);
            }
            // The transform is parsed before the conversion block because that block rescales the
            // translation distances this call produces.
            ParseTransformData(Transform);

            // When the root asks for conversion, x-values are scaled around an offset and y-values
            // are only multiplied. For example, x 10 with xRatio 2 and m_nXDiff 5 gives 20 + (10 −
            // 5) = 25, which is (x + m_nXDiff) · xRatio − m_nXDiff.
            if (m_doc.GetSvgRoot().m_bConvert == true)
            {
                float xRatio = m_doc.GetSvgRoot().m_nXRatio;
                float yRatio = m_doc.GetSvgRoot().m_nYRatio;

                XCenter = XCenter * xRatio + (SvgLib.Framework.SvgElement.m_nXDiff * xRatio - SvgLib.Framework.SvgElement.m_nXDiff);
                YCenter = YCenter * yRatio;
                XRotateCenter = XRotateCenter * xRatio + (SvgLib.Framework.SvgElement.m_nXDiff * xRatio - SvgLib.Framework.SvgElement.m_nXDiff);
                YRotateCenter = YRotateCenter * yRatio;

                x = x * xRatio + (SvgLib.Framework.SvgElement.m_nXDiff * xRatio - SvgLib.Framework.SvgElement.m_nXDiff);
                y *= yRatio;
                XTranslateDist = XTranslateDist * xRatio + (SvgLib.Framework.SvgElement.m_nXDiff * xRatio - SvgLib.Framework.SvgElement.m_nXDiff);
                YTranslateDist *= yRatio;

                // The scaled values are written back to the strings so that later reads and
                // serialisation see the converted coordinates.
                X = x.ToString("f2", SvgLib.Framework.SvgElement.localFormatProvider);
                Y = y.ToString("f2", SvgLib.Framework.SvgElement.localFormatProvider);
                RX = XRotateCenter.ToString("f2", SvgLib.Framework.SvgElement.localFormatProvider);
                RY = YRotateCenter.ToString("f2", SvgLib.Framework.SvgElement.localFormatProvider);

                XRotateCenter0 = XRotateCenter;
                YRotateCenter0 = YRotateCenter;
                RotateAngle0 = RotateAngle;
                XTranslateDist0 = XTranslateDist;
                YTranslateDist0 = YTranslateDist;

                SetTransformData();
            }

            // The centre is always recomputed from the corner, so the XCenter scaled in the block
            // above is replaced here. For example, x 80 and WidthValue 40 give XCenter 100.
            WidthValue0 = WidthValue;
            HeightValue0 = HeightValue;

            XCenter = x + WidthValue / 2;
            YCenter = y + HeightValue / 2;

            XCenter0 = XCenter;
            YCenter0 = YCenter;


            // When neither rotation coordinate was supplied, the box rotates about its own centre.
            // The values are written back to RX/RY so that the strings and GetModifiableAttributes
            // carry them.
            if (RX.Length == 0 && RY.Length == 0)
            {
                XRotateCenter = XCenter;
                YRotateCenter = YCenter;
                RX = XRotateCenter.ToString("f2", SvgLib.Framework.SvgElement.localFormatProvider);
                RY = YRotateCenter.ToString("f2", SvgLib.Framework.SvgElement.localFormatProvider);
            }

            //使用图形变换来计算正确的值
            if (Translated)
            {
                // Moves the translation into the centre itself. For example, XCenter 100 with
                // XTranslateDist 30 becomes 130, and the rotation centre follows. Translated is
                // then cleared, and SvgEnd rewrites the strings from the moved centre.
                XCenter += XTranslateDist;
                YCenter += YTranslateDist;
                x = XCenter - WidthValue / 2;
                y = YCenter - HeightValue / 2;
                XRotateCenter = XCenter;
                YRotateCenter = YCenter;
                Translated = false;
                SvgEnd();
            }
            else
            {
                // Without a translation, the parsed values become the baseline directly, and the
                // strings are not rewritten.
                WidthValue0 = WidthValue;
                HeightValue0 = HeightValue;

                XCenter0 = XCenter;
                YCenter0 = YCenter;

                XRotateCenter0 = XRotateCenter;
                YRotateCenter0 = YRotateCenter;
            }

            // All handle rectangles are in local coordinates centred on the origin. For example, a
            // box 40 wide and 20 high gives the bounding rectangle (−20, −10, 40, 20).
            m_rectBounding = new RectangleF(-WidthValue / 2, -HeightValue / 2, WidthValue, HeightValue);

            float left = -RotateCircleRadius;
            // The rotation handle sits 40 units above the top edge. With a height of 20, its top
            // is −50, and it is shifted left by RotateCircleRadius.
            float top = -40.0f - HeightValue / 2;
            m_rectMidtop = new RectangleF(left, top, RotateCircleHeight, RotateCircleHeight);

            left = WidthValue / 2;
            top = HeightValue / 2;
            // The bottom-right handle starts exactly at the box corner and extends outward.
            m_rectRightbottom = new RectangleF(left, top, RotateCircleHeight, RotateCircleHeight);

            left = -WidthValue / 2;
            top = HeightValue / 2;
            // The link square lies inside the box at its bottom-left corner, with its bottom edge
            // on the box's bottom edge.
            m_rectLink = new RectangleF(left, top - TargetLinkRectangleLen, TargetLinkRectangleLen, TargetLinkRectangleLen);
        }

        /// <summary>
        /// Produces "&lt;transform&gt;:W@H@X@Y@RX@RY@fill@family@size@style@weight". That is 11
        /// at-sign-separated fields, which is the count SetModifiableAttributes requires. Unset
        /// values are written as "null".
        /// </summary>
        public override string GetModifiableAttributes()
        {
            //取得属性并将属性序列化为字符串返回，以支持撤销和重做
            string ss = Transform;
            ss += ":";
            ss += Width + "@";
            ss += Height + "@";
            ss += X + "@";
            ss += Y + "@";
            ss += RX + "@";
            ss += RY + "@";
            // The fill is stored as the signed ARGB integer of the colour, so opaque red becomes
            // "-65536". Transparent is written as "null".
            if (Fill != Color.Transparent)
                ss += Fill.ToArgb().ToString() + "@";
            else
                ss += "null@";
            if (FontFamily != null && FontFamily.Length > 0)
                ss += FontFamily + "@";
            else
                ss += "null@";
            if (FontSize != null && FontSize.Length > 0)
                ss += FontSize + "@";
            else
                ss += "null@";
            // Only three states survive the round trip: unset, Italic and Normal. The same holds
            // for the weight: unset, Bold and Normal.
            if (FontStyle == SvgAttribute.SvgFontStyle.attribute_not_set)
                ss += "null@";
            else if (FontStyle == SvgAttribute.SvgFontStyle.italic)
                ss += "Italic@";
            else
                ss += "Normal@";
            if (FontWeight == SvgAttribute.SvgFontWeight.attribute_not_set)
                ss += "null";
            else if (FontWeight == SvgAttribute.SvgFontWeight.bold)
                ss += "Bold";
            else
                ss += "Normal";
            // The last field has no trailing at-sign, so splitting on '@' yields exactly 11 parts.
            return ss;
        }


        /// <summary>
        /// Restores a snapshot from GetModifiableAttributes. The transform and the geometry strings
        /// are applied first, then FinishEleAttr recomputes the floats and handles from them, and
        /// only then are the fill and font attributes set.
        /// </summary>
        public override void SetModifiableAttributes(string attr)
        {
            //从字符串中解析出属性并设置，以支持撤销和重做
            string ss = attr;
            string[] strEle = ss.Split(':');
            // The split must give exactly two parts. A transform text containing a colon makes the
            // method return with nothing changed.
            if (strEle.Length != 2) return;
            Transform = strEle[0];
            string[] strPara = strEle[1].Split('@');
            // Transform has already been replaced by this point, so a snapshot with fewer than 11
            // fields leaves the new transform in place and skips everything else.
            if (strPara.Length < 11) return;
            Width = strPara[0];
            Height = strPara[1];
            X = strPara[2];
            Y = strPara[3];
            RX = strPara[4];
            RY = strPara[5];
            // Must run after all six geometry strings are set, because it parses them together to
            // rebuild the centre, size and handles.
            FinishEleAttr();

            // "null" maps back to Transparent, the constructor's unset default. Anything else is
            // parsed as the signed ARGB integer written by GetModifiableAttributes.
            if (strPara[6].StartsWith("null") == true)
                Fill = Color.Transparent;
            else
                Fill = Color.FromArgb(Int32.Parse(strPara[6]));
            if (strPara[7].StartsWith("null") == true)
                FontFamily = null;
            else
                FontFamily = strPara[7];
            // A restored size goes through the FontSize setter, so a value ending in "pt" is
            // trimmed again on the way in.
            if (strPara[8].StartsWith("null") == true)
                FontSize = null;
            else
            {
                FontSize = strPara[8];
                float ff = SvgLib.Framework.SvgDoc.ParseFloat(FontSize, SvgLib.Framework.SvgElement.localFormatProvider);
            }
            if (strPara[9].StartsWith("null") == true)
                FontStyle = SvgAttribute.SvgFontStyle.attribute_not_set;
            else if (strPara[9].StartsWith("Italic") == true)
                FontStyle = SvgAttribute.SvgFontStyle.italic;
            else
                FontStyle = SvgAttribute.SvgFontStyle.normal;
            if (strPara[10].StartsWith("null") == true)
                FontWeight = SvgAttribute.SvgFontWeight.attribute_not_set;
            else if (strPara[10].StartsWith("Bold") == true)
                FontWeight = SvgAttribute.SvgFontWeight.bold;
            else
                FontWeight = SvgAttribute.SvgFontWeight.normal;
            return;
        }

        /// <summary>
        /// The base operation is computed first. It is returned unchanged for None and for any type
        /// not handled below. For Create, Move, Rotate and Stretch it is replaced by a typed
        /// operation that records the current init-stretch point, centre, angle or stretch point.
        /// </summary>
        public override SvgOperation GetOperation(SvgOperationManager.OperationType type)
        {
            SvgOperation oper;
            oper = base.GetOperation(type);
            if (type == SvgOperationManager.OperationType.OperationType_None)
            {
                return oper;
            }
            switch (type)
            {
                case SvgOperationManager.OperationType.OperationType_Create: oper = new SvgOperationCreate(type, this); ((SvgOperationCreate)(oper)).ptInitStretch = m_ptInitStretchCurrent; break;
                case SvgOperationManager.OperationType.OperationType_Move: oper = new SvgOperationMove(type, this); ((SvgOperationMove)(oper)).XCenter = XCenter; ((SvgOperationMove)(oper)).YCenter = YCenter; break;
                case SvgOperationManager.OperationType.OperationType_Rotate: oper = new SvgOperationRotate(type, this); ((SvgOperationRotate)(oper)).RotateAngle = RotateAngle; break;
                case SvgOperationManager.OperationType.OperationType_Stretch: oper = new SvgOperationStretch(type, this); ((SvgOperationStretch)(oper)).point = m_ptStretchCurrent; break;
            }
            return oper;
        }

        /// <summary>
        /// Only Create is handled here: it reruns the initial stretch from the recorded point and
        /// commits the result. Every other operation type is handed to the base element.
        /// </summary>
        public override void Replay(SvgOperation oper)
        {
            if (oper.operationtype != SvgOperationManager.OperationType.OperationType_Create)
            {
                base.Replay(oper);
                return;
            }
            SvgOperationCreate oc = (SvgOperationCreate)oper;
            m_ptInitStretchCurrent = oc.ptInitStretch;
            // Starting the stretch from the recorded point rebuilds the creation geometry, and
            // SvgEnd then makes it the committed baseline. A locked text skips that commit.
            SvgStretchInit(m_ptInitStretchCurrent);
            SvgEnd();
        }


    }
}
