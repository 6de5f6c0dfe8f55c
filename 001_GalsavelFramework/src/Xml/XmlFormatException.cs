using System;

namespace Galsavel.Framework.Xml
{
    /// <summary>
    /// Exception that is thrown when improper XML is loaded.
    /// </summary>
    public class XmlFormatException : CustomException
    {
        /// <summary>
        /// Creates a new XmlFormatException.
        /// </summary>
        /// <param name="message">exception message</param>
        public XmlFormatException(string message)
            : base(message) { }

        /// <summary>
        /// Creates a new XmlFormatException.
        /// </summary>
        /// <param name="message">exception message</param>
        /// <param name="innerException">exception that caused the exception</param>
        public XmlFormatException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
