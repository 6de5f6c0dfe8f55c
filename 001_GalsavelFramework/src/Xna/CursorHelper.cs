using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Galsavel.Framework.Xna
{
	public static class CursorHelper
	{
		/// <summary>
		/// A cursor showing bitmap (32-bit, alpha kept) with its hot spot at hotSpot, built as a
		/// .cur file in memory.
		/// </summary>
		public static Cursor CreateCursor(Bitmap bitmap, Point hotSpot)
		{
			int w = bitmap.Width, h = bitmap.Height;
			int maskStride = ((w + 31) / 32) * 4;
			int imageSize = 40 + w * h * 4 + maskStride * h;

			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);

			// Directory: reserved, type 2 (cursor), one image; its entry holds the hot spot.
			writer.Write((short)0);
			writer.Write((short)2);
			writer.Write((short)1);
			writer.Write((byte)(w >= 256 ? 0 : w));
			writer.Write((byte)(h >= 256 ? 0 : h));
			writer.Write((byte)0);
			writer.Write((byte)0);
			writer.Write((short)hotSpot.X);
			writer.Write((short)hotSpot.Y);
			writer.Write(imageSize);
			writer.Write(22);

			// Bitmap header: the height counts the colour rows and the mask rows.
			writer.Write(40);
			writer.Write(w);
			writer.Write(h * 2);
			writer.Write((short)1);
			writer.Write((short)32);
			writer.Write(0);
			writer.Write(imageSize - 40);
			writer.Write(0);
			writer.Write(0);
			writer.Write(0);
			writer.Write(0);

			// Rows go bottom-up: first the BGRA colours, then the mask (set bit = transparent).
			for (int y = h - 1; y >= 0; y--)
			{
				for (int x = 0; x < w; x++)
				{
					Color c = bitmap.GetPixel(x, y);
					writer.Write(c.B);
					writer.Write(c.G);
					writer.Write(c.R);
					writer.Write(c.A);
				}
			}
			for (int y = h - 1; y >= 0; y--)
			{
				byte[] row = new byte[maskStride];
				for (int x = 0; x < w; x++)
				{
					if (bitmap.GetPixel(x, y).A == 0)
						row[x / 8] |= (byte)(0x80 >> (x % 8));
				}
				writer.Write(row);
			}

			writer.Flush();
			stream.Position = 0;
			return new Cursor(stream);
		}
	}
}
