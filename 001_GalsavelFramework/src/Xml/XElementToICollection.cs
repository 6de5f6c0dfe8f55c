using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Galsavel.Framework.Xml
{
    public static class XElementToICollection
    {
        /// <summary>
        /// Adds each child of ele to the collection: an IXSerializable&lt;T&gt; reads itself,
        /// anything else is parsed by XmlHelper.Parse.
        /// </summary>
        public static void FromXml<T>(ICollection<T> collection, XElement ele)
        {
            foreach (XElement child in ele.Elements())
            {
                if (typeof(IXSerializable<T>).IsAssignableFrom(typeof(T)))
                    collection.Add(((IXSerializable<T>)Activator.CreateInstance<T>()).FromXml(child));
                else
                    collection.Add((T)child.Parse(typeof(T)).Value);
            }
        }
    }
}
