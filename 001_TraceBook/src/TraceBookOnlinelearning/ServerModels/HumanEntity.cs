namespace TraceBookOnlinelearning.ServerModels
{
    using System;

    /// <summary>
    /// 用户信息
    /// </summary>
    [Serializable]
    public class HumanEntity
    {
        /// <summary>
        /// 学生编号，在学生班级编号下，通过该编号保证学生端口唯一，不冲突
        /// </summary>
        public int HumanNum { get; set; }

        /// <summary>
        /// 学生ID
        /// </summary>
        public string HumanID { get; set; }

        /// <summary>
        /// 学生名称
        /// </summary>
        public string HumanName { get; set; }
        
        /// <summary>
        /// 学生视频端口
        /// </summary>
        public uint HumanVideoPort { get; set; }        

        /// <summary>
        /// 学生音频端口
        /// </summary>
        public uint HumanAudioPort { get; set; }

        /// <summary>
        /// 状态属性
        /// </summary>
        public HumanStatusEntity HumanStatus { get; set; }

        /// <summary>
        /// Init ctor
        /// </summary>
        public HumanEntity()
        {
            // Created here so a new entity always carries a status object. The port fields stay 0
            // until GuidanceEntity.ResetGuidanceNum assigns them.
            HumanStatus = new HumanStatusEntity();
        }
    }

    /// <summary>
    /// 学生状态
    /// </summary>
    [Serializable]
    public class HumanStatusEntity
    {
        /// <summary>
        /// 人员状态是否启用
        /// </summary>
        public bool IsHumanStatuEnable
        {
            get;
            set;
        }

        /// <summary>
        /// 人员Pad在线状态
        /// </summary>
        public bool IsHumanPadStatuOnline
        {
            get;
            set;
        }

        /// <summary>
        /// 是否容许该人登录
        /// </summary>
        public bool IsAllowLogon
        {
            get;
            set;
        }

        /// <summary>
        /// 是否启用摄像头
        /// </summary>
        public bool IsVideoGraphyEnable
        {
            get;
            set;
        }

        /// <summary>
        /// 是否启用麦克风
        /// </summary>
        public bool IsAudioGraphyEnable
        {
            get;
            set;
        }

        /// <summary>
        /// 是否启用键盘书写
        /// </summary>
        public bool IsWhiteBoardWriteEnable
        {
            get;
            set;
        }

        /// <summary>
        /// 是否启用数位键书写
        /// </summary>
        public bool IsPadWhiteBoardWriteEnable
        {
            get;
            set;
        }

        /// <summary>
        /// Init ctor
        /// </summary>
        public HumanStatusEntity()
        {
            // A new person may log on and has the camera on. Status, Pad online, microphone and
            // both writing modes start off. TutorEntity changes two of these after this runs.
            IsHumanStatuEnable = false;
            IsHumanPadStatuOnline = false;
            IsAllowLogon = true;            
            IsVideoGraphyEnable = true;
            IsAudioGraphyEnable = false;
            IsWhiteBoardWriteEnable = false;
            IsPadWhiteBoardWriteEnable = false;
        }
    }
}
