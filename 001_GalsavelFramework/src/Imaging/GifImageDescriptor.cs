/*
 * Reads and writes a GIF image descriptor block: the 0x2C separator, the image's left, top, width
 * and height as two-byte little-endian fields, then one packed flags byte. Properties expose the
 * bits of that flags byte, and the table size setter clears the three low bits before setting the
 * new value, so values above 7 are cut to their low three bits (9 becomes 1).
 */
using System.IO;
using Galsavel.Framework.BitOps;

namespace Galsavel.Framework.Imaging {
	internal class GifImageDescriptor {
		const byte colorTableSizeMask = 0x07; //00000111
		const byte sortedFlag = 0x20; //00100000
		const byte interlaceFlag = 0x40; //01000000
		const byte localColorTableFlag = 0x80; //10000000
		public const byte Seperator = 0x2C;

		/// <summary>
		/// Packed bits: 0-2 local table size, 5 sorted, 6 interlaced, 7 local table present; bits
		/// 3-4 stay as they were read.
		/// </summary>
		byte flags = 0x00;
		GifUShort left = new GifUShort();
		GifUShort top = new GifUShort();
		GifUShort width = new GifUShort();
		GifUShort height = new GifUShort();


		public GifImageDescriptor()
		{ }

		/// <summary>
		/// Starts at the left field, so the caller must already have consumed the 0x2C separator
		/// that Write emits.
		/// </summary>
		public GifImageDescriptor(BinaryReader reader)
		{
			left = new GifUShort(reader.ReadBytes(2));
			top = new GifUShort(reader.ReadBytes(2));
			width = new GifUShort(reader.ReadBytes(2));
			height = new GifUShort(reader.ReadBytes(2));
			flags = reader.ReadByte();
		}

		public void Write( BinaryWriter writer)
		{
			writer.Write(Seperator);
			writer.Write(left.GetBytes());
			writer.Write(top.GetBytes());
			writer.Write(width.GetBytes());
			writer.Write(height.GetBytes());
			writer.Write(flags);
		}

		public bool HasLocalColorTable
		{
			get { return Flags.IsSet(flags, localColorTableFlag); }
			set { BitMask.Set(ref flags, localColorTableFlag, value); }
		}

		public byte LocalColorTableSize
		{
			get
			{
				return (byte) (flags & colorTableSizeMask);
			}
			set
			{
				var masked = (byte) (value & colorTableSizeMask);
				BitMask.Unset(ref flags, colorTableSizeMask);
				BitMask.Set(ref flags, masked);
			}
		}

		public bool Sorted
		{
			get { return Flags.IsSet(flags, sortedFlag); }
			set { BitMask.Set(ref flags, sortedFlag, value); }
		}

		public bool Interlaced
		{
			get { return Flags.IsSet(flags, interlaceFlag); }
			set { BitMask.Set(ref flags, interlaceFlag, value); }

		}
		
		public ushort Left
		{
			get { return left.Value; }
			set { left.Value = value; }
		}

		public ushort Top
		{
			get { return top.Value; }
			set { top.Value = value; }
		}

		public ushort Width
		{
			get { return width.Value; }
			set { width.Value = value; }
		}

		public ushort Height
		{
			get { return height.Value; }
			set { height.Value = value; }
		}
	}
}
