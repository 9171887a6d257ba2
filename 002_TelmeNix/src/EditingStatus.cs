using Android.Graphics; 

namespace TelmeNix
{
    /// <summary>
    /// 当前编辑状态
    /// </summary>
    public enum EditingStatus
    {
		/// <summary>
		/// 什么都不做
		/// </summary>
        IDLE,    
		
		/// <summary>
		/// 选择线
		/// </summary>
        SELECT,
		
		/// <summary>
		/// 移动对象
		/// </summary>
        PAN,   
		
		/// <summary>
		/// 拉伸对象
		/// </summary>
        STRETCH,
		
		/// <summary>
		/// 旋转对象
		/// </summary>
        ROTATE,
		
		/// <summary>
		/// 设置缩放大小
		/// </summary>
        OCR,
		
		/// <summary>
		/// 移动旋转中心
		/// </summary>
        ROTATECENTER,
		
		/// <summary>
		/// 拉动对象
		/// </summary>
        SIZEWE,
		
		/// <summary>
		/// 拉伸对象
		/// </summary>
        SIZENS,
		
		/// <summary>
		/// 移动热点
		/// </summary>
		DRAGHOTPOINT,
		
		/// <summary>
		/// 数学工具
		/// </summary>
		MATHTOOL
    };
}
