/*
 * Holds the position and font size of a text span, parsed from its string attributes, and draws
 * its text through the shared painter only when nested directly in a text element. FinishEleAttr
 * fills xPos, yPos and nFontSize. It can also rescale the position by the document root's
 * conversion ratios and write the result back to X and Y. DrawShape and GetSize then read those
 * fields. DrawShape offsets the text by half the parent's size, while GetSize measures with its
 * own Paint and leaves the shared painter's state alone.
 */
using System;
using Android.Graphics;
using System.Drawing;
using SvgLib.Framework;



namespace SvgLib.Elements
{
    /// <summary>
    /// Represents an svg text span element.
    /// </summary>
    public class SvgTSpan : SvgText
    {
        /// <summary>
        /// Position set by FinishEleAttr; it stays zero until then, or when X or Y is empty.
        /// </summary>
        public float xPos;
        public float yPos;
        /// <summary>
        /// Font size held as a whole number; it stays zero when FontSize is empty.
        /// </summary>
        public float nFontSize;

        public SvgTSpan(SvgDoc doc)
            : base(doc)
        {
            Init();
        }

        private void Init()
        {
            xPos = 0;
            yPos = 0;
            nFontSize = 0;

            initLink();

            ElementName = "tspan";
            ElementType = SvgElement.SvgElementType.typeTSpan;
        }

        public override void FinishEleAttr()
        {
            // An empty X or Y leaves that coordinate at the zero set by Init.
            if (this.X.Length>0)
            {
                xPos = SvgDoc.ParseFloat(this.X, SvgElement.localFormatProvider);
            }
            if (this.Y.Length > 0)
            {
                yPos = SvgDoc.ParseFloat(this.Y, SvgElement.localFormatProvider);
            }

            // With conversion on, x becomes (x + m_nXDiff) * ratio - m_nXDiff, so x = -m_nXDiff
            // maps to itself: x 10, ratio 2, diff 5 gives 20 + (10 - 5) = 25. The scaled values
            // are written back with two decimals, so a second call would scale them again.
            if (m_doc.GetSvgRoot().m_bConvert)
            {
                float fRatioX = m_doc.GetSvgRoot().m_nXRatio;
                float fRatioY = m_doc.GetSvgRoot().m_nYRatio;
                xPos = xPos * fRatioX + (m_nXDiff * fRatioX-m_nXDiff);
                yPos *= fRatioY;
                X = xPos.ToString("f2", SvgElement.localFormatProvider);
                Y = yPos.ToString("f2", SvgElement.localFormatProvider);
            }

            // TrimEnd removes any run of trailing 'p' and 't' characters, so "12pt" becomes "12".
            // Convert.ToInt32 then rounds half to even, so 12.5 gives 12 and 13.5 gives 14.
            if (this.FontSize.Length > 0)
            {
                nFontSize = System.Convert.ToInt32(SvgDoc.ParseFloat(this.FontSize.TrimEnd("pt".ToCharArray()), SvgElement.localFormatProvider), SvgElement.localFormatProvider);
            }

        }

        public override void DrawShape(Canvas g)
        {
            SvgText floatingText;

            SvgElement parent=this.Parent;
            // A span outside a text element draws nothing, and the cast below relies on this type
            // check.
            if (parent != null && parent.ElementType == SvgElement.SvgElementType.typeText)
            {
                floatingText = (SvgText)parent;

                // ScaleRatio scales the stored size: 12 at ratio 1.5 gives 18.
                float fFontSize = nFontSize * ScaleRatio;
                SvgElement.painter.TextSize = fFontSize;
                // Alpha is fixed at 255, so the alpha channel of Fill is not used.
                SvgElement.painter.Color = Android.Graphics.Color.Argb(255, Fill.R, Fill.G, Fill.B);
                SvgElement.painter.SetStyle(Paint.Style.Fill);

                if (FontStyle == SvgAttribute.SvgFontStyle.italic && FontWeight == SvgAttribute.SvgFontWeight.bold)
                {
                     SvgElement.painter.SetTypeface(Typeface.Create(FontFamily, TypefaceStyle.BoldItalic));
                }
                else if (FontStyle == SvgAttribute.SvgFontStyle.italic)
                {
                    SvgElement.painter.SetTypeface(Typeface.Create(FontFamily, TypefaceStyle.Italic));               
                }
                else if (FontWeight == SvgAttribute.SvgFontWeight.bold)
                {
                    SvgElement.painter.SetTypeface(Typeface.Create(FontFamily, TypefaceStyle.Bold));                  
                }
                else
                {
                  SvgElement.painter.SetTypeface(Typeface.Create(FontFamily, TypefaceStyle.Normal));    
                }

                // Both flags are set in every branch because the painter is static and shared, so
                // a value left by an earlier element would otherwise carry over.
                if (Underline == SvgAttribute.SvgFontUnderline.underline)
                {
                    SvgElement.painter.UnderlineText = true;
                }
                else
                {
                    SvgElement.painter.UnderlineText = false;
                }

                if (Strikeout == SvgAttribute.SvgFontStrikeout.strikeout)
                {
                    SvgElement.painter.StrikeThruText = true;
                }
                else
                {
                    SvgElement.painter.StrikeThruText = false;
                }

                

          
                float fontAscent = SvgElement.painter.GetFontMetrics().Ascent;
                float fontDescent = SvgElement.painter.GetFontMetrics().Descent;
 
                // The text is shifted left and up by half the parent's width and height: xPos 100
                // with a parent 40 wide starts at x 80. Canvas.DrawText treats the y value as the
                // text baseline.
                g.DrawText(
                    this.ElementValue, xPos - floatingText.WidthValue /2, yPos - floatingText.HeightValue /2, SvgElement.painter);


            }
        }

        /// <summary>
        /// Returns the width of ElementValue and a line height of descent minus ascent, using a
        /// fresh Paint set up as DrawShape sets the painter. Android's ascent is negative, so
        /// ascent -9 and descent 3 give a height of 12.
        /// </summary>
        public SizeF GetSize()
        {
            float fFontSize = nFontSize * ScaleRatio;

            Paint paint = new Paint();

            paint.TextSize = fFontSize;

            if (FontStyle == SvgAttribute.SvgFontStyle.italic && FontWeight == SvgAttribute.SvgFontWeight.bold)
            {
                paint.SetTypeface(Typeface.Create(FontFamily, TypefaceStyle.BoldItalic));
            }
            else if (FontStyle == SvgAttribute.SvgFontStyle.italic)
            {
                paint.SetTypeface(Typeface.Create(FontFamily, TypefaceStyle.Italic));
            }
            else if (FontWeight == SvgAttribute.SvgFontWeight.bold)
            {
                paint.SetTypeface(Typeface.Create(FontFamily, TypefaceStyle.Bold));
            }
            else
            {
                paint.SetTypeface(Typeface.Create(FontFamily, TypefaceStyle.Normal));
            }

            if (Underline == SvgAttribute.SvgFontUnderline.underline)
            {
                paint.UnderlineText = true;
            }
            else
            {
                paint.UnderlineText = false;
            }

            if (Strikeout == SvgAttribute.SvgFontStrikeout.strikeout)
            {
                paint.StrikeThruText = true;
            }
            else
            {
                paint.StrikeThruText = false;
            }
       

            float fontAscent = paint.GetFontMetrics().Ascent;
            float fontDescent = paint.GetFontMetrics().Descent;
            return new SizeF(paint.MeasureText(ElementValue), fontDescent - fontAscent);
        }

        public override void Finialize ()
        {
            base.Finialize ();
        }
    }
}
