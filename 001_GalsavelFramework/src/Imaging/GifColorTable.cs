/*
 * Holds a GIF color table as an array of colors, filled either by copying a System.Drawing palette
 * or by reading consecutive red, green and blue bytes, and written back as those same three bytes
 * per entry with alpha dropped.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Galsavel.Framework.Imaging {
	internal class GifColorTable {
		System.Drawing.Color[] entries;

		public GifColorTable(ColorPalette palette)
		{
			entries = new System.Drawing.Color[palette.Entries.Count()];
			palette.Entries.CopyTo(entries, 0);
		}

		public GifColorTable(BinaryReader reader, int numColors)
		{
			entries = new System.Drawing.Color[numColors];
			for (int i = 0; i < numColors; ++i)
			{
				byte r = reader.ReadByte();
				byte g = reader.ReadByte();
				byte b = reader.ReadByte();
				// FromArgb with three components gives each entry full alpha.
				entries[i] = System.Drawing.Color.FromArgb( r, g, b);
			}
		}

		public void Write(BinaryWriter writer)
		{
			foreach (var entry in this.entries)
			{
				writer.Write( entry.R);
				writer.Write( entry.G);
				writer.Write( entry.B);
			}
		}

		public System.Drawing.Color[] Entries
		{
			get{ return entries; }
			set{ entries = value; }
		}
	}
}
