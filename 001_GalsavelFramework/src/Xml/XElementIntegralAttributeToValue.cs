/*
 * Extension methods that read a named attribute of an element and convert its text with the
 * invariant culture, returning the default only when the attribute is absent. Text that does not
 * parse makes Convert throw a FormatException, and integers out of range an OverflowException.
 */
using System;
using System.Xml.Linq;
using System.Globalization;

namespace Galsavel.Framework.Xml
{
	public static class XElementIntegralAttributeToValue
	{
		public static int AttributeToInt(this XElement ele, string name,
			int defaultValue)
		{
			XAttribute a=ele.Attribute(name);
			if (a!=null)
			{
				return Convert.ToInt32(a.Value, CultureInfo.InvariantCulture);
			}

			return defaultValue;
		}

		public static long AttributeToLong(this XElement ele, string name,
			long defaultValue)
		{
			XAttribute a=ele.Attribute(name);
			if (a!=null)
			{
				return Convert.ToInt64(a.Value, CultureInfo.InvariantCulture);
			}

			return defaultValue;
		}

		public static float AttributeToFloat(this XElement ele, string name,
			float defaultValue)
		{
			XAttribute a=ele.Attribute(name);
			if (a!=null)
			{
				// The invariant culture means a dot decimal separator, so "1.5" parses whatever
				// the machine's locale.
				return Convert.ToSingle(a.Value, CultureInfo.InvariantCulture);
			}

			return defaultValue;
		}

		public static double AttributeToDouble(this XElement ele, string name,
			double defaultValue)
		{
			XAttribute a=ele.Attribute(name);
			if (a!=null)
			{
				return Convert.ToDouble(a.Value, CultureInfo.InvariantCulture);
			}

			return defaultValue;
		}

		public static bool AttributeToBool(this XElement ele, string name,
			bool defaultValue)
		{
			XAttribute a=ele.Attribute(name);
			if (a!=null)
			{
				// Accepts "true" or "false" in any letter case; "1" or "yes" throws.
				return Convert.ToBoolean(a.Value, CultureInfo.InvariantCulture);
			}

			return defaultValue;
		}

		public static string AttributeToString(this XElement ele,
			string name, string defaultValue)
		{
			XAttribute a=ele.Attribute(name);
			if (a!=null)
			{
				return ele.Attribute(name).Value;
			}

			return defaultValue;
		}
	}
}
