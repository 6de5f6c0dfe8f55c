/*
 * Skips a GIF comment extension during parsing: the constructor reads length-prefixed sub-blocks
 * and discards them until it reads a zero length byte, which leaves the reader just past the
 * terminator.
 */
using System;

namespace Galsavel.Framework.Imaging
{
    class GifCommentExtension : GifExtension
    {
        public GifCommentExtension()
            : base(GifExtensionType.Comment) { }

        public GifCommentExtension(System.IO.BinaryReader reader)
            : this()
        {
            byte currentByte = reader.ReadByte();
            while (currentByte != 0)
            {
                reader.ReadBytes(currentByte);
                currentByte = reader.ReadByte();
            }
        }

        public override void Write(System.IO.BinaryWriter writer)
        {
            throw new NotImplementedException("Comment extensions are not supported.");
        }
    }
}
