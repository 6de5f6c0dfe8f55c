using System;
using System.Xml;
using System.Xml.Linq;

namespace Galsavel.Framework.Xml.Auto
{
    /// <summary>
    /// Automatic functions for xml saving/loading.
    /// </summary>
    public static class AutoExtensions
    {
        /// <summary>
        /// Dummy method for objects with no Xml saving.
        /// </summary>
        [Obsolete("This type does not have any Xml serialization, consider applying the [Unsaved] attribute.")]
        public static object FromXml(this object e, XElement ele) { return e; }

        /// <summary>
        /// Dummy method for objects with no Xml saving.
        /// </summary>
        [Obsolete("This type does not have any Xml serialization, consider applying the [Unsaved] attribute.")]
        public static XElement ToXml(this object data, string name = null) { return null; }
    }
}
