namespace TraceBook.Entity
{
    using System;

    /// <summary>
    /// RPC invok remote method result.
    /// </summary>
    [Serializable]
    public class RPCResult
    {
        /// <summary>
        /// Init ctor
        /// </summary>
        public RPCResult()
        {
            // A result that is never filled in reads as a failure with an empty message.
            this.Success = false;
            this.Message = string.Empty;
        }

        /// <summary>
        /// 执行结果
        /// </summary>
        public bool Success
        {
            get;
            set;
        }

        /// <summary>
        /// 执行结果描述
        /// </summary>
        public string Message
        {
            get;
            set;
        }
    }
}
