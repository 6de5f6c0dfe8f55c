/*
 * Parses values back out of XElements built by IntegralToXml, reading only the element text and
 * ignoring the element name. The FromXml overloads take a value of the target type only to pick
 * the overload, so callers can write x = x.FromXml(e). The receiver's value is unused, except for
 * Enum, whose runtime type selects the enum to parse. Each To method uses Convert with the
 * invariant culture, so malformed text throws FormatException and out-of-range numbers throw
 * OverflowException.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Galsavel.Framework.Xml
{
    public static class XElementToIntegral
    {
        public static byte FromXml (this byte b, XElement ele)
        {
            return ToByte (ele);
        }

        public static sbyte FromXml (this sbyte b, XElement ele)
        {
            return ToSByte (ele);
        }

        public static char FromXml (this char c, XElement ele)
        {
            return ToChar (ele);
        }

        public static short FromXml (this short s, XElement ele)
        {
            return ToShort (ele);
        }

        public static ushort FromXml (this ushort s, XElement ele)
        {
            return ToUShort (ele);
        }

        public static int FromXml (this int i, XElement ele)
        {
            return ToInt (ele);
        }

        public static uint FromXml (this uint i, XElement ele)
        {
            return ToUInt (ele);
        }

        public static long FromXml (this long l, XElement ele)
        {
            return ToLong (ele);
        }

        public static ulong FromXml (this ulong l, XElement ele)
        {
            return ToULong (ele);
        }

        public static decimal FromXml (this decimal d, XElement ele)
        {
            return ToDecimal (ele);
        }

        public static float FromXml (this float f, XElement ele)
        {
            return ToFloat (ele);
        }

        public static double FromXml (this double d, XElement ele)
        {
            return ToDouble (ele);
        }

        public static bool FromXml (this bool b, XElement ele)
        {
            return ToBool (ele);
        }

        public static string FromXml (this string s, XElement ele)
        {
            return ToCulturedString (ele);
        }

        public static Enum FromXml (this Enum e, XElement ele)
        {
            // e must be non-null, since its runtime type, not its value, decides which enum
            // Enum.Parse targets.
            return ToEnum (ele, e.GetType());
        }

        public static byte ToByte (this XElement ele)
        {
            // XElement.Value is an empty string for an element without text, and Convert throws
            // FormatException on empty input; "300" here throws OverflowException.
            return Convert.ToByte (ele.Value, CultureInfo.InvariantCulture);
        }

        public static sbyte ToSByte (this XElement ele)
        {
            return Convert.ToSByte (ele.Value, CultureInfo.InvariantCulture);
        }

        public static char ToChar (this XElement ele)
        {
            // Convert.ToChar requires a string of exactly one character.
            return Convert.ToChar (ele.Value, CultureInfo.InvariantCulture);
        }

        public static short ToShort (this XElement ele)
        {
            return Convert.ToInt16 (ele.Value, CultureInfo.InvariantCulture);
        }

        public static ushort ToUShort (this XElement ele)
        {
            return Convert.ToUInt16 (ele.Value, CultureInfo.InvariantCulture);
        }

        public static int ToInt (this XElement ele)
        {
            return Convert.ToInt32 (ele.Value, CultureInfo.InvariantCulture);
        }

        public static uint ToUInt (this XElement ele)
        {
            return Convert.ToUInt32 (ele.Value, CultureInfo.InvariantCulture);
        }

        public static long ToLong (this XElement ele)
        {
            return Convert.ToInt64 (ele.Value, CultureInfo.InvariantCulture);
        }

        public static ulong ToULong (this XElement ele)
        {
            return Convert.ToUInt64 (ele.Value, CultureInfo.InvariantCulture);
        }

        public static decimal ToDecimal (this XElement ele)
        {
            // The invariant culture treats a comma as a group separator, so "1,5" parses as 15,
            // not one and a half.
            return Convert.ToDecimal (ele.Value, CultureInfo.InvariantCulture);
        }

        public static float ToFloat (this XElement ele)
        {
            return Convert.ToSingle (ele.Value, CultureInfo.InvariantCulture);
        }

        public static double ToDouble (this XElement ele)
        {
            return Convert.ToDouble (ele.Value, CultureInfo.InvariantCulture);
        }

        public static bool ToBool (this XElement ele)
        {
            // Convert.ToBoolean accepts "True" or "False" in any letter case, with surrounding
            // whitespace.
            return Convert.ToBoolean (ele.Value, CultureInfo.InvariantCulture);
        }

        public static Enum ToEnum(this XElement ele, Type enumType, bool ignoreCase = true)
        {
            // Enum.Parse accepts a member name, a comma-separated list of names, or a numeric
            // string; matching ignores case unless ignoreCase is false.
            return (Enum)Enum.Parse(enumType, ele.Value, ignoreCase);
        }

        public static TEnum ToEnum<TEnum> (this XElement ele, bool ignoreCase = true)
            where TEnum : struct, IConvertible, IComparable, IFormattable
        {
            // The generic constraints cannot require an enum, so a struct such as int compiles and
            // is rejected here at run time.
            if (!typeof(TEnum).IsEnum)
            {
                throw new ArgumentException("TEnum must be an enumerated type.");
            }

            return (TEnum) Enum.Parse (typeof (TEnum), ele.Value, ignoreCase);
        } 

        public static string ToCulturedString (this XElement ele)
        {
            XAttribute format = ele.Attribute ("format");
            string value = ele.Value;

            if (format != null)
            {
                if (value != null)
                {
                    // Matching is case-insensitive through ToLowerInvariant; an unknown format
                    // value leaves the text unchanged.
                    switch (format.Value.ToLowerInvariant())
                    {
                        case "base64":
                            value = value.FromBase64();
                            break;
                    }
                }
            }

            CultureInfo culture = CultureInfo.InvariantCulture;
            XAttribute cultureAtt = ele.Attribute ("culture");

            if (cultureAtt != null)
            {
                // An unrecognized culture name makes the CultureInfo constructor throw
                // CultureNotFoundException.
                culture = new CultureInfo (cultureAtt.Value);
            }
            else { culture = CultureInfo.InvariantCulture; }

            // Empty text returns null, so an empty string and a null string written by
            // IntegralToXml both read back as null.
            if (!value.IsNullOrEmpty()) { return value.ToString (culture); }

            return null;
        }

        /// <summary>
        /// Decodes the same way as ToCulturedString but ignores any culture attribute.
        /// </summary>
        public static string ToInvariantString (this XElement ele)
        {
            XAttribute format = ele.Attribute ("format");
            string value = ele.Value;

            if (format != null)
            {
                if (value != null)
                {
                    switch (format.Value.ToLowerInvariant())
                    {
                        case "base64":
                            value = value.FromBase64();
                            break;
                    }
                }
            }

            CultureInfo culture = CultureInfo.InvariantCulture;

            if (!value.IsNullOrEmpty()) { return value.ToString (culture); }

            return null;
        }
    }
}
