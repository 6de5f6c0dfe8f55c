using System.Collections.Generic;

namespace Galsavel.Framework
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The list's items from last to first, leaving the list as it is.
        /// </summary>
        public static IEnumerable<T> Reversed<T>(this IList<T> list)
        {
            for (int i = list.Count - 1; i >= 0; i--)
                yield return list[i];
        }
    }
}
