/*
 * Formats any object with the invariant culture when it implements IFormattable, and with plain
 * ToString otherwise.
 */
using System;
using System.Globalization;

namespace Galsavel.Framework
{
    public static class ObjectExtensions
    {
        public static string ToStringInvariant(this object obj)
        {
            var formattable = obj as IFormattable;
            if (formattable == null)
                return obj.ToString();
            else
                return formattable.ToString(null, CultureInfo.InvariantCulture);
        }
    }
}
