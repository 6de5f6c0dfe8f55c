/*
 * Reads and writes the GIF logical screen descriptor that follows the header: canvas width and
 * height as two-byte little-endian fields, a packed flags byte, the background color index and the
 * pixel aspect ratio byte, in that order and with no leading separator. Properties unpack the
 * flags byte into the global table flag, the sort flag, the color resolution and the global table
 * size.
 */
using System;
using System.IO;
using Galsavel.Framework.BitOps;

namespace Galsavel.Framework.Imaging {
	internal class GifLogicalScreenDescriptor {

		const byte colorResolutionMask = 0x70;			// 01110000
		const byte colorTableSizeMask = 0x07;			// 00000111
		const byte sortedFlag = 0x08;					// 00001000
		const byte globalColorTableFlag = 0x80;			// 10000000

		GifUShort canvasWidth = new GifUShort();
		GifUShort canvasHeight = new GifUShort();
		/// <summary>
		/// The default 0x01 sets the table size field to 1, meaning four entries, while the global
		/// table flag stays clear.
		/// </summary>
		byte flags = 0x01;								// see below:
		// 0-2 size of global color table p
		// 3 sort flag (1 = sorted)
		// 4-6 color resolution
		// 7 global color table flag
		byte bgColor = 0x00;
		byte aspectRatio = 0x00;

		public GifLogicalScreenDescriptor()
		{
			
		}

		public GifLogicalScreenDescriptor(BinaryReader reader)
		{
			canvasWidth = new GifUShort( reader.ReadBytes(2));
			canvasHeight = new GifUShort( reader.ReadBytes(2));
			flags = reader.ReadByte();
			bgColor = reader.ReadByte();
			aspectRatio = reader.ReadByte();
		}

		public void Write( BinaryWriter writer)
		{
			writer.Write(canvasWidth.GetBytes());
			writer.Write(canvasHeight.GetBytes());
			writer.Write(flags);
			writer.Write(bgColor);
			writer.Write(aspectRatio);
		}

		public ushort Width
		{
			get { return canvasWidth.Value; }
			set { canvasWidth.Value = value; }
		}

		public ushort Height
		{
			get { return canvasHeight.Value; }
			set { canvasHeight.Value = value; }
		}

		public bool HasGlobalColorTable
		{
			get { return Flags.IsSet(flags, globalColorTableFlag); }
			set { BitMask.Set(ref flags, globalColorTableFlag, value); }
		}

		public bool Sorted
		{
			get{ return Flags.IsSet(flags, sortedFlag); }
			set { BitMask.Set(ref flags, sortedFlag, value); }
		}

		[Obsolete("Recommend default value of zero.")]
		public byte ColorResolution
		{
			get
			{
				// Takes bits 4-6 and shifts them down, giving 0 to 7; the setter shifts up and
				// masks, so 9 (0x90 after the shift) is stored and read back as 1.
				var masked = (byte) (flags & colorResolutionMask);
				return (byte) (masked >> 4);
			}
			set
			{
				byte shifted = (byte)((value << 4));
				var masked = (byte)(shifted & colorResolutionMask);

				BitMask.Unset(ref flags, colorResolutionMask);
				BitMask.Set(ref flags, masked);
			}
		}

		public byte GlobalColorTableSize
		{
			get
			{
				return (byte) (flags & colorTableSizeMask);
			}
			// As with the local table, only three bits are kept, and the entry count is
			// 2^(value+1), so 7 means 256 entries.
			set
			{
				var masked = (byte) (value & colorTableSizeMask);
				BitMask.Unset(ref flags, colorTableSizeMask);
				BitMask.Set(ref flags, masked);
			}
		}

		/// <summary>
		/// An index into the global color table, not a color value.
		/// </summary>
		public byte BackgroundColor
		{
			get{ return bgColor; }
			set{ bgColor = value; }
		}

		[Obsolete("Recommend default value of zero.")]
		public byte AspectRatio
		{
			get{ return aspectRatio; }
			set{ aspectRatio = value; }
		}
	}
}
