using System;
using System.Text;

namespace Galsavel.Framework
{
    public static class ByteArrayExtensions
    {
        /// <summary>
        /// Reads the bytes as ASCII text, the inverse of StringExtensions.ToByteArray.
        /// </summary>
        public static string ToText(this byte[] b)
        {
            return Encoding.ASCII.GetString(b);
        }

        public static string ToBase64(this byte[] b)
        {
            return Convert.ToBase64String(b);
        }
    }
}
