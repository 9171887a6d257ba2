using SvgLib.Framework;

namespace SvgLib.Elements
{
    /// <summary>
    /// Stroke whose width changes along it. In a stroke being drawn (SvgManager.PolylinePoints)
    /// a point whose X is above NodeMark is no vertex but a separator: its Y is the width of the
    /// segment that ends there, and the point after it is a placeholder.
    /// </summary>
    public class SvgModePolyline : SvgPolyline
    {
        public static float NodeMark = 100000f;

        public SvgModePolyline(SvgDoc doc)
            : base(doc)
        {
            ElementType = SvgElementType.typeModePolyline;
        }
    }
}
