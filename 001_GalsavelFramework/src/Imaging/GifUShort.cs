/*
 * Stores a 16-bit GIF field as its low and high bytes, the little-endian order GIF uses, and
 * converts to and from ushort whatever the machine's byte order; for example 640 (0x0280) gives
 * Low 0x80 and High 0x02.
 */
using System.Linq;
using System;

namespace Galsavel.Framework.Imaging {
	internal struct GifUShort {
		public GifUShort(byte[]bytes)
		{
			Low = bytes[0];
			High = bytes[1];
		}

		public GifUShort(ushort value)
		{
			High = 0x00;
			Low = 0x00;
			Value = value;
		} 

		public byte[] GetBytes() => new byte[] {Low, High};

		public ushort Value
		{
			get
			{
				var bytes = new[] { Low, High };
				if (!BitConverter.IsLittleEndian)
					Array.Reverse(bytes);

				return BitConverter.ToUInt16(bytes, 0);
			}

			set
			{
				var bytes = BitConverter.GetBytes(value);
				if (!BitConverter.IsLittleEndian)
					Array.Reverse(bytes);
				Low = bytes[0];
				High = bytes[1];
			}
		}

		public byte Low;
		public byte High;
	}
}
