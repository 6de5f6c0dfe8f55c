/*
 * Holds one frame of an animated GIF. The constructor encodes a Bitmap as a GIF in memory with
 * System.Drawing and parses the result back into its blocks. Write later emits only the per-frame
 * blocks: graphics control extension, image descriptor, optional colour table and image data. The
 * header, logical screen descriptor and global colour table are read and kept, but Write does not
 * write them, so the output stream must get them from elsewhere. Duration and Location are held
 * apart from the parsed blocks and are copied into the extension and descriptor only when Write
 * runs, so changes made through those properties take effect on the next write.
 */
using System;
using System.Drawing;
using System.Linq;
using System.IO;

namespace Galsavel.Framework.Imaging
{
    public class AnimatedGifFrame
    {
        /// <summary>
        /// Create from System.Drawing.Bitmap object.
        /// </summary>
        public AnimatedGifFrame(Bitmap bitmap, TimeSpan duration, Point location)
        {
            this.duration = duration;
            this.location = location;
            // The stream is rewound after Save because saving leaves its position at the end, and
            // ReadGifData must start at the GIF header.
            using (MemoryStream ms = new MemoryStream())
            {
                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Gif);
                ms.Seek(0, SeekOrigin.Begin);

                using (BinaryReader reader = new BinaryReader(ms))
                {
                    this.ReadGifData(reader);
                }
            }
        }

        /// <summary>
        /// Kept outside the parsed blocks; Write converts them into the extension's delay and the
        /// descriptor's left and top offsets.
        /// </summary>
        TimeSpan duration;
        Point location;

        GifHeader header;
        GifLogicalScreenDescriptor screen;
        /// <summary>
        /// Null when the logical screen descriptor reports no global colour table.
        /// </summary>
        GifColorTable globalColorTable;
        /// <summary>
        /// Stays null if no graphics control extension comes before the image descriptor;
        /// DisposalMethod and Write dereference it.
        /// </summary>
        GifGraphicsControlExtension gfxExtension;
        GifImageDescriptor descriptor;
        GifColorTable localColorTable;
        GifImageData image;

        /// <summary>
        /// Size, Width and Height come from the logical screen descriptor, not the image
        /// descriptor, so they give the canvas size of the encoded bitmap.
        /// </summary>
        public Size Size
        {
            get
            {
                return new System.Drawing.Size((int)screen.Width, (int)screen.Height);
            }
        }

        public UInt16 Width
        {
            get
            {
                return screen.Width;
            }
        }

        public UInt16 Height
        {
            get
            {
                return screen.Height;
            }
        }

        public Point Location
        {
            get
            {
                return location;
            }
            set
            {
                location = value;
            }
        }

        public int Left
        {
            get
            {
                return location.X;
            }
            set
            {
                location.X = value;
            }
        }

        public int Top
        {
            get
            {
                return location.Y;
            }
            set
            {
                location.Y = value;
            }
        }

        public GifDisposalMethod DisposalMethod
        {
            get
            {
                return gfxExtension.DisposalMethod;
            }
            set
            {
                gfxExtension.DisposalMethod = value;
            }
        }

        /// <summary>
        /// Length of time to show this frame.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                return duration;
            }
            set
            {
                duration = value;
            }
        }

        internal void Write(BinaryWriter writer, GifDisposalMethod disposalMethod, bool useColorTable, bool transparency, byte transparentColor)
        {
            GifColorTable colorTable = null;

            // DontCare means keep the frame's own method; passing it to the extension's setter
            // would throw.
            if (disposalMethod != GifDisposalMethod.DontCare)
            {
                this.gfxExtension.DisposalMethod = disposalMethod;
            }

            // Without its own table, the frame takes its transparency settings from the caller and
            // clears the local table fields, so decoders fall back to the output file's global
            // table.
            if (!useColorTable)
            {
                this.gfxExtension.Transparency = transparency;
                this.gfxExtension.TransparentColor = transparentColor;
                descriptor.HasLocalColorTable = false;
                descriptor.LocalColorTableSize = 0;
                descriptor.Sorted = false;
            }
            else
            {
                // A bitmap that produced only a global table has that table written as the frame's
                // local one, with the size field derived from its entry count.
                colorTable = localColorTable;
                if (colorTable == null)
                {
                    colorTable = this.globalColorTable;
                }
                descriptor.HasLocalColorTable = true;
                descriptor.LocalColorTableSize = GifHelper.ColorTableSizeFromEntries(colorTable.Entries.Length);
            }


            // Example: a duration of 1.234 s rounds to 1.23, and times 100 gives a delay of 123.
            // Rounding to two places first drops any sub-hundredth part.
            this.gfxExtension.Delay = (ushort)Math.Round(Math.Round(this.duration.TotalSeconds, 2) * 100); // hundredths of second
            this.descriptor.Left = (ushort)this.location.X;
            this.descriptor.Top = (ushort)this.location.Y;

            // GIF expects the graphics control extension before the image descriptor it applies
            // to, and a local colour table directly after that descriptor.
            this.gfxExtension.Write(writer);
            this.descriptor.Write(writer);
            if (useColorTable)
            {
                colorTable.Write(writer);
            }
            this.image.Write(writer);
        }

        protected virtual void ReadGifData(System.IO.BinaryReader reader)
        {
            this.header = new GifHeader(reader);
            this.screen = new GifLogicalScreenDescriptor(reader);
            this.globalColorTable = null;
            this.gfxExtension = null;

            if (this.screen.HasGlobalColorTable)
            {
                this.globalColorTable = new GifColorTable(reader, GifHelper.EntriesFromColorTableSize(this.screen.GlobalColorTableSize));
            }

            // loop until we reach the separator for an image.
            byte currentByte = reader.ReadByte();
            // A byte that is neither the image separator nor the extension introducer is skipped
            // on its own.
            while (currentByte != GifImageDescriptor.Seperator)
            {
                if (currentByte == GifExtension.Introducer)
                {
                    byte extensionLabel = reader.ReadByte();
                    // Plain text, comment and application extensions are parsed only to move the
                    // reader past their sub-blocks, and the objects are then discarded. An
                    // unrecognised label is not parsed further.
                    switch ((GifExtensionType)extensionLabel)
                    {
                        case GifExtensionType.PlainText:
                            {
                                new GifPlainTextExtension(reader);
                                break;
                            }
                        case GifExtensionType.Comment:
                            {
                                new GifCommentExtension(reader);
                                break;
                            }
                        case GifExtensionType.Application:
                            {
                                new GifApplicationExtension(reader);
                                break;
                            }
                        case GifExtensionType.Graphics:
                            {
                                // Only the last graphics control extension seen before the image
                                // is kept.
                                this.gfxExtension = new GifGraphicsControlExtension(reader);
                                break;
                            }

                    }
                }
                currentByte = reader.ReadByte();
            }

            this.descriptor = new GifImageDescriptor(reader);
            this.localColorTable = null;
            // If there's a local color table, use it instead of the global one.
            if (this.descriptor.HasLocalColorTable)
            {
                this.localColorTable = new GifColorTable(reader, GifHelper.EntriesFromColorTableSize(this.descriptor.LocalColorTableSize));
            }
            this.image = new GifImageData(reader);
        }
    }
}
