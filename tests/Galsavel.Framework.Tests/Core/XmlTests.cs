/*
 * Round-trips values through XML. Ints, strings, nullables, enums, XNA and System.Drawing
 * rectangles and lists are each written with ToXml. They are stored by key in an
 * XmlFileCollection, saved to one file and read back with Parse or FromXml. A second test writes
 * single documents with XmlFile and checks the fallback to a safe save's temporary copy when the
 * main file is gone.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Galsavel.Framework.Integration;
using Galsavel.Framework.Xml;
using Xunit;

namespace Galsavel.Framework.Tests.Core
{
    public class XmlTests
    {
        // F4: values, structs and collections to XML and back, a collection of documents saved safely.
        [Fact]
        public void ValuesStructsAndCollectionsRoundTripThroughFiles()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "xmltest" + Path.GetRandomFileName())).FullName;
            var file = Path.Combine(dir, "data.xml");

            var files = new XmlFileCollection();
            files.Add("count", 42.ToXml("count"));
            // U+0007 may not appear in XML 1.0 text, which is why the loaded element is checked
            // for a base64 format.
            files.Add("text", "bell\u0007".ToXml("text"));
            // The entry key "area" only finds the element; Parse reports the element's own name,
            // windowArea, as its key.
            files.Add("area", new Microsoft.Xna.Framework.Rectangle(1, 2, 3, 4).ToXml("windowArea"));
            files.Add("maybe", ((int?)null).ToXml());
            files.Add("list", IEnumerableToXml.ToXml(new List<int> { 3, 1, 2 }, "list"));
            files.Add("colours", IEnumerableToXml.ToXml(new List<Microsoft.Xna.Framework.Color> { new Microsoft.Xna.Framework.Color(255, 0, 0) }, "colours"));
            files.Save(file);

            var loaded = new XmlFileCollection();
            loaded.Load(file);

            Assert.Equal(new KeyValuePair<string, object>("count", 42), loaded["count"].Parse(null));
            Assert.Equal("base64", loaded["text"].Attribute("format").Value);
            Assert.Equal("bell\u0007", loaded["text"].Parse(null).Value);
            var area = loaded["area"].Parse(null);
            Assert.Equal("windowArea", area.Key);
            Assert.Equal(new Microsoft.Xna.Framework.Rectangle(1, 2, 3, 4), (Microsoft.Xna.Framework.Rectangle)(Rect)area.Value);
            // The receiver's value of 5 does not come back: FromXml yields the null that was
            // stored.
            Assert.Null(((int?)5).FromXml(loaded["maybe"]));
            var list = new List<int>();
            XElementToICollection.FromXml(list, loaded["list"]);
            Assert.Equal(new[] { 3, 1, 2 }, list);
            var colours = new List<Microsoft.Xna.Framework.Color>();
            XElementToICollection.FromXml(colours, loaded["colours"]);
            Assert.Equal(new[] { new Microsoft.Xna.Framework.Color(255, 0, 0) }, colours);
            // An element written from an XNA Rectangle also reads into a nullable System.Drawing
            // rectangle with the same four numbers.
            Assert.Equal(new System.Drawing.Rectangle(1, 2, 3, 4), ((System.Drawing.Rectangle?)null).FromXml(loaded["area"]));
            Assert.Equal(System.DayOfWeek.Friday, ((System.DayOfWeek?)null).FromXml(((System.DayOfWeek?)System.DayOfWeek.Friday).ToXml()));

            // An entry edited after loading is saved.
            loaded["count"].Value = "43";
            loaded.Save(file);
            files.Load(file);
            // Reloading files from disk replaces what it held before, so the 43 must have come
            // from the save of the edited collection.
            Assert.Equal(43, files["count"].Parse(null).Value);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void XmlFileWrapGivesParentAndSafeLoadFallsBackToSavedCopy()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "xmltest" + Path.GetRandomFileName())).FullName;
            var file = Path.Combine(dir, "options.xml");

            // Loaded with true, the result holds Configuration as a child element; loaded with
            // false, the result is the Configuration element itself.
            XmlFile.SaveToFile(file, new XElement("Configuration"), null, true, true);
            Assert.NotNull(XmlFile.LoadFromFile(file, true).Element("Configuration"));
            XmlFile.SaveToFile(file, new XElement("Configuration"), null, false, false);
            Assert.Equal("Configuration", XmlFile.LoadFromFile(file, false).Name.LocalName);

            // An interrupted safe save left only the "_tmp" copy.
            File.Move(file, SafeSaveTempPath(file));
            // Only the temporary copy exists now. The load with true falls back to it, while the
            // load with false looks only for the main file and throws.
            Assert.Equal("Configuration", XmlFile.LoadFromFile(file, true).Name.LocalName);
            Assert.Throws<FileNotFoundException>(() => XmlFile.LoadFromFile(file, false));
            Assert.Throws<XmlFormatException>(() => new XElement("Enum", "A").Parse(null));
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Asks the framework for the temporary path so the moved file lands exactly where a safe
        /// save would leave it.
        /// </summary>
        static string SafeSaveTempPath(string file)
        {
            return Galsavel.Framework.IO.SafeIO.TempPath(file);
        }
    }
}
