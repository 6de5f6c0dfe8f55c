using System;
using System.Drawing;
using System.IO;
using Galsavel.Framework.Easing;
using Galsavel.Framework.Imaging;
using Xunit;

namespace Galsavel.Framework.Tests.Core
{
    public class ImagingTests
    {
        // F11: a frame made from a bitmap reads the GIF blocks the encoder wrote.
        [Fact]
        public void AnimatedGifFrameReadsEncodedBitmap()
        {
            // libgdiplus writes GIF87a: header, screen, global table, image (no graphics extension).
            // The size comes from the screen descriptor (little-endian words, so 300 needs both bytes).
            using (var bitmap = new Bitmap(300, 3))
            {
                using (var g = Graphics.FromImage(bitmap))
                    g.Clear(Color.Red);
                var frame = new AnimatedGifFrame(bitmap, TimeSpan.FromMilliseconds(100), new Point(2, 1));
                Assert.Equal(new Size(300, 3), frame.Size);
            }
        }

        // F12: bounds, crop and save of a bitmap; colours from HSV; a graph of an easing.
        [Fact]
        public void ImageHelperFindsBoundsCropsAndSaves()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "imgtest" + Path.GetRandomFileName())).FullName;
            var bitmap = new Bitmap(10, 8);
            bitmap.SetPixel(2, 3, Color.Red);
            bitmap.SetPixel(9, 5, Color.Blue);
            int idles = 0;
            var bounds = ImageHelper.GetImageBounds(bitmap, () => idles++);
            Assert.Equal(new Rectangle(2, 3, 8, 3), bounds);
            Assert.Equal(Rectangle.Empty, ImageHelper.GetImageBounds(new Bitmap(3, 3)));
            var opaque = new Bitmap(4, 3);
            using (var gr = Graphics.FromImage(opaque))
                gr.Clear(Color.Red);
            Assert.Equal(new Rectangle(0, 0, 4, 3), ImageHelper.GetImageBounds(opaque));
            Assert.True(idles > 0);

            ImageHelper.Crop(ref bitmap, bounds);
            bitmap.SaveAsPng(Path.Combine(dir, "a.png"));
            bitmap.SaveAsJpeg(Path.Combine(dir, "a.jpg"), 100);
            using (var png = new Bitmap(Path.Combine(dir, "a.png")))
            {
                Assert.Equal(new Size(8, 3), png.Size);
                Assert.Equal(Color.Blue.ToArgb(), png.GetPixel(7, 2).ToArgb());
            }
            Assert.True(new FileInfo(Path.Combine(dir, "a.jpg")).Length > 0);
            bitmap.Dispose();
            Directory.Delete(dir, true);

            float r, g, b;
            HSV.ToRGB(120, 1, 1, out r, out g, out b);
            Assert.Equal(new[] { 0f, 1f, 0f }, new[] { r, g, b });

            using (var graph = Grapher.FromEasing(new CubicEase(), 200, 100))
            {
                Assert.Equal(new Size(200, 100), graph.Size);

                // The dialog blocks until closed: a timer on its message loop reads and closes it.
                string seen = null;
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    foreach (var f in System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<System.Windows.Forms.Form>(System.Windows.Forms.Application.OpenForms)))
                    {
                        seen = f.Text + " " + f.ClientSize;
                        f.Close();
                    }
                };
                timer.Start();
                BitmapDialog.Show(graph, "ease");
                timer.Dispose();
                Assert.Equal("ease " + new Size(200, 100), seen);
            }
        }
    }
}
