/*
 * Declares moving by an offset and moving to an absolute position.
 */
namespace SvgLib.Framework.Interface
{
    public interface IPanable
    {
        bool SvgPan(float nDx, float nDy);	// 偏移nDx, nDy

        bool SvgPanTo(float xPos, float yPos);// 平移到绝对坐标
    }
}
