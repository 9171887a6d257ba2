/*
 * Represents an SVG image element that holds a raster bitmap and keeps two forms of its geometry
 * in step: string attributes and numeric fields. FinishEleAttr parses the strings into nX, nY,
 * WidthValue and HeightValue, applies any document-wide conversion scaling, and decodes the base64
 * href into imgElement. It then derives the center and stores the committed copies (the fields
 * ending in 0). Interactive edits (stretch, scale, pan, rotate) change the live values, and SvgEnd
 * copies them into the committed fields and writes them back as two-decimal attribute strings.
 * Undo and redo capture state through GetModifiableAttributes/SetModifiableAttributes and
 * GetOperation/Replay.
 */
using System;
using SvgLib.Framework;
using Android.Graphics;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using PointF = System.Drawing.PointF;
using Color = System.Drawing.Color;
using Bitmap = Android.Graphics.Bitmap;
namespace SvgLib.Elements
{
    /// <summary>
    /// Represents a image object.
    /// </summary>
    public class SvgImage : SvgElement
    {

        #region Attributes
        [BrowsableAttribute(false)]
        [CategoryAttribute("(Specific)")]
        [DescriptionAttribute("The x-axis coordinate of the side of the element which has the smaller x-axis coordinate value in the current user coordinate system. If the attribute is not specified, the effect is as if a value of 0 were specified.")]
        public string X 
        {
            get
            { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_X); }
            set
            { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_X, value); }
        }
        [BrowsableAttribute(false)]
        [CategoryAttribute("(Specific)")]
        [DescriptionAttribute("The y-axis coordinate of the side of the element which has the smaller y-axis coordinate value in the current user coordinate system. If the attribute is not specified, the effect is as if a value of 0 were specified.")]
        public string Y 
        {
            get
            { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_Y); }
            set
            { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Y, value); }
        }
        [BrowsableAttribute(false)]
        [CategoryAttribute("(Specific)")]
        [DescriptionAttribute("The width of the element. A value of zero disables rendering of the element.")]
        public string Width 
        {
            get
            { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_Width); }
            set
            { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Width, value); }
        }
        [BrowsableAttribute(false)]
        [CategoryAttribute("(Specific)")]
        [DescriptionAttribute("The height of the element. A value of zero disabl es rendering of the element.")]
        public string Height 
        {
            get
            { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_Height); }
            set
            { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Height, value); }
        }
        [BrowsableAttribute(false)]
        [CategoryAttribute("Style")]
        [DescriptionAttribute("This attribute assigns a (CSS) class name or set of class names to an element.")]
        public string Class 
        {
            get
            { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrStyle_Class); }
            set
            { SetAttributeValue(SvgAttribute.SvgAttributeType.attrStyle_Class, value); }
        }
        [BrowsableAttribute(false)]
        [CategoryAttribute("Style")]
        [DescriptionAttribute("This attribute specifies style information for the current element. The style attribute specifies style information for a single element.")]
        public string Style 
        {
            get
            { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrStyle_Style); }
            set
            { SetAttributeValue(SvgAttribute.SvgAttributeType.attrStyle_Style, value); }
        }
        [CategoryAttribute("(Specific)")]
        [DescriptionAttribute("Url of the image file.")]
        [BrowsableAttribute(false)]
        public string HRef
        {
            get {
                // A non-empty m_strWmfHRef is returned as-is and takes precedence over the bitmap.
                // Otherwise the href is rebuilt from imgElement on every read rather than stored.
                if (m_strWmfHRef.Length > 0)
                {
                    return m_strWmfHRef;
                }
                else
                {
                    if (imgElement == null)
                    {
                        return null;
                    }

                    // The bitmap is encoded as PNG into memory and base64-encoded behind the same
                    // "data:;base64," prefix that DecodeWithString requires, so assigning this
                    // value back to HRef decodes it again.
                    MemoryStream ms = new MemoryStream();

                    imgElement.Compress(Bitmap.CompressFormat.Png, 0, ms);
                    string str = null;
                    try
                    {
                        str = System.Convert.ToBase64String(ms.ToArray(), 0, (int)ms.Length);
                    }
                    catch (ArgumentNullException)
                    {
                        return null;
                    }
                    ms.Close();
                    string strhref = "data:;base64," + str;
                    str = null;
                    // Asks the Java runtime to collect garbage once the temporary PNG bytes and
                    // base64 string are no longer referenced.
                    Java.Lang.JavaSystem.Gc();
                    return strhref;
                }
            }
            // The setter stores nothing in the attribute table. It only decodes a prefixed base64
            // string into imgElement, and any other string is silently ignored.
            set
            { DecodeWithString(value); }
        }
        [CategoryAttribute("(Opacity)")]
        [DescriptionAttribute("Opacity of image")]
        public string Opacity
        {
            get
            { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrOpacity_Opacity); }
            set
            { SetAttributeValue(SvgAttribute.SvgAttributeType.attrOpacity_Opacity, value); }
        }

        [CategoryAttribute("(Specific)")]
        [BrowsableAttribute(false)]
        [DescriptionAttribute("For rounded rectangles, the x-axis radius of the ellipse used to round off the corners of the rectangle.")]
        public string RX
        {
            get
            { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_RX); }
            set
            { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_RX, value); }
        }

        [CategoryAttribute("(Specific)")]
        [DescriptionAttribute("For rounded rectangles, the y-axis radius of the ellipse used to round off the corners of the rectangle.")]
        [BrowsableAttribute(false)]
        public string RY
        {
            get
            { return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_RY); }
            set
            { SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_RY, value); }
        }

        #endregion
        #region Private Variables

        /// <summary>原图像绘制点集合</summary>
        public PointF[] pointArray;
        /// <summary>辅助集合</summary>
        public PointF[] pointArray0;
        /// <summary>设置可否为图片设定为前景色</summary>
        public bool bFillColor = false;
        /// <summary>
        /// Top-left corner of the image in user coordinates; SvgEnd recomputes it from the
        /// committed center and size.
        /// </summary>
        public Color mForeColor;
        public float nX;
        public float nY;
        /// <summary>
        /// The decoded bitmap. This class disposes it when DecodeWithString replaces it and in
        /// Finialize, and DrawShape skips drawing once its native handle is gone.
        /// </summary>
        public Bitmap imgElement;
        private Color m_colorTransparent;
        /// <summary>
        /// Opacity on a 0–255 scale. Init starts it at 0xFF, and FinishEleAttr resets it to 255
        /// when neither RX nor RY is set.
        /// </summary>
        public int nOpacity;
        public bool m_bImageAnimator = true;
        private string m_strWmfHRef = "";

        #endregion

        #region Striped Class Methods

        /// <summary>
        /// Initializes a new instance of the SvgImage class.
        /// </summary>
        /// <param name="doc">The SvgDoc</param>
        public SvgImage(SvgDoc doc) : base(doc)
        {
            Init();
        }


        /// <summary>
        /// Initializes a new instance of the SvgImage class.
        /// </summary>
        /// <param name="doc">The SvgDoc</param>
        /// <param name="sX">X-axis value</param>
        /// <param name="sY">Y-axis value</param>
        /// <param name="sWidth">Width value</param>
        /// <param name="sHeight">Height value</param>
        /// <param name="sHRef">Image url</param>
        public SvgImage(SvgDoc doc, string sX, string sY, string sWidth, string sHeight, string sHRef)
            : base(doc)
        {
            // Init must run first: it clears imgElement and zeroes WidthValue/HeightValue. Because
            // those values are still 0 when HRef is assigned, a decodable sHRef replaces the Width
            // and Height just assigned with the bitmap's pixel size.
            Init();
            X = sX;
            Y = sY;
            Width = sWidth;
            Height = sHeight;
            HRef = sHRef;
        }

        /// <summary>
        /// Registers every attribute with an empty value. FinishEleAttr treats an empty string as
        /// "not specified" and leaves the matching numeric field at the default set here.
        /// </summary>
        private void Init()
        {
            ElementName = "image";
            ElementFriendName = "图像";
            ElementType = SvgElementType.typeImage;
            
            nX = 0;
            nY = 0;
            WidthValue = 0;
            HeightValue = 0;
            WidthValue0 = 0;
            HeightValue0 = 0;

            nOpacity = 0xFF;

            imgElement = null;
            initLink();
            m_colorTransparent = Color.Transparent;


            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_X, "");
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_Y, "");
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_Width, "");
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_RX, "");
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_RY, "");
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_Height, "");
            AddAttr(SvgAttribute.SvgAttributeType.attrXLink_HRef, "");
            AddAttr(SvgAttribute.SvgAttributeType.attrStyle_Class, "");
            AddAttr(SvgAttribute.SvgAttributeType.attrStyle_Style, "");

            AddAttr(SvgAttribute.SvgAttributeType.attrOpacity_Opacity, "");
        }

        /// <summary>
        /// Set image data.
        /// </summary>
        /// <param name="image">Bitmap image</param>
        /// <returns>Indicate successful or not</returns>
        public bool EncodeWithImage(Bitmap image)
        {
            // Stores the given bitmap reference and copies its pixel size into the numeric fields
            // only. The Width/Height attribute strings are updated at the next SvgEnd. A null
            // image throws when its Width is read.
            imgElement = image;
            WidthValue = imgElement.Width;
            HeightValue = imgElement.Height;

            return true;
        }


        /// <summary>
        /// Set image data.
        /// </summary>
        /// <param name="inputFileName">Raster image url</param>
        /// <returns>Indicate successful or not</returns>
        public bool EncodeWithString(string inputFileName)
        {
            // BitmapFactory returns null for a path it cannot decode. In that case the method
            // returns false and leaves the current bitmap and sizes untouched.
            Bitmap bmp = BitmapFactory.DecodeFile(inputFileName);
            if (bmp == null)
                return false;
            imgElement = bmp;
            WidthValue = imgElement.Width;
            HeightValue = imgElement.Height;

            return true;
        }

        /// <summary>
        /// Set image data with base64 string
        /// </summary>
        /// <param name="strData">Base64 image string</param>
        public void DecodeWithString(string strData)
        {
            // Only the exact 13-character prefix "data:;base64," is accepted, which is why
            // Substring(13) is used. For example, "data:;base64,iVBOR..." decodes "iVBOR...".
            // Typed forms such as "data:image/png;base64," are ignored.
            if (!strData.StartsWith("data:;base64,"))
            {
                return;
            }
            byte[] buff = null;
            try
            {
                buff = System.Convert.FromBase64String(strData.Substring(13));
            }
            catch (ArgumentNullException)
            {
                return;
            }
            catch (FormatException)
            {
                return;
            }
            // The previous bitmap is disposed only after the base64 text parsed successfully, so
            // malformed input keeps the existing image. If the bytes are not a decodable image,
            // imgElement becomes null and the size getters return 0.
            if (imgElement != null)
            {
                imgElement.Dispose();
            }
            imgElement = BitmapFactory.DecodeByteArray(buff, 0, buff.Length);
            // Size is taken from the bitmap only when no positive size is set yet. For example,
            // WidthValue 0 with a 120-pixel-wide bitmap gives WidthValue 120 and Width "120".
            if (WidthValue <= 0)
            {
                WidthValue = GetImageWidth();
                Width = WidthValue.ToString(localFormatProvider);
            }
            if (HeightValue <= 0)
            {
                HeightValue = GetImageHeight();
                Height = HeightValue.ToString(localFormatProvider);
            }
        }
        /// <summary>
        /// Get the width of image
        /// </summary>
        /// <returns>Width value</returns>
        public int GetImageWidth()
        {
            // Returns 0 when there is no bitmap, which lets callers use this as a fallback size
            // without a null check.
            if (imgElement == null)
            {
                return 0;
            }
            return imgElement.Width;
        }

        /// <summary>
        /// Get the height of image
        /// </summary>
        /// <returns>Height value</returns>
        public int GetImageHeight()
        {
            if (imgElement == null)
            {
                return 0;
            }
            return imgElement.Height;
        }
        #endregion

        /// <summary>
        /// Finish the attribute of the object
        /// </summary>
        public override void FinishEleAttr()
        {
            base.FinishEleAttr();

            // Each coordinate is parsed only when its attribute is non-empty, so an unspecified X
            // keeps the value already in nX (0 after Init).
            if (X.Length > 0)
            {
                nX = SvgDoc.ParseFloat(X, localFormatProvider);
            }

            if (Y.Length > 0)
            {
                nY = SvgDoc.ParseFloat(Y, localFormatProvider);
            }
            // In this element RX and RY store the rotation center, not corner radii. SvgEnd writes
            // XRotateCenter/YRotateCenter back into them.
            if (RX.Length > 0)
            {
                XRotateCenter = SvgDoc.ParseFloat(RX, localFormatProvider);
            }
            if (RY.Length > 0)
            {
                YRotateCenter = SvgDoc.ParseFloat(RY, localFormatProvider);
            }

            if (Width.Length > 0)
            {
                WidthValue = SvgDoc.ParseFloat(Width, localFormatProvider);

            }
            if (Height.Length > 0)
            {
                HeightValue = SvgDoc.ParseFloat(Height, localFormatProvider);
            }

            ParseTransformData(Transform);

            // In conversion mode, sizes and Y are multiplied by the root ratios, and X-type values
            // become (v + m_nXDiff) * scale − m_nXDiff. For example, nX 10, m_nXDiff 5 and scale 2
            // give 10*2 + (10 − 5) = 25. The attributes are then rewritten with two decimals so
            // they match the scaled fields.
            if (this.m_doc.GetSvgRoot().m_bConvert)
            {
                //算出放大倍数
                float nXScale = this.m_doc.GetSvgRoot().m_nXRatio;
                float nYScale = this.m_doc.GetSvgRoot().m_nYRatio;

                XRotateCenter = XRotateCenter*nXScale + (m_nXDiff*nXScale - m_nXDiff);
                YRotateCenter *= nYScale;

                WidthValue *= nXScale;
                HeightValue *= nYScale;
                nX = nX * nXScale + (m_nXDiff * nXScale - m_nXDiff); ;
                nY *= nYScale;

                //更新attribute
                X = nX.ToString("f2", localFormatProvider);
                Y = nY.ToString("f2", localFormatProvider);
                RX = XRotateCenter.ToString("f2", localFormatProvider);
                RY = YRotateCenter.ToString("f2", localFormatProvider);
                Width = WidthValue.ToString("f2", localFormatProvider);
                Height = HeightValue.ToString("f2", localFormatProvider);

                // The committed rotation values are refreshed before SetTransformData so the
                // rebuilt transform uses the converted rotation center.
                XRotateCenter0 = XRotateCenter;
                YRotateCenter0 = YRotateCenter;
                RotateAngle0 = RotateAngle;

                SetTransformData();

            }
            if (Opacity.Length > 0)
            {
                // The value is truncated to an integer, so "0.5" gives 0. The 0–255 scale of
                // nOpacity is assumed.
                nOpacity = (int)SvgDoc.ParseFloat(Opacity, localFormatProvider);
            }

            // The href payload is decoded only when no bitmap is loaded, and the attribute is then
            // cleared. The image data lives in imgElement, and the HRef getter regenerates the
            // string on demand.
            if (imgElement == null)
            {
                DecodeWithString(GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrXLink_HRef));
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrXLink_HRef, "");
            }
            // If either dimension is still 0, both are replaced by the bitmap's pixel size, or by
            // 0 when there is no bitmap.
            if (WidthValue == 0 || HeightValue == 0)
            {
                WidthValue = GetImageWidth();
                HeightValue = GetImageHeight();
            }

            // The center is the top-left corner plus half the size. For example, nX 10 and width
            // 100 give XCenter 60.
            XCenter = nX + WidthValue / 2;
            YCenter = nY + HeightValue / 2;

            XCenter0 = XCenter;
            YCenter0 = YCenter;
            WidthValue0 = WidthValue;
            HeightValue0 = HeightValue;

            // With no stored rotation center, rotation pivots on the box center. This branch also
            // forces opacity back to 255, overriding any value parsed above.
            if (RX.Length <= 0 && RY.Length <= 0)
            {
                XRotateCenter = XCenter;
                YRotateCenter = YCenter;
                nOpacity = 255;
                Opacity = "255";
            }

            //图像中心点
            XRotateCenter0 = XRotateCenter;
            YRotateCenter0 = YRotateCenter;

            // Bounds are reported relative to the element's center, matching the rectangle
            // DrawShape paints into.
            OnBoundingUpdated((-WidthValue / 2), (-HeightValue / 2), WidthValue, HeightValue, 0);
        }

        /// <summary>
        /// Draw the image
        /// </summary>
        /// <param name="g">Canvas</param>
        public override void DrawShape(Canvas g)
        {
            // A disposed bitmap keeps its object reference but has a zero native handle, so both
            // conditions are checked.
            if (imgElement == null || imgElement.Handle == IntPtr.Zero) return;
            PrepareTransformAndPainter(g);
            painter.Dither = true;
            // The whole bitmap is scaled into a rectangle centered on the local origin. For
            // example, width 100 and height 50 give left/top/right/bottom of (−50, −25, 50, 25).
            g.DrawBitmap(imgElement,
                new Rect(0, 0, imgElement.Width, imgElement.Height),
                new RectF((-WidthValue / 2), (-HeightValue / 2), WidthValue / 2, HeightValue / 2), painter);
            // The selection mark is drawn before g.Restore, so it shares the canvas state the
            // image was drawn with.
            if (Selected)
            {
                DrawSelectedMark(g, false);

            }
            g.Restore();
        }

        /// <summary>
        /// Rotate the object according to the angle
        /// </summary>
        /// <param name="nDiffAngle">Rotate angle</param>
        /// <returns>Indicate successful or not</returns>
        public override bool SvgAngleRotate(float nDiffAngle)
        {
            // Rotation is refused while bFillColor is set, and false is returned without calling
            // the base.
            if (bFillColor)
            {
                return false;
            }
            base.SvgAngleRotate(nDiffAngle);
            return true;

        }

        /// <summary>
        /// Start to move the object
        /// </summary>
        /// <param name="nDx">The offset value on the x-axis</param>
        /// <param name="nDy">The offset vlaue on the y-axis</param>
        /// <returns>Indicate successful or not</returns>
        public override bool SvgPan(float nDx, float nDy)
        {
            // Returns true whatever the base pan does.
            base.SvgPan(nDx, nDy);
            return true;
        }


        /// <summary>
        /// Finish stretch,set the flag
        /// </summary>
        /// <param name="dXref">Scale rate in the x-axis</param>
        /// <param name="dYref">Scale rate in the y-axis</param>
        /// <returns>Indicate successful or not</returns>
        public override bool SvgStretch0(double dXref, double dYref)
        {
            // Scales the committed size by the factors, and writes the result to both the live and
            // committed size without moving the center.
            if (!m_bCanStretch)
            {
                return false;
            }
            // A result larger than 4000 in either dimension is rejected. For example, width 1000
            // with dXref 5 gives 5000, so the stretch is refused and nothing changes.
            if (WidthValue0 * dXref > 4000 || HeightValue0 * dYref > 4000)
            {
                return false;
            }

            WidthValue0 = WidthValue = (float)(WidthValue0 * dXref);
            HeightValue0 = HeightValue = (float)(HeightValue0 * dYref);

            OnBoundingUpdated((-WidthValue / 2), (-HeightValue / 2), WidthValue, HeightValue, 0);
            return true;
        }


        /// <summary>
        /// Stretch the object to the given point
        /// </summary>
        /// <param name="point">The stretch point</param>
        public override bool SvgStretch(PointF point)
        {
            if (!base.SvgStretch(point))
            {
                return false;
            }
            //先获取用户坐标系
            PointF rawPoint = TranslatePointToCenterRaw(point);

            // Offset of the point from the committed right and bottom edges. For example,
            // WidthValue0 100 and rawPoint.X 70 give rawX 20, so nEndX is 120: the far corner
            // follows the pointer.
            float rawX = rawPoint.X - WidthValue0 / 2;
            float rawY = rawPoint.Y - HeightValue0 / 2;

            float nDiffX = rawX;
            float nDiffY = rawY;

            float nEndX = WidthValue0 + nDiffX;
            float nEndY = HeightValue0 + nDiffY;

            // The new size must be at least 8 in each dimension, or 15 for an element named
            // "compasses". Otherwise the stretch is refused and the previous size stays.
            if (nEndX < 8 || nEndY < 8)
            {
                return false;
            }
            if (ElementName == "compasses")
            {
                if (nEndX < 15 || nEndY < 15)
                {
                    return false;
                }
            }

            // An off-center rotation pivot is reset before resizing, so the center arithmetic
            // below works from matching center and pivot values.
            if (XCenter0 != XRotateCenter0 || YCenter0 != YRotateCenter0)
            {
                ResetRotateCenter();
            }

            float UncentreX = 0;
            float UncentreY = 0;
            // The growth vector is rotated by RotateAngle0 degrees into canvas coordinates, so the
            // center moves along the element's rotated axes.
            if (this.Rotated)
            {

                double UncentreXDouble = nDiffX * Math.Cos((RotateAngle0) * Math.PI / 180) - nDiffY * Math.Sin((RotateAngle0) * Math.PI / 180);
                double UncentreYDouble = nDiffY * Math.Cos((RotateAngle0) * Math.PI / 180) + nDiffX * Math.Sin((RotateAngle0) * Math.PI / 180);

                UncentreX = (float)UncentreXDouble;
                UncentreY = (float)UncentreYDouble;

            }
            else
            {
                UncentreX = nDiffX;
                UncentreY = nDiffY;
            }



            // The center moves by half the growth, which keeps the opposite corner fixed. For
            // example, an unrotated 20-unit widening moves XCenter by 10.
            float newXCenter = XCenter0 + UncentreX / 2;
            float newYCenter = YCenter0 + UncentreY / 2;

            float newXRotateCenter = 0;
            float newYRotateCenter = 0;
            newXRotateCenter = XRotateCenter0 + UncentreX / 2;
            newYRotateCenter = YRotateCenter0 + UncentreY / 2;


            XCenter = newXCenter;
            YCenter = newYCenter;

            XRotateCenter = newXRotateCenter;
            YRotateCenter = newYRotateCenter;

            WidthValue = Math.Abs(nEndX);
            HeightValue = Math.Abs(nEndY);


            // Only the live values change here; the committed ones are updated when SvgEnd runs.
            OnBoundingUpdated((-WidthValue / 2), (-HeightValue / 2), WidthValue, HeightValue, 0);
            return true;

        }

        /// <summary>
        /// Stretch the object according to the given rate
        /// </summary>
        /// <param name="scaleX">Scale rate in the x-axis</param>
        /// <param name="scaleY">Scale rate in the y-axis</param>
        /// <returns>Indicate successful or not</returns>
        public override bool SvgScale(float scaleX,float scaleY)
        {
            // The center and size are scaled about the canvas origin, while the rotation center is
            // left unscaled. SvgEnd then commits the result right away.
            XCenter *= scaleX;
            YCenter *= scaleY;
            WidthValue *= scaleX;
            HeightValue *= scaleY;
            this.SvgEnd();

            return true;
        }

        /// <summary>
        /// Finish the operations of this object
        /// </summary>
        /// <returns>Indicate successful or not</returns>
        public override bool SvgEnd()
        {

            // Commits the live geometry as the new baseline for the next interactive operation.
            XCenter0 = XCenter;
            YCenter0 = YCenter;
            XRotateCenter0 = XRotateCenter;
            YRotateCenter0 = YRotateCenter;
            RotateAngle0 = RotateAngle;

            WidthValue0 = WidthValue;
            HeightValue0 = HeightValue;

            // The top-left corner is derived back from the center. For example, center 60 and
            // width 100 give nX 10, written as "10.00".
            nX = XCenter0 - WidthValue0 / 2;
            nY = YCenter0 - HeightValue0 / 2;

            X = nX.ToString("f2", localFormatProvider);
            Y = nY.ToString("f2", localFormatProvider);
            RX = XRotateCenter.ToString("f2", localFormatProvider);
            RY = YRotateCenter.ToString("f2", localFormatProvider);
            Opacity = nOpacity.ToString(localFormatProvider);
            Width = WidthValue0.ToString("f2", localFormatProvider);
            Height = HeightValue0.ToString("f2", localFormatProvider);

            // The attributes are rewritten before SetTransformData and the base SvgEnd, so both
            // see the committed values.
            SetTransformData();

            base.SvgEnd();
            return true;
        }

        /// <summary>
        /// Finialize the object
        /// </summary>
        public override void Finialize()
        {
            base.Finialize();
            // Releases the bitmap's native memory. After this, DrawShape returns early because the
            // handle is zero.
            if (imgElement != null)
            {
                imgElement.Dispose();
            }
        }


        /// <summary>
        /// Get all the attribute string of this object.Before operations,we get this string,then resume from string
        /// </summary>
        /// <returns>The attribute string</returns>
        public override string GetModifiableAttributes()
        {
            // Produces "transform:X Y RX RY Width Height " with a trailing space. The image data
            // is not part of the snapshot.
            string attr = Transform + ":" + X + " " + Y + " " + RX + " " + RY + " " + Width + " " + Height + " ";
            return attr;
        }

        /// <summary>
        /// Resume this object according to the attribute string
        /// </summary>
        /// <param name="attr">The attribute string,get from GetModifiableAttributes</param>
        public override void SetModifiableAttributes(string attr)
        {
            // The string must split into exactly two parts on ':', so a transform that itself
            // contains ':' makes the restore a no-op.
            string[] arrTran = attr.Split(new char[] { ':' });
            if (arrTran.Length != 2)
            {
                return;
            }
            ParseTransformData(arrTran[0]);
            Transform = arrTran[0];

            // Split keeps empty entries, so empty attribute values still hold their position. The
            // trailing space adds a seventh, empty item, which is why at least six are required.
            string[] arr = arrTran[1].Split(new char[] { ' ' });
            if (arr.Length < 6)
            {
                return;
            }
            X = arr[0];
            Y = arr[1];
            RX = arr[2];
            RY = arr[3];
            Width = arr[4];
            Height = arr[5];
            // Re-parses the restored strings so all derived fields, including center, bounds and
            // transform, are rebuilt.
            FinishEleAttr();
        }

        /// <summary>
        /// Create a corresponding operation object according to the operationtype
        /// </summary>
        /// <param name="type">The specified operation type</param>
        /// <returns>The operation object of this element</returns>
        public override SvgOperation GetOperation(SvgOperationManager.OperationType type)
        {
            SvgOperation operation = null;
            switch (type)
            {
                case SvgOperationManager.OperationType.OperationType_SnapShot:
                    GetModifiableAttributes();

                    break;
                // Each operation records the state needed to replay it: the initial stretch point
                // for create, the center for move, the angle for rotate, and the current stretch
                // point for stretch. Other types return null.
                case SvgOperationManager.OperationType.OperationType_Create:
                    operation = new SvgOperationCreate(type, this);
                    (operation as SvgOperationCreate).ptInitStretch = this.m_ptInitStretchCurrent;
                    break;
                case SvgOperationManager.OperationType.OperationType_Move:
                    operation = new SvgOperationMove(type, this);
                    (operation as SvgOperationMove).XCenter = XCenter;
                    (operation as SvgOperationMove).YCenter = YCenter;
                    break;
                case SvgOperationManager.OperationType.OperationType_Rotate:
                    operation = new SvgOperationRotate(type, this);
                    (operation as SvgOperationRotate).RotateAngle = RotateAngle;
                    break;
                case SvgOperationManager.OperationType.OperationType_Stretch:
                    operation = new SvgOperationStretch(type, this);
                    (operation as SvgOperationStretch).point = this.m_ptStretchCurrent;
                    break;
                default:
                    break;
            }

            return operation;
        }

        /// <summary>
        /// Replay the operation
        /// </summary>
        /// <param name="oper">The operation object saved</param>
        public override void Replay(SvgOperation oper)
        {
            // Every type except create is replayed by the base. Create re-runs the initial stretch
            // from the saved point, then SvgEnd commits the resulting geometry.
            if (oper.operationtype != SvgOperationManager.OperationType.OperationType_Create)
            {
                base.Replay(oper);
                return;
            }
            else
            {
                SvgOperationCreate operation = (SvgOperationCreate)oper;

                m_ptInitStretchCurrent = operation.ptInitStretch;

                SvgStretchInit(m_ptInitStretchCurrent);
                SvgEnd();
            }

        }




    }
}
