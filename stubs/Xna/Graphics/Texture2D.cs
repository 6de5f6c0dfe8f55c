// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.Texture2D: keeps its pixels (Color format, level 0).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Graphics
{
    public class Texture2D : Texture
    {
        private readonly int width;
        private readonly int height;

        // RGBA bytes, one row after the other, as XNA's SurfaceFormat.Color lays them out.
        internal readonly byte[] pixels;

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
            : this(graphicsDevice, width, height, false, SurfaceFormat.Color)
        {
        }

        /// <summary>
        /// mipMap is ignored and no mip levels are made, unlike XNA, where true gives a full chain.
        /// </summary>
        public Texture2D(GraphicsDevice graphicsDevice, int width, int height, bool mipMap, SurfaceFormat format)
        {
            if (graphicsDevice == null)
                throw new ArgumentNullException("graphicsDevice");
            if (width <= 0)
                throw new ArgumentOutOfRangeException("width");
            if (height <= 0)
                throw new ArgumentOutOfRangeException("height");
            if (format != SurfaceFormat.Color)
                throw new NotSupportedException("The XNA stand-in keeps SurfaceFormat.Color textures only.");

            GraphicsDevice = graphicsDevice;
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        /// <summary>
        /// XNA's Bounds, Format and LevelCount are absent here.
        /// </summary>
        public int Width { get { return width; } }

        public int Height { get { return height; } }

        /// <summary>
        /// Unlike XNA, which throws when the texture is still set on the device, this writes even
        /// while SpriteBatch has it bound in Textures[0].
        /// </summary>
        public void SetData<T>(T[] data) where T : struct
        {
            Rectangle r = CheckRect(0, null);
            int startIndex = 0;
            int elementCount = data.Length;
            byte[] bytes = new byte[r.Width * r.Height * 4];
            int size = Marshal.SizeOf(typeof(T));
            if (elementCount * size != bytes.Length)
                throw new ArgumentException("The data size does not match the size of the rectangle.");

            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                Marshal.Copy(handle.AddrOfPinnedObject() + startIndex * size, bytes, 0, bytes.Length);
            }
            finally
            {
                handle.Free();
            }

            for (int y = 0; y < r.Height; y++)
                Buffer.BlockCopy(bytes, y * r.Width * 4, pixels, ((r.Y + y) * width + r.X) * 4, r.Width * 4);
        }

        /// <summary>
        /// Only this GetData overload exists; XNA also has GetData(T[]) and GetData(T[], int, int),
        /// and more SetData forms than the single one here.
        /// </summary>
        public void GetData<T>(int level, Rectangle? rect, T[] data, int startIndex, int elementCount) where T : struct
        {
            Rectangle r = CheckRect(level, rect);
            byte[] bytes = new byte[r.Width * r.Height * 4];
            int size = Marshal.SizeOf(typeof(T));
            if (elementCount * size != bytes.Length)
                throw new ArgumentException("The data size does not match the size of the rectangle.");

            for (int y = 0; y < r.Height; y++)
                Buffer.BlockCopy(pixels, ((r.Y + y) * width + r.X) * 4, bytes, y * r.Width * 4, r.Width * 4);

            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                Marshal.Copy(bytes, 0, handle.AddrOfPinnedObject() + startIndex * size, bytes.Length);
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// Decodes an image (PNG, and whatever else System.Drawing reads) into a Color texture.
        /// </summary>
        public static Texture2D FromStream(GraphicsDevice graphicsDevice, Stream stream)
        {
            using (var image = new Bitmap(stream))
            {
                // Indexed images are drawn into a 32 bit copy first; others are read as they are,
                // since drawing would round partly transparent pixels.
                Bitmap bitmap = image;
                if ((image.PixelFormat & PixelFormat.Indexed) != 0)
                {
                    bitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
                    using (var g = System.Drawing.Graphics.FromImage(bitmap))
                        g.DrawImage(image, 0, 0, image.Width, image.Height);
                }

                try
                {
                    var texture = new Texture2D(graphicsDevice, bitmap.Width, bitmap.Height);
                    var locked = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    try
                    {
                        byte[] row = new byte[bitmap.Width * 4];
                        for (int y = 0; y < bitmap.Height; y++)
                        {
                            Marshal.Copy(locked.Scan0 + y * locked.Stride, row, 0, row.Length);
                            int o = y * bitmap.Width * 4;
                            // BGRA in memory to RGBA
                            for (int x = 0; x < row.Length; x += 4)
                            {
                                texture.pixels[o + x] = row[x + 2];
                                texture.pixels[o + x + 1] = row[x + 1];
                                texture.pixels[o + x + 2] = row[x];
                                texture.pixels[o + x + 3] = row[x + 3];
                            }
                        }
                    }
                    finally
                    {
                        bitmap.UnlockBits(locked);
                    }

                    return texture;
                }
                finally
                {
                    if (bitmap != image)
                        bitmap.Dispose();
                }
            }
        }

        internal void Fill(Color color)
        {
            for (int i = 0; i < pixels.Length; i += 4)
            {
                pixels[i] = color.R;
                pixels[i + 1] = color.G;
                pixels[i + 2] = color.B;
                pixels[i + 3] = color.A;
            }
        }

        private Rectangle CheckRect(int level, Rectangle? rect)
        {
            if (level != 0)
                throw new ArgumentOutOfRangeException("level", "The XNA stand-in keeps level 0 only.");

            Rectangle r = rect ?? new Rectangle(0, 0, width, height);
            if (r.X < 0 || r.Y < 0 || r.Width <= 0 || r.Height <= 0 || r.Right > width || r.Bottom > height)
                throw new ArgumentException("The rectangle lies outside the texture.");
            return r;
        }
    }
}
