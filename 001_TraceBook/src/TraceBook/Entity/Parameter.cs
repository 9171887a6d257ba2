/*
 * Carries up to five string values as a serializable message payload. Each constructor fills the
 * leading values it is given and sets every remaining one to an empty string, so a slot the caller
 * did not pass never starts as null, while passed arguments are stored as given, null included.
 */
namespace TraceBook.Entity
{
    using System;

    /// <summary>
    /// 代表通信过程中消息的类型
    /// </summary>
    [Serializable]
    public class Parameter
    {
        /// <summary>
        /// Init ctor
        /// </summary>
        public Parameter()
        {
            Para1 = string.Empty;
            Para2 = string.Empty;
            Para3 = string.Empty;
            Para4 = string.Empty;
            Para5 = string.Empty;
        }

        /// <summary>
        /// Assigns through this because the parameter shares the property's name; without the
        /// qualifier the assignment would write the parameter back to itself and leave the property
        /// unset.
        /// </summary>
        public Parameter(string Para1)
        {
            this.Para1 = Para1;
            Para2 = string.Empty;
            Para3 = string.Empty;
            Para4 = string.Empty;
            Para5 = string.Empty;
        }

        public Parameter(string Para1, string Para2)
        {
            this.Para1 = Para1;
            this.Para2 = Para2;
            Para3 = string.Empty;
            Para4 = string.Empty;
            Para5 = string.Empty;
        }

        public Parameter(string Para1, string Para2, string Para3)
        {
            this.Para1 = Para1;
            this.Para2 = Para2;
            this.Para3 = Para3;
            Para4 = string.Empty;
            Para5 = string.Empty;
        }

        public Parameter(string Para1, string Para2, string Para3, string Para4)
        {
            this.Para1 = Para1;
            this.Para2 = Para2;
            this.Para3 = Para3;
            this.Para4 = Para4;
            Para5 = string.Empty;
        }

        public Parameter(string Para1, string Para2, string Para3, string Para4, string Para5)
        {
            this.Para1 = Para1;
            this.Para2 = Para2;
            this.Para3 = Para3;
            this.Para4 = Para4;
            this.Para5 = Para5;
        }

        /// <summary>
        /// All five values stay settable after construction, so a caller can still put null here
        /// despite the empty-string defaults.
        /// </summary>
        public string Para1
        {
            get;
            set;
        }

        public string Para2
        {
            get;
            set;
        }

        public string Para3
        {
            get;
            set;
        }

        public string Para4
        {
            get;
            set;
        }

        public string Para5
        {
            get;
            set;
        }
    }
}
