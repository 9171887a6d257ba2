namespace SvgLib
{
    /// <summary>
    /// 画笔类型
    /// 一种画笔只能有一种,不能组合使用
    /// </summary>
    public enum SvgSpecialPenType
    {
        /// <summary>
        /// None is 0, so a default-initialised value means no special pen; only one kind can apply
        /// at a time.
        /// </summary>
        SvgSpecialPenType_None = 0,
        SvgSpecialPenType_SolidBrush,				// 单色画刷
        SvgSpecialPenType_LinearGradientBrush,		// 线性渐变画刷
        SvgSpecialPenType_PathGradientBrush,		// 渐变画刷
        SvgSpecialPenType_HatchBrush,				// 阴影画刷
        SvgSpecialPenType_TextureBrush,				// 平铺类型的画刷
        SvgSpecialPenType_TextureBrush2,			// 伸缩以填充的画刷
        SvgSpecialPenType_TextureBrush3,			// 自适应的画刷
    };
}
