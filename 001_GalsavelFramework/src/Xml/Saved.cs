using System;

namespace Galsavel.Framework.Xml
{
    /// <summary>
    /// Flags a class as ready for being saved to Xml.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class Saved : Attribute
    {
        /// <summary>
        /// Creates a new Saved object.
        /// </summary>
        public Saved()
        {
        }
    }
}
