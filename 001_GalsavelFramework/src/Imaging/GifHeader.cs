/*
 * Holds the GIF signature and version bytes, by default the bytes of the name GIF89a, read from
 * the stream as six raw bytes and written back unchanged.
 */
using System;
using System.IO;

namespace Galsavel.Framework.Imaging {
	internal class GifHeader {
		const int maxVersionLen = 6;
		byte[] version = GifVersion.GIF89a.ToString().ToByteArray();

		public GifHeader()
		{
		}

		public GifHeader(BinaryReader reader)
		{
			// Reads exactly six bytes, the three-byte signature plus the three-byte version.
			version = reader.ReadBytes(maxVersionLen);
		}

		public string Version
		{
			get
			{
				return version.ToText();
			}
			set
			{
				if (value.Length > maxVersionLen)
					throw new FormatException($"Version must be {maxVersionLen} characters or less.");

				version = value.ToByteArray();
			}
		}

		public void Write( BinaryWriter writer) => writer.Write(version);
	}
}
