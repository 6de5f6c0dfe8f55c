using System.Xml.Linq;

namespace Galsavel.Framework.Xml
{
    /// <summary>
    /// A type that writes itself to XML and reads itself back.
    /// </summary>
    public interface IXSerializable<T>
    {
        XElement ToXml(string name = null);
        T FromXml(XElement xml);
        object FillFromXml(XElement xml);
    }
}
