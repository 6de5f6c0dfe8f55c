/*
 * Writes XML without indentation through a CachedStreamWriter, which callers can reach again
 * through StreamWriter.
 */
using System.Xml;
using System.IO;
using Galsavel.Framework.IO;

namespace Galsavel.Framework.Xml
{
    public class CachedXmlWriter : XmlTextWriter
    {
        CachedStreamWriter streamWriter;

        public CachedXmlWriter(CachedStreamWriter streamWriter)
            : base(streamWriter)
        {
            this.streamWriter = streamWriter;
            Formatting = Formatting.None;
        }

        public CachedStreamWriter StreamWriter { get { return streamWriter; } }
    }
}
