namespace SvgLib.Framework
{
    /// <summary>
    /// Member order gives the numbers 0, 1, 2 used in saved text.
    /// </summary>
    public enum DrawStyle
    {
        // 拉伸
        Stretch,

        // 平铺
        Tile,

        //居中
        Center
    }
}
