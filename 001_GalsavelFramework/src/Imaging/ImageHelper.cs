/*
 * Saves bitmaps as JPEG, PNG or GIF, crops them, maps pixel formats to byte sizes, and finds the
 * smallest rectangle holding every pixel with non-zero alpha. GetImageBounds locks the pixels as
 * 32bpp ARGB and scans inward from each edge, each scan narrowed by the bounds already found,
 * calling the optional idle callback after each empty column or row.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Galsavel.Framework.Imaging
{
	public static class ImageHelper
	{
		public static void SaveAsJpeg(this Bitmap bitmap, string fileName, int quality=75)
		{
			// GetEncoder looks for a codec among the installed decoders by format GUID and returns
			// null if none matches.
			ImageCodecInfo jpgEncoder=GetEncoder(ImageFormat.Jpeg);
			Encoder myEncoder=Encoder.Quality;

			EncoderParameters parameters=new EncoderParameters(1);

			// The quality level goes in as a long, the value type Encoder.Quality takes.
			EncoderParameter param=new EncoderParameter(myEncoder, (long)quality);
			parameters.Param[0]=param;

			bitmap.Save(fileName, jpgEncoder, parameters);
		}

		private static ImageCodecInfo GetEncoder(ImageFormat format)
		{
			ImageCodecInfo[] codecs = ImageCodecInfo.GetImageDecoders();

			foreach (ImageCodecInfo codec in codecs)
			{
				if (codec.FormatID == format.Guid)
				{
					return codec;
				}
			}
			return null;
		}

		public static void SaveAsPng(this Bitmap bitmap, string fileName)
		{
			bitmap.Save(fileName, ImageFormat.Png);
		}

		public static void SaveAsGif(Bitmap bitmap, string fileName)
		{
			bitmap.Save(fileName, ImageFormat.Gif);
		}

		public static void Crop(ref Bitmap bitmap, Rectangle rect)
		{
			bitmap=Crop(bitmap, rect);
		}

		/// <summary>
		/// Clone copies rect in the same pixel format and then the source is disposed, so callers
		/// must not use the old bitmap afterwards; a rect outside the bitmap makes Clone throw
		/// before that disposal.
		/// </summary>
		public static Bitmap Crop(Bitmap bitmap, Rectangle rect)
		{
			Bitmap ret=bitmap.Clone(rect, bitmap.PixelFormat);
			bitmap.Dispose();
			return ret;
		}

		public static int BytesPerPixel(Bitmap bitmap)
		{
			return BytesPerPixel(bitmap.PixelFormat);
		}

		public static int BytesPerPixel(BitmapData data)
		{
			return BytesPerPixel(data.PixelFormat);
		}

		/// <summary>
		/// Only byte-aligned formats are mapped; 1 and 4 bpp indexed formats and any other unlisted
		/// format throw NotImplementedException.
		/// </summary>
		public static int BytesPerPixel(PixelFormat format)
		{
			int ret=0;

			switch (format)
			{
				case PixelFormat.Format8bppIndexed:
					ret=1;
				break;

				case PixelFormat.Format16bppRgb555:
				case PixelFormat.Format16bppRgb565:
				case PixelFormat.Format16bppArgb1555:
				case PixelFormat.Format16bppGrayScale:
					ret=2;
				break;

				case PixelFormat.Format24bppRgb:
					ret=3;
				break;

				case PixelFormat.Format32bppRgb:
				case PixelFormat.Format32bppPArgb:
				case PixelFormat.Format32bppArgb:
					ret=4;
				break;

				case PixelFormat.Format48bppRgb:
					ret=6;
				break;

				case PixelFormat.Format64bppPArgb:
				case PixelFormat.Format64bppArgb:
					ret=8;
				break;

				default:
					throw new NotImplementedException(String.Format(
						"PixelFormat {0} is less than 1 byte per pixel, or not supported.",
						format.ToString()));
			}

			return ret;
		}

		public static Rectangle GetImageBounds(Bitmap bitmap,
			IdleDelegate onIdle=null)
		{
			// Locking as 32bpp ARGB makes each pixel four bytes with alpha last, so x*4+3 is a
			// pixel's alpha byte and row y starts at y*Stride.
			using (BitmapByteData data=new BitmapByteData(bitmap,
				ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb))
			{
				byte[] byteData=data.Bytes;

				// topLeft starts at -1 so the scans can tell "not found" from a bound at 0;
				// bottomRight holds exclusive edges, so 0 means not found.
				Point topLeft=new Point(-1, -1);
				Point bottomRight=new Point(0, 0);

				int offset=3;

				for (int x=0; x<bitmap.Width; x++)
				{
					offset=x*4+3;

					for (int y=0; y<bitmap.Height; y++)
					{
						if (byteData[offset]!=0)
						{
							topLeft.X=x;
							break;
						}

						offset+=data.Stride;
					}

					if (topLeft.X>-1)
						break;

					if (onIdle!=null)
						onIdle();
				}

				// A fully transparent image has no bounds: an empty rectangle at 0.
				if (topLeft.X==-1)
					return Rectangle.Empty;

				// Rows are scanned only from the left bound found above.
				for (int y=0; y<bitmap.Height; y++)
				{
					offset=y*data.Stride+topLeft.X*4+3;

					for (int x=topLeft.X; x<bitmap.Width; x++)
					{
						if (byteData[offset]!=0)
						{
							topLeft.Y=y;
							break;
						}

						offset+=4; // assume 32bpp argb
					}

					if (topLeft.Y>-1)
						break;

					if (onIdle!=null)
						onIdle();
				}

				// Columns are walked from the right edge back to the left bound, each from the top
				// bound down. Example: in a 10x10 image whose only visible pixel is (3,5), the
				// scans give left 3, top 5, right 4 and bottom 6, so the result is (3,5,1,1).
				for (int x=bitmap.Width-1; x>=topLeft.X; x--)
				{
					offset=topLeft.Y*data.Stride+x*4+3;

					for (int y=topLeft.Y; y<bitmap.Height; y++)
					{
						if (byteData[offset]!=0)
						{
							bottomRight.X=x+1;
							break;
						}

						offset+=data.Stride;
					}

					if (bottomRight.X>0)
						break;

					if (onIdle!=null)
						onIdle();
				}

				// A hit is certain here because the top scan already found a visible pixel in this
				// range.
				for (int y=bitmap.Height-1; y>=topLeft.Y; y--)
				{
					offset=y*data.Stride+topLeft.X*4+3;

					for (int x=topLeft.X; x<bitmap.Width; x++)
					{
						if (byteData[offset]!=0)
						{
							bottomRight.Y=y+1;
							break;
						}

						offset+=4; // assume 32bpp argb
					}

					if (bottomRight.Y>0)
						break;

					if (onIdle!=null)
						onIdle();
				}

				topLeft.X=Math.Max(topLeft.X, 0);
				topLeft.Y=Math.Max(topLeft.Y, 0);
				bottomRight.X=Math.Min(bottomRight.X, bitmap.Width);
				bottomRight.Y=Math.Min(bottomRight.Y, bitmap.Height);

				return new Rectangle(topLeft.X, topLeft.Y,
					bottomRight.X-topLeft.X, bottomRight.Y-topLeft.Y);
			}
		}
	}
}
