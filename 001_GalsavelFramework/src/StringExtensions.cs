using System;
using System.Text;
using System.Xml;

namespace Galsavel.Framework
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string s)
        {
            return string.IsNullOrEmpty(s);
        }

        /// <summary>
        /// True when the string holds a character that an XML document cannot store.
        /// </summary>
        public static bool HasInvalidXmlCharacters(this string s)
        {
            if (s == null)
                return false;

            for (int i = 0; i < s.Length; i++)
            {
                if (i + 1 < s.Length && XmlConvert.IsXmlSurrogatePair(s[i + 1], s[i]))
                {
                    i++;
                    continue;
                }

                if (!XmlConvert.IsXmlChar(s[i]))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The string's UTF-8 bytes as Base64 text.
        /// </summary>
        public static string ToBase64(this string s)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
        }

        public static string FromBase64(this string s)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(s));
        }

        /// <summary>
        /// One ASCII byte per character.
        /// </summary>
        public static byte[] ToByteArray(this string s)
        {
            return Encoding.ASCII.GetBytes(s);
        }
    }
}
