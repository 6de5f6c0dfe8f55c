using System;

namespace Galsavel.Framework
{
    /// <summary>
    /// Base of the framework's own exceptions.
    /// </summary>
    public class CustomException : Exception
    {
        public CustomException(string message)
            : base(message) { }

        public CustomException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
