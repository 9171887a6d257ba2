/*
 * Defines two serializable records that identify a participant in a guidance session by session
 * ID, person ID and client type. The second adds a request to change one named status flag of that
 * person, with the flag chosen by SetHumanStatuKey and its new value in SetHumanStatuValue, plus a
 * relay switch that its constructor turns on.
 */
namespace TraceBook.Entity.ServerModels
{
    using System;

    using TraceBookOnlinelearning.ServerModels;

    /// <summary>
    /// 通用基体
    /// </summary>
    [Serializable]
    public class BaseGeHumanEntity
    {
        /// <summary>
        /// 指导ID,　由客户端请求创建
        /// </summary>
        public string GuidanceID
        {
            get;
            set;
        }

        /// <summary>
        /// 学生ID
        /// </summary>
        public string HumanID
        {
            get;
            set;
        }

        /// <summary>
        /// 终端类型
        /// </summary>
        public ClientTypes ClientType
        {
            get;
            set;
        }
    }

    /// <summary>
    /// 教学终端状态改变实体
    /// </summary>
    [Serializable]
    public class HumanStatusAlterEntity
    {
        /// <summary>
        /// 指导ID,　由客户端请求创建
        /// </summary>
        public string GuidanceID
        {
            get;
            set;
        }

        /// <summary>
        /// 学生ID
        /// </summary>
        public string HumanID
        {
            get;
            set;
        }

        /// <summary>
        /// 终端类型
        /// </summary>
        public ClientTypes ClientType
        {
            get;
            set;
        }

        /// <summary>
        /// 是否中转(Relay)数据到服务端自身
        /// </summary>
        public bool IsRelayDatasOnServer
        {
            get;
            set;
        }

        /// <summary>
        /// Names which HumanStatuNames flag the change targets; it is read together with
        /// SetHumanStatuValue, which holds the on or off value.
        /// </summary>
        public HumanStatuNames SetHumanStatuKey
        {
            get;
            set;
        }

        public bool SetHumanStatuValue
        {
            get;
            set;
        }

        /// <summary>
        /// The only constructor takes the client type, so every instance has one set; the IDs stay
        /// null, the key stays at its first enum member, HumanStatuEnable, and the value stays
        /// false until assigned.
        /// </summary>
        public HumanStatusAlterEntity(ClientTypes clientType)
        {
            this.ClientType = clientType;
            this.IsRelayDatasOnServer = true;
        }
    }
}
