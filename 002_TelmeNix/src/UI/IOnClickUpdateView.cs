namespace TelmeNix.UI
{
    /// <summary>
    /// Receives the draw and fill click actions; neither takes arguments.
    /// </summary>
    public interface IOnClickUpdateView
    {
        /// <summary>
        /// 画图
        /// </summary>
        void OnClickDrawView();
        /// <summary>
        /// 填充
        /// </summary>
        void OnClickFillView();
    }
}
