/*
 * Skips a GIF plain text extension: the constructor reads the size byte, skips that many header
 * bytes, then discards length-prefixed text sub-blocks until a zero terminator, leaving the reader
 * past the extension.
 */
using System;

namespace Galsavel.Framework.Imaging
{
    class GifPlainTextExtension : GifExtension
    {
        public GifPlainTextExtension()
            : base(GifExtensionType.PlainText) { }

        public GifPlainTextExtension(System.IO.BinaryReader reader)
            : this()
        {
            byte readSize = reader.ReadByte();
            reader.ReadBytes(readSize);
            byte currentByte = reader.ReadByte();
            while (currentByte != 0)
            {
                reader.ReadBytes(currentByte);
                currentByte = reader.ReadByte();
            }
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            throw new NotImplementedException("Plain text extensions are not supported.");
        }
    }
}
