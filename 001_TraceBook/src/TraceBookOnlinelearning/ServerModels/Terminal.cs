namespace TraceBookOnlinelearning.ServerModels
{
    using System;

    /// <summary>
    /// 导师信息
    /// </summary>
    [Serializable]
    public class TutorEntity
    {
        /// <summary>
        /// 导师编号，固定值0，通过该编号保证导师端口唯一，不冲突
        /// </summary>
        public int TutorNum { get; set; }

        /// <summary>
        /// 导师ID
        /// </summary>
        public string TutorID { get; set; }

        /// <summary>
        /// 导师名称
        /// </summary>
        public string TutorName { get; set; }

        /// <summary>
        /// 导师学校
        /// </summary>
        public string TutorSchool { get; set; }

        /// <summary>
        /// 导师视频端口
        /// </summary>
        public uint TutorVideoPort { get; set; }

        /// <summary>
        /// 导师音频端口
        /// </summary>
        public uint TutorAudioPort { get; set; }

        /// <summary>
        /// 导师状态
        /// </summary>
        public HumanStatusEntity TutorStatus { get; set; }

        public TutorEntity()
        {
            // Number 0 puts the tutor on the session's base port and the one after it. This keeps
            // the tutor below the human ports, which start at number 1.
            TutorNum = 0;
            TutorStatus = new HumanStatusEntity();
            // Overrides two HumanStatusEntity defaults: the tutor starts with microphone and
            // keyboard writing enabled.
            TutorStatus.IsAudioGraphyEnable = true;
            TutorStatus.IsWhiteBoardWriteEnable = true;
        }
    }

    /// <summary>
    /// 终端类型
    /// </summary>
    [Serializable]
    public enum ClientTypes
    {
        /// <summary>
        /// Default is the zero value, so an unset ClientType reads as Default.
        /// </summary>
        Default,
        PC,
        PAD
    }

    /// <summary>
    /// 指导类型
    /// </summary>
    [Serializable]
    public enum GuidanceTypes
    {
        Default,
        OpenSharing
    }
}
