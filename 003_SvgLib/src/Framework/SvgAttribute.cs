using System;
using System.Collections;
using System.Drawing;

using static SvgLib.Framework.SvgAttribute.SvgAttributeDataType;
using static SvgLib.Framework.SvgAttribute.SvgAttributeGroup;

namespace SvgLib.Framework
{
    /// <summary>
    /// One attribute of an element: its type and value, and from the attribute table its XML
    /// name, data type, group and, for enum attributes, the texts of the enum values. An enum
    /// value is stored as its number, which is its position in those texts; text 0 is "" for
    /// "not set" and is not written.
    /// </summary>
    public class SvgAttribute
    {
        public enum SvgAttributeType
        {
            attrCore_Id, attrCore_XmlBase, attrCore_XmlLang, attrCore_XmlSpace,
            attrStyle_Class, attrStyle_Style,
            attrPaint_Fill, attrPaint_Stroke, attrPaint_StrokeWidth, attrPaint_PenDashStyle, attrPaint_PenStartCap, attrPaint_PenEndCap,
            attrFont_Family, attrFont_Size, attrFont_SizeAdjust, attrFont_Style, attrFont_Variant, attrFont_Weight, attrFont_Stretch, attrFont_Underline, attrFont_Strikeout,
            attrOpacity_Opacity, attrOpacity_FillOpacity, attrOpacity_StrokeOpacity,
            attrSpecific_X, attrSpecific_Y, attrSpecific_Width, attrSpecific_Height, attrSpecific_RX, attrSpecific_RY, attrSpecific_CX, attrSpecific_CY, attrSpecific_R,
            attrSpecific_DX, attrSpecific_DY, attrSpecific_Points, attrSpecific_Rotate, attrSpecific_TextLength, attrSpecific_LengthAdjust, attrSpecific_Transform,
            attrSpecific_Guid, attrSpecific_Lock, attrSpecific_HorizFlip, attrSpecific_VertFlip, attrSpecific_Zoom, attrSpecific_Rotate1, attrTrapeziaType,
            attrXLink_HRef, attrXLink_Target, attrXLink_Voice, attrXLink_Voice_StartTime, attrXLink_Voice_StopTime,
            attrProperty_OrderOfShow, attrProperty_SpecialShowMode,
            attrQuestion_time, attrQuestion_answer, attrQuestion_ratio,
            attrPageShowSpotLight, attrPageShowScreenShade, attrPageShowSelfResearch, attrPageShowCoResearch, attrPageIsSummaryToday, attrPageIsAssignmentToday, attrPageIsGuideToday,
            attrSvg_XmlNs, attrSvg_Version, attrSvgBackgroundImage, attrSvgBackgroundImageAlign
        }

        /// <summary>
        /// Only these types are read back from XML by SvgElement.SetAttributeValue; numbers are
        /// kept as strings.
        /// </summary>
        public enum SvgAttributeDataType { datatypeString, datatypeHRef, datatypeEnum, datatypeColor }

        /// <summary>
        /// Attributes are sorted, and so written, by group and then by type.
        /// </summary>
        public enum SvgAttributeGroup { Core, Style, Paint, Font, Opacity, Specific, XLink, Property, Question, Page, Svg }

        public enum SpecialShowMode { SpecialShowMode_None }
        public enum SvgBackgroundImage { SvgBackgroundImage_None, TianGe, MiZi, None = SvgBackgroundImage_None }
        // None, which the background picker sets, is the page-filling grid that undo and redo set as 3.
        public enum ImageAlign { ImageAlign_Default, Source, Center, Stretch, Tile, None = Stretch }
        public enum SvgFontStyle { attribute_not_set, normal, italic, Italic = italic }
        public enum SvgFontWeight { attribute_not_set, normal, bold, Bold = bold }
        public enum SvgFontUnderline { attribute_not_set, underline }
        public enum SvgFontStrikeout { attribute_not_set, strikeout }
        public enum SvgFontStretch { }
        public enum SvgLengthAdjust { }
        public enum SvgPenDashStyle { solid }
        public enum SvgPenLineCap { round }
        public enum SvgTrapeziaType { attribute_not_set, general, left, equilateral, parallelogram, right_angled_triangle_left, right_angled_triangle_right }

        static readonly string[] s_notSet = { "" };
        static readonly string[] s_trapezia = { "", "general", "left", "equilateral", "parallelogram", "right_angled_triangle_left", "right_angled_triangle_right" };

