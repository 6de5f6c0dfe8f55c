using System.IO;
using System.Xml;
using System.Xml.Linq;
using Galsavel.Framework.IO;

namespace Galsavel.Framework.Xml
{
    /// <summary>
    /// Saves an element as an XML file and loads a file's root element back.
    /// </summary>
    public static class XmlFile
    {
        const string wrapperName = "XmlFile";

        /// <summary>
        /// Writes root to file (indented when no settings are given). With wrap, root is saved
        /// inside an outer "XmlFile" element, so loading gives a parent that contains root; without
        /// it, loading gives root itself. Safe saving goes through SafeIO and throws a
        /// SafeSaveException when it failed.
        /// </summary>
        public static void SaveToFile(string file, XElement root, XmlWriterSettings settings, bool safe, bool wrap)
        {
            var document = new XDocument(wrap ? new XElement(wrapperName, root) : root);
            settings = settings ?? new XmlWriterSettings { Indent = true };

            if (!safe)
            {
                using (var writer = XmlWriter.Create(file, settings))
                    document.Save(writer);
                return;
            }

            var stream = SafeIO.SaveFile(s =>
            {
                using (var writer = XmlWriter.Create(s, settings))
                    document.Save(writer);
            }, file);

            if (stream.Failed)
                throw new SafeSaveException("Could not save '" + file + "'.", stream.Exception);
        }

        /// <summary>
        /// The file's root element. With safe, a file missing after an interrupted safe save is
        /// read from its "_new" copy, or else from its "_tmp" copy.
        /// </summary>
        public static XElement LoadFromFile(string file, bool safe)
        {
            if (safe && !File.Exists(file))
            {
                if (File.Exists(SafeIO.SafePath(file)))
                    file = SafeIO.SafePath(file);
                else if (File.Exists(SafeIO.TempPath(file)))
                    file = SafeIO.TempPath(file);
            }

            return XDocument.Load(file).Root;
        }
    }
}
