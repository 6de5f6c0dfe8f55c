using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework.Graphics;
using XnaColor = Microsoft.Xna.Framework.Color;
using XnaRectangle = Microsoft.Xna.Framework.Rectangle;

namespace Galsavel.Framework.Xna
{
	public static class Texture2DExtensions
	{
		public static Bitmap ToBitmap(this Texture2D texture)
		{
			return texture.ToBitmap(new XnaRectangle(0, 0, texture.Width, texture.Height));
		}

		/// <summary>
		/// The pixels of rect (in texture coordinates) as a 32-bit ARGB bitmap.
		/// </summary>
		public static Bitmap ToBitmap(this Texture2D texture, XnaRectangle rect)
		{
			XnaColor[] pixels = GetPixels(texture, rect);

			Bitmap bitmap = new Bitmap(rect.Width, rect.Height, PixelFormat.Format32bppArgb);
			BitmapData data = bitmap.LockBits(new Rectangle(0, 0, rect.Width, rect.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			try
			{
				// Each row is written as B, G, R, A, the byte order of Format32bppArgb.
				byte[] row = new byte[rect.Width * 4];
				for (int y = 0; y < rect.Height; y++)
				{
					for (int x = 0; x < rect.Width; x++)
					{
						XnaColor c = pixels[y * rect.Width + x];
						row[x * 4] = c.B;
						row[x * 4 + 1] = c.G;
						row[x * 4 + 2] = c.R;
						row[x * 4 + 3] = c.A;
					}
					Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, row.Length);
				}
			}
			finally
			{
				bitmap.UnlockBits(data);
			}
			return bitmap;
		}

		/// <summary>
		/// The pixels of rect (in texture coordinates), row by row, as R, G, B, A bytes (the
		/// memory order of SurfaceFormat.Color).
		/// </summary>
		public static byte[] ToBytes(this Texture2D texture, XnaRectangle rect)
		{
			XnaColor[] pixels = GetPixels(texture, rect);

			byte[] bytes = new byte[pixels.Length * 4];
			for (int i = 0; i < pixels.Length; i++)
			{
				bytes[i * 4] = pixels[i].R;
				bytes[i * 4 + 1] = pixels[i].G;
				bytes[i * 4 + 2] = pixels[i].B;
				bytes[i * 4 + 3] = pixels[i].A;
			}
			return bytes;
		}

		private static XnaColor[] GetPixels(Texture2D texture, XnaRectangle rect)
		{
			XnaColor[] pixels = new XnaColor[rect.Width * rect.Height];
			texture.GetData(0, rect, pixels, 0, pixels.Length);
			return pixels;
		}
	}
}
