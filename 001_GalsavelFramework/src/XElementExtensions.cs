/*
 * Reads one attribute of an element as text, int or float, giving null when the attribute is
 * absent and, for the numbers, also when its text does not parse.
 */
using System.Globalization;
using System.Xml.Linq;

namespace Galsavel.Framework
{
    /// <summary>
    /// One-argument attribute readers: null when the attribute is missing (or, for numbers, not
    /// parsable).
    /// </summary>
    public static class XElementExtensions
    {
        public static string AttributeToString(this XElement ele, string name)
        {
            XAttribute a = ele.Attribute(name);
            return a != null ? a.Value : null;
        }

        public static int? AttributeToInt(this XElement ele, string name)
        {
            int value;
            XAttribute a = ele.Attribute(name);
            // Invariant culture with integer style accepts only an optional sign and surrounding
            // spaces, so " -12 " gives -12 and "1,000" gives null.
            if (a != null && int.TryParse(a.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                return value;

            return null;
        }

        public static float? AttributeToFloat(this XElement ele, string name)
        {
            float value;
            XAttribute a = ele.Attribute(name);
            // Float style takes a '.' decimal point and an exponent but no group separators:
            // "2.5e1" gives 25 and "2,5" gives null.
            if (a != null && float.TryParse(a.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return value;

            return null;
        }
    }
}
