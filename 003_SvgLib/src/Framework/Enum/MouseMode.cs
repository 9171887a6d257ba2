namespace SvgLib.Framework.Enum
{
    //鼠标模式，指示当前鼠标拖动是什么操作
    public enum MouseMode
    {
        /// <summary>
        /// Idle is the first member, so a default-initialised mode means no drag is in progress.
        /// </summary>
        MouseMode_Idle,					// 无拖动操作
        MouseMode_Select,				// 拖动选择框
        MouseMode_Pan,					// 拖动平移
        MouseMode_Stretch,				// 拖动伸缩
        MouseMode_Rotate,				// 拖动旋转
        MouseMode_OCR,					// 拖动OCR
        MouseMode_RotateCenter,			// 拖动旋转中心
        MouseMode_SizeWE,				// 左右箭头
        MouseMode_SizeNS,				// 上下箭头
        MouseMode_DragHotPoint,			//拖动热点
    }
}
