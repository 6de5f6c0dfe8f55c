/*
 * The two severities Logger prefixes to a message, as in "Warning: text".
 */
namespace Galsavel.Framework.IO
{
    public enum LogType
    {
        Warning,
        Error
    }
}
