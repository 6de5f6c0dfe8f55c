/*
 * Models the GIF graphics control extension, which carries a packed flags byte, a frame delay in
 * hundredths of a second and a transparent colour index. The reading constructor checks the fixed
 * 4-byte size, reads the fields and consumes the block terminator. Write emits them in the same
 * order after the base extension header. The properties read and change single fields of the flags
 * byte in place.
 */
using System;
using System.Text;
using System.Drawing;
using System.IO;

using Galsavel.Framework.BitOps;

namespace Galsavel.Framework.Imaging
{
    class GifGraphicsControlExtension : GifExtension
    {
        GifUShort delay = new GifUShort();
        byte flags;

        /// <summary>
        /// Bits 2 to 4 of the flags byte hold the disposal method.
        /// </summary>
        const byte disposalMethodMask = 0x1C;

        byte transparentColor;

        public GifGraphicsControlExtension()
            : base(GifExtensionType.Graphics)
        {
            this.size = 4;
        }

        public GifGraphicsControlExtension(BinaryReader reader)
            : this()
        {
            // The size byte must be 4 (flags, two delay bytes and the colour index); any other
            // value throws FormatException.
            byte readSize = reader.ReadByte();
            if (this.size != readSize)
            {
                throw new FormatException(string.Format("Graphics control extension size didn't match, was {0}, expected {1}.", readSize, this.size));
            }
            this.flags = reader.ReadByte();
            this.delay = new GifUShort(reader.ReadBytes(2));
            this.transparentColor = reader.ReadByte();
            reader.ReadByte(); // Block terminator.
        }

        public override void Write(BinaryWriter writer)
        {
            base.Write(writer);            
            writer.Write(this.flags);
            writer.Write(this.delay.GetBytes());
            writer.Write(this.transparentColor);
            writer.Write(this.terminator);
        }

        public byte TransparentColor
        {
            get
            {
                return this.transparentColor;
            }
            set
            {
                this.transparentColor = value;
            }
        }

        public ushort Delay
        {
            get
            {
                return this.delay.Value;
            }
            set
            {
                this.delay.Value = value;
            }
        }

        public bool Transparency
        {
            get
            {
                return Flags.IsSet(this.flags, 0x1);
            }
            set
            {
                BitMask.Set(ref this.flags, 0x1, value);
            }
        }

        [Obsolete("Recommend default value of zero.")]
        public bool WaitForUserInput
        {
            get
            {
                return Flags.IsSet(this.flags, 0x2);
            }
            set
            {
                BitMask.Set(ref this.flags, 0x2, value);
            }
        }

        public GifDisposalMethod DisposalMethod
        {
            get
            {
                // Example: flags 0x09 masked with 0x1C gives 0x08, and shifting right by 2 gives
                // disposal method 2.
                byte value = (byte)(this.flags & disposalMethodMask);
                return (GifDisposalMethod)(value >> 2);
            }
            set
            {
                // DontCare is rejected here, so callers such as AnimatedGifFrame.Write filter it
                // out first.
                if (value == GifDisposalMethod.DontCare)
                {
                    throw new ArgumentException(string.Format("{0}.{1} is not part of the GIF specification.", value.GetType().ToString(), value.ToString()));
                }
                // Shifting into bits 2 to 4 and then masking stops a value above 7 from changing
                // other flag bits. The old method bits are cleared before the new ones are set.
                byte shifted = (byte)(((byte)value) << 2);
                byte masked = (byte)(shifted & GifGraphicsControlExtension.disposalMethodMask);
                BitMask.Unset(ref this.flags, GifGraphicsControlExtension.disposalMethodMask);
                BitMask.Set(ref this.flags, masked);
            }
        }
    }
}
