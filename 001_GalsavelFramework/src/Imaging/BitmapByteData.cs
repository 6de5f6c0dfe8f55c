/*
 * Gives managed access to a bitmap's pixels. The constructor locks the whole image in the
 * requested format and copies Stride × Height bytes into Bytes. Rows may be padded, so a pixel at
 * (x, y) begins at y × Stride + x × bytes-per-pixel. Until Dispose runs, the bitmap stays locked.
 * Disposing writes edits back unless the lock mode was ReadOnly.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Galsavel.Framework.Imaging
{
    /// <summary>
    /// A bitmap's pixels locked and copied into a byte array; Dispose copies them back (unless
    /// locked read-only) and unlocks the bitmap.
    /// </summary>
    public class BitmapByteData : IDisposable
    {
        Bitmap bitmap;
        BitmapData data;
        ImageLockMode mode;
        byte[] bytes;

        public BitmapByteData(Bitmap bitmap, ImageLockMode mode, PixelFormat format)
        {
            this.bitmap = bitmap;
            this.mode = mode;
            data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), mode, format);
            // Uses Stride rather than width times pixel size, so any row padding is included in
            // the copy.
            bytes = new byte[data.Stride * data.Height];
            Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
        }

        public byte[] Bytes
        {
            get { return bytes; }
        }

        public int Stride
        {
            get { return data.Stride; }
        }

        public void Dispose()
        {
            // Clearing data after the first call makes any later Dispose return here, so the
            // bitmap is never unlocked twice.
            if (data == null)
                return;

            if (mode != ImageLockMode.ReadOnly)
                Marshal.Copy(bytes, 0, data.Scan0, bytes.Length);

            bitmap.UnlockBits(data);
            data = null;
        }
    }
}
