namespace TraceBook.Entity.ServerModels
{
    using System;

    using TraceBookOnlinelearning.ServerModels;

    /// <summary>
    /// 人员状态名称
    /// </summary>
    [Serializable]
    public enum HumanStatuNames
    {
        /// <summary>
        /// 人员状态是否启用
        /// </summary>
        HumanStatuEnable,

        /// <summary>
        /// 是否容许该人员登录
        /// </summary>
        HumanAllowLogon,

        /// <summary>
        /// 是否启用摄像头
        /// </summary>
        VideoGraphyEnable,

        /// <summary>
        /// 是否启用麦克风
        /// </summary>
        AudioGraphyEnable,

        /// <summary>
        /// 是否启用键盘书写
        /// </summary>
        WhiteBoardWriteEnable,

        /// <summary>
        /// 是否启用数位键书写
        /// </summary>
        PadWhiteBoardWriteEnable
    }
}
