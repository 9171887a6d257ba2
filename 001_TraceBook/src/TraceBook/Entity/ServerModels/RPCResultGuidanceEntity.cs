/*
 * Extends the RPC result with an error code and the guidance session returned on creation; no
 * constructor sets either, so they start at 0 and null.
 */
namespace TraceBook.Entity.ServerModels
{
    using System;

    using TraceBookOnlinelearning.ServerModels;

    /// <summary>
    /// 指导会话创建返回实体
    /// </summary>
    [Serializable]
    public class RPCResultGuidanceEntity : RPCResult
    {
        /// <summary>
        /// 错误代码
        /// </summary>
        public int ErrorCode
        {
            get;
            set;
        }

        /// <summary>
        /// 指导Guid信息
        /// </summary>
        public GuidanceEntity GuidanceInfo
        {
            get;
            set;
        }
    }
}
