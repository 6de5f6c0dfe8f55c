/*
 * Exception type for serialization failures, passing an optional message to CustomException.
 */
namespace Galsavel.Framework.Xml
{
    public class SerializationException : CustomException
    {
        public SerializationException (string message = null)
            : base (message)
        {
        }
    }
}
