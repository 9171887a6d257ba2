/*
 * Declares rotating by an angle difference and rotating to an absolute angle.
 */
namespace SvgLib.Framework.Interface
{
    public interface IRotatable
    {
        bool SvgRotate(float nDiffAngle);	// 偏移nAngle度

        bool SvgRotateTo(float nAngle);	// 旋转到绝对角度
    }
}
