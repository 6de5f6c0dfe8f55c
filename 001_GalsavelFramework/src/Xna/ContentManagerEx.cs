using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TextureFontLib;

namespace Galsavel.Framework.Xna
{
    /// <summary>
    /// A ContentManager that finds plain asset files under RootDirectory instead of compiled .xnb
    /// files: textures from .png, sounds from .wav, effects from .fx and font metrics from the
    /// font's .nfo file (the asset name holds the ".nfo"). Each asset is read once; later loads
    /// of the same name return the same object.
    /// </summary>
    public class ContentManagerEx : ContentManager
    {
        private Dictionary<string, object> loaded = new Dictionary<string, object>();

        public ContentManagerEx(IServiceProvider services, string root)
            : base(services, root)
        {
        }

        /// <summary>
        /// Tests whether a file for the asset exists; assetName includes RootDirectory and has no
        /// extension.
        /// </summary>
        public bool AssetExists<T>(string assetName)
        {
            return FindFile(typeof(T), assetName) != null;
        }

        public override T Load<T>(string assetName)
        {
            string key = typeof(T).FullName + "|" + assetName.Replace('\\', '/');
            object asset;
            if (loaded.TryGetValue(key, out asset))
                return (T)asset;

            string file = FindFile(typeof(T), RootDirectory + "/" + assetName);
            if (file == null)
                throw new ContentLoadException(string.Format("Asset '{0}' ({1}) was not found under '{2}'.", assetName, typeof(T).Name, RootDirectory));

            try
            {
                using (Stream stream = File.OpenRead(file))
                {
                    asset = Read(typeof(T), stream, assetName);
                }
            }
            catch (Exception ex)
            {
                throw new ContentLoadException(string.Format("Asset '{0}' could not be read from '{1}'.", assetName, file), ex);
            }

            loaded[key] = asset;
            return (T)asset;
        }

        private static string FindFile(Type type, string assetName)
        {
            string extension;
            if (type == typeof(Texture2D))
                extension = ".png";
            else if (type == typeof(SoundEffect))
                extension = ".wav";
            else if (type == typeof(Effect))
                extension = ".fx";
            else if (type == typeof(TextureFontInfo))
                extension = "";
            else
                return null;

            string file = assetName.Replace('\\', '/') + extension;
            return File.Exists(file) ? file : null;
        }

        private object Read(Type type, Stream stream, string assetName)
        {
            if (type == typeof(Texture2D))
                return Texture2D.FromStream(this.GetGraphicsDevice(), stream);

            if (type == typeof(SoundEffect))
            {
                SoundEffect sound = SoundEffect.FromStream(stream);
                sound.Name = assetName;
                return sound;
            }

            if (type == typeof(Effect))
            {
                MemoryStream bytes = new MemoryStream();
                stream.CopyTo(bytes);
                return new Effect(this.GetGraphicsDevice(), bytes.ToArray());
            }

            return ReadFontInfo(stream);
        }

        /// <summary>
        /// Reads a font's .nfo file, plain text: the first line holds the point size and the line
        /// size ("12 16"); every further line one character as its decimal UTF-16 code and its
        /// source rectangle in the font texture ("65 0 0 8 16" is 'A' at x 0, y 0, 8 wide and 16
        /// high). Blank lines and lines starting with '#' are skipped.
        /// </summary>
        private static TextureFontInfo ReadFontInfo(Stream stream)
        {
            float pointSize = 0f;
            int lineSize = 0;
            bool header = true;
            Dictionary<char, Rectangle> glyphs = new Dictionary<char, Rectangle>();

            StreamReader reader = new StreamReader(stream);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line[0] == '#')
                    continue;

                string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (header)
                {
                    pointSize = float.Parse(parts[0], CultureInfo.InvariantCulture);
                    lineSize = int.Parse(parts[1], CultureInfo.InvariantCulture);
                    header = false;
                    continue;
                }

                glyphs[(char)int.Parse(parts[0], CultureInfo.InvariantCulture)] = new Rectangle(
                    int.Parse(parts[1], CultureInfo.InvariantCulture), int.Parse(parts[2], CultureInfo.InvariantCulture),
                    int.Parse(parts[3], CultureInfo.InvariantCulture), int.Parse(parts[4], CultureInfo.InvariantCulture));
            }

            if (header)
                throw new InvalidDataException("The font info file is empty.");
            return new TextureFontInfo(pointSize, lineSize, glyphs);
        }
    }
}
