/*
 * Builds a content folder of its own under the temp path for one test, writes font images and
 * glyph tables, a generated WAV file and an effect source into it, and opens a ContentManagerEx on
 * that folder. The object registers itself as the IGraphicsDeviceService in the manager's
 * services, so the loaders reach its GraphicsDevice. Dispose deletes the folder and everything in
 * it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using Galsavel.Framework.Xna;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Galsavel.Framework.Tests.Media
{
    /// <summary>
    /// A content folder made for one test: a font (normal and bold; no italic), a texture, a
    /// 2 s sound and an effect, as plain files; and a graphics device to load them on.
    /// </summary>
    public sealed class MediaContent : IDisposable, IGraphicsDeviceService
    {
        public MediaContent()
        {
            // A new GUID for each instance keeps tests from sharing or overwriting each other's
            // files.
            Root = Path.Combine(Path.GetTempPath(), "media-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Root, "fonts"));
            Directory.CreateDirectory(Path.Combine(Root, "shaders"));

            // Normal glyphs: 'a' 4 wide, 'b' 6, ' ' 3, '.' 2; bold ones one wider. Point size 10,
            // lines 8 high.
            WriteFont("fonts/test", 0);
            WriteFont("fonts/test bold", 1);
            // 16000 samples at 8000 Hz make the 2 s sound.
            File.WriteAllBytes(Path.Combine(Root, "beep.wav"), Wav(16000));
            File.WriteAllText(Path.Combine(Root, "shaders/gamma.fx"), "gamma");

            GraphicsDevice = new GraphicsDevice(GraphicsAdapter.DefaultAdapter, GraphicsProfile.Reach, new PresentationParameters());
            var services = new GameServiceContainer();
            // Registering this object lets the content manager find the graphics device through
            // IGraphicsDeviceService.
            services.AddService(typeof(IGraphicsDeviceService), this);
            Content = new ContentManagerEx(services, Root);
        }

        public string Root { get; private set; }

        public ContentManagerEx Content { get; private set; }

        public GraphicsDevice GraphicsDevice { get; private set; }

        public static string OggFile
        {
            // This file is not generated; it is read from a Media folder next to the test
            // binaries.
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Media", "tone.ogg"); }
        }

        private void WriteFont(string name, int bold)
        {
            using (var bitmap = new Bitmap(32, 8))
            {
                // A single red pixel tells the two images apart: x 0 for normal, x 1 for bold.
                bitmap.SetPixel(bold, 0, System.Drawing.Color.Red);
                bitmap.Save(Path.Combine(Root, name + ".png"), System.Drawing.Imaging.ImageFormat.Png);
            }
            int a = 4 + bold, b = 6 + bold;
            // After the header, each line gives a character code, the glyph's x, y, width and
            // height, and each glyph starts where the last one ends; for bold, 'a' is 5 wide at 0,
            // 'b' is 7 wide at 5, the space is at 12 and the dot at 15.
            File.WriteAllText(Path.Combine(Root, name + ".nfo"),
                "10 8\n" +
                "97 0 0 " + a + " 8\n" +
                "98 " + a + " 0 " + b + " 8\n" +
                "32 " + (a + b) + " 0 3 8\n" +
                "46 " + (a + b + 3) + " 0 2 8\n");
        }

        /// <summary>
        /// 16 bit mono PCM at 8000 Hz.
        /// </summary>
        public static byte[] Wav(int samples)
        {
            var stream = new MemoryStream();
            var w = new BinaryWriter(stream);
            // A 44-byte RIFF header: the RIFF size is 36 plus the data bytes, and the 16-byte fmt
            // chunk gives format 1 (PCM), one channel, 8000 Hz, 16000 bytes a second and 2-byte
            // blocks of 16 bits.
            w.Write(Encoding.ASCII.GetBytes("RIFF"));
            w.Write(36 + samples * 2);
            w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            w.Write(16);
            w.Write((short)1);
            w.Write((short)1);
            w.Write(8000);
            w.Write(16000);
            w.Write((short)2);
            w.Write((short)16);
            w.Write(Encoding.ASCII.GetBytes("data"));
            w.Write(samples * 2);
            for (int i = 0; i < samples; i++)
                w.Write((short)(i % 40 < 20 ? 8000 : -8000));
            return stream.ToArray();
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }
    }
}
