using System.Collections.Generic;
using System.Xml.Linq;

namespace Galsavel.Framework.Xml
{
    public static class IEnumerableToXml
    {
        /// <summary>
        /// An "IEnumerable" element holding each item as written by XmlHelper.DataToXml.
        /// </summary>
        public static XElement ToXml<T>(IEnumerable<T> items, string name = null)
        {
            var ele = new XElement("IEnumerable");
            ele.AddNameTo(name);

            foreach (T item in items)
                ele.Add(XmlHelper.DataToXml(item, null));

            return ele;
        }
    }
}