        /// <summary>
        /// One row per SvgAttributeType, in the order of that enum.
        /// </summary>
        static readonly (string name, SvgAttributeDataType type, SvgAttributeGroup group, string[] texts)[] s_table =
        {
            ("id", datatypeString, Core, null), ("xml:base", datatypeString, Core, null), ("xml:lang", datatypeString, Core, null), ("xml:space", datatypeString, Core, null),
            ("class", datatypeString, Style, null), ("style", datatypeString, Style, null),
            ("fill", datatypeColor, Paint, null), ("stroke", datatypeColor, Paint, null), ("stroke-width", datatypeString, Paint, null),
            ("dash-style", datatypeEnum, Paint, new[] { "solid" }), ("start-cap", datatypeEnum, Paint, new[] { "round" }), ("end-cap", datatypeEnum, Paint, new[] { "round" }),
            ("font-family", datatypeString, Font, null), ("font-size", datatypeString, Font, null), ("font-size-adjust", datatypeString, Font, null),
            ("font-style", datatypeEnum, Font, new[] { "", "normal", "italic" }), ("font-variant", datatypeString, Font, null),
            ("font-weight", datatypeEnum, Font, new[] { "", "normal", "bold" }), ("font-stretch", datatypeEnum, Font, s_notSet),
            ("underline", datatypeEnum, Font, new[] { "", "underline" }), ("strikeout", datatypeEnum, Font, new[] { "", "strikeout" }),
            ("opacity", datatypeString, Opacity, null), ("fill-opacity", datatypeString, Opacity, null), ("stroke-opacity", datatypeString, Opacity, null),
            ("x", datatypeString, Specific, null), ("y", datatypeString, Specific, null), ("width", datatypeString, Specific, null), ("height", datatypeString, Specific, null),
            ("rx", datatypeString, Specific, null), ("ry", datatypeString, Specific, null), ("cx", datatypeString, Specific, null), ("cy", datatypeString, Specific, null),
            ("r", datatypeString, Specific, null), ("dx", datatypeString, Specific, null), ("dy", datatypeString, Specific, null), ("points", datatypeString, Specific, null),
            ("rotate", datatypeString, Specific, null), ("textLength", datatypeString, Specific, null), ("lengthAdjust", datatypeEnum, Specific, s_notSet),
            ("transform", datatypeString, Specific, null), ("guid", datatypeString, Specific, null), ("lock", datatypeString, Specific, null),
            ("hflip", datatypeString, Specific, null), ("vflip", datatypeString, Specific, null), ("zoom", datatypeString, Specific, null),
            ("rotate1", datatypeString, Specific, null), ("trapezia-type", datatypeEnum, Specific, s_trapezia),
            ("xlink:href", datatypeHRef, XLink, null), ("target", datatypeString, XLink, null), ("voice", datatypeString, XLink, null),
            ("voice-start", datatypeString, XLink, null), ("voice-stop", datatypeString, XLink, null),
            ("order", datatypeString, Property, null), ("show-mode", datatypeString, Property, null),
            ("question-time", datatypeString, Question, null), ("question-answer", datatypeString, Question, null), ("question-ratio", datatypeString, Question, null),
            ("spotlight", datatypeString, Page, null), ("screenshade", datatypeString, Page, null), ("self-research", datatypeString, Page, null),
            ("co-research", datatypeString, Page, null), ("summary-today", datatypeString, Page, null), ("assignment-today", datatypeString, Page, null),
            ("guide-today", datatypeString, Page, null),
            ("xmlns", datatypeString, Svg, null), ("version", datatypeString, Svg, null),
            ("background-image", datatypeEnum, Svg, new[] { "", "tiange", "mizi" }), ("background-align", datatypeEnum, Svg, new[] { "", "source", "center", "stretch", "tile" })
        };

        public SvgAttribute(SvgAttributeType type)
        {
            AttributeType = type;
        }

        public SvgAttributeType AttributeType { get; private set; }

        public object Value { get; set; }

        public string Name { get { return s_table[(int)AttributeType].name; } }

        public SvgAttributeDataType AttributeDataType { get { return s_table[(int)AttributeType].type; } }

        public SvgAttributeGroup AttributeGroup { get { return s_table[(int)AttributeType].group; } }

        public IList AttributeEnumValues { get { return s_table[(int)AttributeType].texts; } }

        /// <summary>
        /// "none" and "" are transparent; otherwise a colour name or #RRGGBB. Text that is neither
        /// reads as black.
        /// </summary>
        public Color String2Color(string s)
        {
            if (s == "none" || s == "")
                return Color.Transparent;
            try
            {
                return ColorTranslator.FromHtml(s);
            }
            catch
            {
                return Color.Black;
            }
        }

        /// <summary>
        /// The attribute as it is written in the element's tag: a space, the name and the quoted
        /// value; "" when there is no value. The characters that would break the XML are written
        /// as the substitutes SvgElement.SetAttributeValue reads back, except in an image href.
        /// </summary>
        public string GetXML()
        {
            string s;
            if (Value == null)
                return "";
            if (AttributeDataType == datatypeEnum)
            {
                int n = Convert.ToInt32(Value);
                string[] texts = s_table[(int)AttributeType].texts;
                s = n >= 0 && n < texts.Length ? texts[n] : "";
            }
            else if (Value is Color)
            {
                Color c = (Color)Value;
                s = c.A == 0 ? "none" : ColorTranslator.ToHtml(c);
            }
            else
            {
                s = Value.ToString();
            }
            if (s.Length == 0)
                return "";
            if (AttributeType != SvgAttributeType.attrXLink_HRef)
                s = s.Replace('<', 'ð').Replace('>', 'ñ').Replace('&', 'ò').Replace('\n', 'ó').Replace("\"", "&quot;");
            return " " + Name + "=\"" + s + "\"";
        }
    }
}
