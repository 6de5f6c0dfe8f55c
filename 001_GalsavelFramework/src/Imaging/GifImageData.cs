/*
 * Holds a GIF image's compressed data exactly as read: the LZW minimum code size byte and the list
 * of data sub-blocks, each at most 255 bytes after its length byte. Write reproduces the same
 * bytes and ends them with a zero terminator.
 */
using System.Collections.Generic;
using System.IO;

namespace Galsavel.Framework.Imaging
{
    class GifImageData
    {
        byte codeSize;
        List<byte[]> blocks;

        public GifImageData(BinaryReader reader)
        {
            this.blocks = new List<byte[]>();
            this.codeSize = reader.ReadByte();
            byte blockSize = reader.ReadByte();
            while (blockSize != 0)
            {
                this.blocks.Add(reader.ReadBytes(blockSize));
                blockSize = reader.ReadByte();
            }
        }

        public void Write(BinaryWriter writer)
        {
            writer.Write(this.codeSize);
            foreach (byte[] block in blocks)
            {
                writer.Write((byte)block.Length);
                writer.Write(block);
            }
            writer.Write((byte)0);
        }
    }
}
