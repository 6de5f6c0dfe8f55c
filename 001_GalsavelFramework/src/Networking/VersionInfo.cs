using System;
using System.Globalization;
using System.Linq;

namespace Galsavel.Framework.Networking
{
    /// <summary>
    /// A version "a.b.c" (any number of parts). Versions compare part by part, a missing part
    /// counting as 0, and are equal by value.
    /// </summary>
    public class VersionInfo
    {
        int[] parts;

        public static readonly VersionInfo Zero = new VersionInfo("0.0.0");

        /// <summary>
        /// Throws FormatException when the text is not dot-separated numbers.
        /// </summary>
        public VersionInfo(string version)
        {
            parts = version.Trim().Split('.').Select(p => int.Parse(p, NumberStyles.None, CultureInfo.InvariantCulture)).ToArray();
        }

        static int Compare(VersionInfo a, VersionInfo b)
        {
            for (int i = 0; i < Math.Max(a.parts.Length, b.parts.Length); i++)
            {
                int x = i < a.parts.Length ? a.parts[i] : 0;
                int y = i < b.parts.Length ? b.parts[i] : 0;

                if (x != y)
                    return x.CompareTo(y);
            }

            return 0;
        }

        public static bool operator >(VersionInfo a, VersionInfo b)
        {
            return Compare(a, b) > 0;
        }

        public static bool operator <(VersionInfo a, VersionInfo b)
        {
            return Compare(a, b) < 0;
        }

        public static bool operator ==(VersionInfo a, VersionInfo b)
        {
            if (ReferenceEquals(a, b))
                return true;

            if ((object)a == null || (object)b == null)
                return false;

            return Compare(a, b) == 0;
        }

        public static bool operator !=(VersionInfo a, VersionInfo b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj as VersionInfo;
        }

        public override int GetHashCode()
        {
            // Trailing zero parts are left out, so equal versions share a hash.
            int hash = 17;
            int last = parts.Length - 1;

            while (last >= 0 && parts[last] == 0)
                last--;

            for (int i = 0; i <= last; i++)
                hash = hash * 31 + parts[i];

            return hash;
        }

        public override string ToString()
        {
            return string.Join(".", parts.Select(p => p.ToString(CultureInfo.InvariantCulture)).ToArray());
        }
    }
}
