using System;

namespace Galsavel.Framework.AI
{
    /// <summary>
    /// Exception caused by bad AI code.
    /// </summary>
    public class AINodeException : CustomException
    {
        /// <summary>
        /// Creates a new AINodeException.
        /// </summary>
        /// <param name="errorMessage">Description of error</param>
        public AINodeException(string errorMessage)
            : base(errorMessage) { }

        /// <summary>
        /// Creates a new AINodeException.
        /// </summary>
        /// <param name="errorMessage">Description of error</param>
        /// <param name="innerEx">Exception that caused this error</param>
        public AINodeException(string errorMessage, Exception innerEx)
            : base(errorMessage, innerEx) { }
    }
}
