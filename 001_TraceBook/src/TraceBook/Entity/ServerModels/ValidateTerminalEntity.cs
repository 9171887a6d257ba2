namespace TraceBook.Entity.ServerModels
{
    using System;

    /// <summary>
    /// 验证登陆终端
    /// </summary>
    [Serializable]
    public class ValidateTerminalEntity : BaseGeHumanEntity
    {
        /// <summary>
        /// Init ctor
        /// </summary>
        public ValidateTerminalEntity()
        {
        }
    }
}
