using PointF = System.Drawing.PointF;

namespace SvgLib.Framework.Interface
{
    public interface IStretchable
    {
        /// <summary>
        /// Resizes by dragging the scale handle to point.
        /// </summary>
        bool SvgStretch(PointF point);	// 拖动伸缩

        bool SvgScale(float scaleX, float scaleY);	// 按比例缩放
    }
}
