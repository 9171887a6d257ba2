namespace SvgLib
{
    /// <summary>
    /// How a stroke is drawn: regular pen, brush, or line.
    /// </summary>
    public enum PenType
    {
        PenType_Regular,	// 普通笔
        PenType_Brush,		// 笔刷
        PenType_Line,		// 线条
    }

}
