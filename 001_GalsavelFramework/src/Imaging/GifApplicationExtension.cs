/*
 * Reads and writes a GIF application extension, modelled on the NETSCAPE looping block. It has an
 * 11-byte header of an 8-byte identifier and a 3-byte authentication code, followed by a sub-block
 * that carries a 16-bit repeat count. A new instance starts with the NETSCAPE identifier and a
 * default block, so it can be written without reading anything. The reading constructor replaces
 * these fields from the stream.
 */
using System;
using System.IO;
using System.Text;

namespace Galsavel.Framework.Imaging
{
    class GifApplicationExtension : GifExtension
    {
        /// <summary>
        /// The lengths of these defaults set how many bytes the reading constructor takes for each
        /// field.
        /// </summary>
        byte[] introducer = "NETSCAPE".ToByteArray();
        byte[] authentication = "2.0".ToByteArray();
        

        GifApplicationBlock appBlock = new GifApplicationBlock();

        internal class GifApplicationBlock
        {
            /// <summary>
            /// The sub-block holds 3 bytes: the byte kept in unknown, followed by the two-byte
            /// repeat count.
            /// </summary>
            byte size = 3;
            byte unknown = 1;
            GifUShort repeatCount = new GifUShort();
            
            public GifApplicationBlock()
            {
            }

            public GifApplicationBlock(BinaryReader reader)
            {
                // The sub-block length must be exactly 3; any other value throws FormatException
                // before the rest is read.
                byte readSize = reader.ReadByte();
                if (this.size != readSize)
                {
                    throw new FormatException(string.Format("Application extension block size didn't match, was {0}, expected {1}.", readSize, this.size));
                }
                this.unknown = reader.ReadByte();
                this.repeatCount = new GifUShort(reader.ReadBytes(2));
            }

            public void Write(BinaryWriter writer)
            {
                writer.Write(this.size);
                writer.Write(this.unknown);
                writer.Write(repeatCount.GetBytes());
                // A zero-length sub-block that ends the extension.
                writer.Write((byte)0x0);
            }

            public ushort RepeatCount
            {
                get
                {
                    return this.repeatCount.Value;
                }
                set
                {
                    this.repeatCount.Value = value;
                }
            }
        }

        public GifApplicationExtension()
            : base(GifExtensionType.Application)
        {
            // 11 is the length of the identifier plus the authentication code.
            this.size = 11;
        }

        public GifApplicationExtension(BinaryReader reader)
            : this()
        {
            byte readSize = reader.ReadByte();
            if (this.size != readSize && readSize != 0)
            {
                throw new FormatException(string.Format("Application extension size didn't match, was {0}, expected {1} or 0.", readSize, this.size));
            }
            // A size of zero leaves every default in place, and nothing more is read.
            if (readSize == 0)
            {
                // No idea what this is, skip it...
                return;
            }
            // A NETSCAPE identifier is followed by the repeat-count sub-block, read here; its
            // terminator and any other application's sub-blocks are left for the caller's
            // scanning loop.
            this.introducer = reader.ReadBytes(this.introducer.Length);
            this.authentication = reader.ReadBytes(this.authentication.Length);
            if (this.introducer.ToText() == "NETSCAPE")
                this.appBlock = new GifApplicationBlock(reader);
        }

        /// <summary>
        /// The repeat-count sub-block is written every time, whatever identifier was read.
        /// </summary>
        public override void Write(BinaryWriter writer)
        {
            base.Write(writer);
            writer.Write(this.introducer);
            writer.Write(this.authentication);
            this.appBlock.Write(writer);
        }

        public ushort RepeatCount
        {
            get
            {
                return this.appBlock.RepeatCount;
            }
            set
            {
                this.appBlock.RepeatCount = value;
            }
        }
    }
}
