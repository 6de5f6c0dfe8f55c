/*
 * Converts between the GIF three-bit color table size field n and its 2^(n+1) entry count.
 */
using System;

namespace Galsavel.Framework.Imaging {
	internal static class GifHelper {
		public static int EntriesFromColorTableSize( byte size) => (int) Math.Pow(2, size + 1);

		/// <summary>
		/// Uses the highest set bit of entries minus one: 5 entries gives index 4 (binary 100), so
		/// size 2, meaning 8 entries; counts of 2 or fewer give 0.
		/// </summary>
		public static byte ColorTableSizeFromEntries(int entries)
		{
			var highestIndex = (byte) ( entries - 1);
			byte mask = 0x80; //10000000
			byte size = 0x0;
			for (byte i = 7; i > 0; --i)
			{
				if ((highestIndex & mask) == mask)
				{
					size = i;
					break;
				}

				mask = (byte) (mask >> 1);
			}

			return size;
		}
	}
}
