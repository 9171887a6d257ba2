namespace TraceBook.Entity
{
    /// <summary>
    /// 作图状态
    /// </summary>
    public enum EState
    {
        /// <summary>
        /// idle
        /// </summary>
        Idle = 0,

        /// <summary>
        /// Text
        /// </summary>
        Text = 1,

        /// <summary>
        /// Polyline
        /// </summary>
        Polyline = 2,

        /// <summary>
        /// Shape
        /// </summary>
        Shape = 3,

        /// <summary>
        /// Rubber
        /// </summary>
        Rubber = 4
    }
}
