/*
 * Pairs an EState drawing state with two integer settings; each constructor fills only what it
 * takes, and any setting not passed keeps its default of -1.
 */
namespace TraceBook.Entity
{
    using System;

    /// <summary>
    /// 不同状态的可调参数
    /// </summary>
    [Serializable]
    public class OperationState
    {
        public OperationState(EState state)
        {
            this.State = state;
        }

        public OperationState(EState state, int ipara)
        {
            this.State = state;
            this.IPara = ipara;
        }

        /// <summary>
        /// The width lands in IPara, the same field the two-argument form uses for its plain
        /// integer.
        /// </summary>
        public OperationState(EState state, int pcolor, int pwidth)
        {
            this.State = state;
            this.CPara = pcolor;
            this.IPara = pwidth;
        }

        #region Public Member

        public EState State;

        /// <summary>
        /// Color part
        /// </summary>
        public int CPara = -1;

        /// <summary>
        /// Integer part
        /// </summary>
        public int IPara = -1;

        #endregion
    }
}
