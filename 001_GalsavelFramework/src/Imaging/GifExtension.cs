/*
 * Base for GIF extension blocks: Write emits the 0x21 introducer, the extension type byte and the
 * size byte, and any further block data is left to overriding Write methods.
 */
using System.IO;

namespace Galsavel.Framework.Imaging {
	internal abstract class GifExtension {
		public const byte Introducer = 0x21;

		public GifExtension(GifExtensionType type)
		{
			this.extensionType = (byte)type;
		}

		public virtual void Write(BinaryWriter writer)
		{
			writer.Write(Introducer);
			writer.Write(extensionType);
			writer.Write(size);
		}

		public GifExtensionType ExtensionType => (GifExtensionType)extensionType;

		public byte Size => size;

		protected byte extensionType;
		protected byte size;
		protected byte terminator;
	}
}
