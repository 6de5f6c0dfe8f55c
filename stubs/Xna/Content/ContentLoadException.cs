// Stands in for XNA 4.0's Microsoft.Xna.Framework.Content.ContentLoadException.
using System;

namespace Microsoft.Xna.Framework.Content
{
    [Serializable]
    public class ContentLoadException : Exception
    {
        public ContentLoadException()
        {
        }

        public ContentLoadException(string message)
            : base(message)
        {
        }

        public ContentLoadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
