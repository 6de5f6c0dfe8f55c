/*
 * Serializes primitive values, enums and strings into XElements whose element name records the
 * type and whose text holds the value, then passes the optional name to AddNameTo. Numbers use the
 * invariant culture so the text parses the same on every machine. Strings that
 * HasInvalidXmlCharacters flags are stored through ToBase64 under a format attribute, which
 * ToCulturedString in XElementToIntegral decodes.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Galsavel.Framework.Xml
{
    public static class IntegralToXml
    {
        public static XElement ToXml (this byte value, string name = null)
        {
            XElement e = new XElement ("Byte");
            e.Value = value.ToString (CultureInfo.InvariantCulture);
            e.AddNameTo (name);
            return e;
        }

        public static XElement ToXml (this sbyte value, string name = null)
        {
            XElement e = new XElement ("SByte");
            e.Value = value.ToString (CultureInfo.InvariantCulture);
            e.AddNameTo (name);
            return e;
        }

        public static XElement ToXml (this char value, string name = null)
        {
            XElement e = new XElement ("Utf16Char");
            e.Value = value.ToString (CultureInfo.InvariantCulture);
            e.AddNameTo (name);
            return e;
        }

        public static XElement ToXml (this short value, string name = null)
        {
            XElement e = new XElement ("Int16");
            e.Value = value.ToString (CultureInfo.InvariantCulture);
            e.AddNameTo (name);
            return e;
        }

        public static XElement ToXml (this ushort value, string name = null)
        {
            XElement e = new XElement ("UInt16");
            e.Value = value.ToString (CultureInfo.InvariantCulture);
            e.AddNameTo (name);
            return e;
        }

        public static XElement ToXml (this int value, string name = null)
        {
            XElement e = new XElement ("Int32");
            e.Value = value.ToString (CultureInfo.InvariantCulture);
            e.AddNameTo (name);
            return e;
        }

        public static XElement ToXml (this uint value, string name = null)
        {
            XElement e = new XElement ("UInt32");
            e.Value = value.ToString (CultureInfo.InvariantCulture);
            e.AddNameTo (name);
            return e;
        }

        public static XElement ToXml (this long value, string name = null)
        {
            XElement e = new XElement ("Int64");
            e.Value = value.ToString (CultureInfo.InvariantCulture);
            e.AddNameTo (name);
            return e;
        }

        public static XElement ToXml (this ulong value, string name = null)
        {
            XElement e = new XElement ("UInt64");
            e.Value = value.ToString (CultureInfo.InvariantCulture);
            e.AddNameTo (name);
            return e;
        }

        public static XElement ToXml (this decimal value, string name = null)
        {
            XElement e = new XElement ("Decimal");
            // The invariant culture fixes the decimal point and digits, so 1.5 is written as "1.5"
            // even where the current culture uses a comma.
            e.Value = value.ToString (CultureInfo.InvariantCulture);
            e.AddNameTo (name);
            return e;
        }

        public static XElement ToXml (this float value, string name = null)
        {
            XElement e = new XElement ("Single");
            e.Value = value.ToString (CultureInfo.InvariantCulture);
            e.AddNameTo (name);
            return e;
        }

        public static XElement ToXml (this double value, string name = null)
        {
            XElement e = new XElement ("Double");
            e.Value = value.ToString (CultureInfo.InvariantCulture);
            e.AddNameTo (name);
            return e;
        }

        public static XElement ToXml (this bool value, string name = null)
        {
            XElement e = new XElement ("Boolean");
            // Booleans are written as "True" or "False", which Convert.ToBoolean reads back.
            e.Value = value.ToString (CultureInfo.InvariantCulture);
            e.AddNameTo (name);
            return e;
        }

        public static XElement ToXml(this Enum value, string name = null)
        {
            XElement e = new XElement("Enum");
            // Enum.ToString writes the member name, a comma-separated list for combined flags, or
            // the number when no member matches.
            e.Value = value.ToString();
            e.AddNameTo(name);
            // Only the short type name is stored, without a namespace, so the element cannot
            // locate the enum type by itself; readers supply the type.
            e.Add(new XAttribute("type", value.GetType().Name));
            return e;
        }

        public static XElement ToXml (this string value, string name = null, CultureInfo culture = null)
        {
            XElement e = new XElement ("String");

            if (value.HasInvalidXmlCharacters())
            {
                e.Add (new XAttribute ("format", "base64"));
                // String.ToString with a format provider returns the same text, so the culture
                // does not alter the content; it is only recorded in the culture attribute.
                e.Value = (value.ToString (culture ?? CultureInfo.InvariantCulture)).ToBase64();
            }
            else
            {
                // A null string leaves the element empty, and ToCulturedString reads that back as
                // null, the same as an empty string.
                if (value != null) { e.Value = value.ToString (culture ?? CultureInfo.InvariantCulture); }
            }

            // The attribute holds the culture name, which ToCulturedString passes to the
            // CultureInfo constructor.
            if (culture != null) { e.Add (new XAttribute("culture", culture.ToString())); }
            e.AddNameTo (name);

            return e;
        }
    }
}
