/*
 * Extends the RPC result with an error code, the person's details and whether that person is the
 * tutor for the session named by GuidanceID; with no constructor setting them, HumanInfo stays
 * null until assigned.
 */
namespace TraceBook.Entity.ServerModels
{
    using System;

    using TraceBookOnlinelearning.ServerModels;

    /// <summary>
    /// 学生信息返回实体
    /// </summary>
    [Serializable]
    public class RPCResultHumanEntity : RPCResult
    {
        /// <summary>
        /// 错误代码
        /// </summary>
        public int ErrorCode
        {
            get;
            set;
        }

        public string GuidanceID
        {
            get;
            set;
        }

        /// <summary>
        /// 是否为导师
        /// </summary>
        public bool IsTutor
        {
            get;
            set;
        }

        /// <summary>
        /// 学生信息
        /// </summary>
        public HumanEntity HumanInfo
        {
            get;
            set;
        }
    }
}
