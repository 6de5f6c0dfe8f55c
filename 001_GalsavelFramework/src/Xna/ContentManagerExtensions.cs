using Galsavel.Framework.Xna.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Galsavel.Framework.Xna
{
    /// <summary>
    /// ContentManager extensions for checking assets and loading wrapped textures, sounds and
    /// effects.
    /// </summary>
    public static class ContentManagerExtensions
    {
        /// <summary>
        /// Tests to see if the asset exists.
        /// </summary>
        /// <typeparam name="T">The Type of the asset.</typeparam>
        /// <param name="content">The current content manager instance.</param>
        /// <param name="name">The full asset name.</param>
        /// <returns>True if it exists, otherwise false.</returns>
        public static bool Exists<T> (this ContentManager content, string name)
        {
            // Joined with "/" before the check, so name is relative to RootDirectory and has no
            // extension.
            string assetName = content.RootDirectory + "/" + name;

            // ContentManagerEx does its own lookup; any other manager only finds compiled .xnb
            // files on disk.
            if (content is ContentManagerEx)
            {
                return (content as ContentManagerEx).AssetExists<T> (assetName);
            }
            return System.IO.File.Exists (assetName + ".xnb");
        }

        /// <summary>
        /// Loads an source texture.
        /// </summary>
        /// <param name="content">The current content manager instance.</param>
        /// <param name="name">The resource to load.</param>
        /// <returns>A new source texture if found, otherwise an exception.</returns>
        public static SourceTexture LoadTexture (this ContentManager content, string name)
        {
            return new SourceTexture (content.Load<Texture2D> (name));
        }

        /// <summary>
        /// Loads a sound effect.
        /// </summary>
        /// <param name="content">The current content manager instance.</param>
        /// <param name="name">The resource to load.</param>
        /// <param name="pitchShift">The pitch shift amount.</param>
        /// <param name="stepped">Set to true to make the sound only able to be played at certain increments of sequential pitch shift amounts.</param>
        /// <returns>A new Sound if found, otherwise an exception.</returns>
        public static Sound LoadSound (this ContentManager content, string name, float pitchShift = 0f, bool stepped = false)
        {
            return new Sound(content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(name), pitchShift, stepped);
        }

        /// <summary>
        /// Loads a sound effect.
        /// </summary>
        /// <param name="content">The current content manager instance.</param>
        /// <param name="manager">The SoundManager instance that shall own this object.</param>
        /// <param name="name">The resource to load.</param>
        /// <param name="pitchShift">The pitch shift amount.</param>
        /// <param name="stepped">Set to true to make the sound only able to be played at certain increments of sequential pitch shift amounts.</param>
        /// <returns>A new Sound if found, otherwise an exception.</returns>
        public static Sound LoadSound(this ContentManager content, SoundManager manager, string name, float pitchShift = 0f,
            bool stepped = false)
        {
            return new Sound(manager, content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(name), pitchShift, stepped);
        }

        /// <summary>
        /// Loads an effect with defaults for Effect2D.
        /// </summary>
        /// <param name="content">The current content manager instance.</param>
        /// <param name="name">The resource to load.</param>
        /// <returns>A new Effect2D instance.</returns>
        public static Effect2D LoadEffect2D (this ContentManager content, string name)
        {
            return new Effect2D (content.LoadEffect (name), true);
        }

        /// <summary>
        /// Loads an XNA Effect.
        /// </summary>
        /// <param name="content">The current content manager instance.</param>
        /// <param name="name">The resource to load.</param>
        /// <returns>The loaded effect.</returns>
        public static Microsoft.Xna.Framework.Graphics.Effect LoadEffect (this ContentManager content, string name)
        {
            return content.Load<Microsoft.Xna.Framework.Graphics.Effect> (name);
        }

        /// <summary>
        /// Gets the graphics device associated with this ContentManager.
        /// </summary>
        /// <param name="content">The current content manager instance.</param>
        /// <returns>The graphics device from the content manager's services.</returns>
        public static GraphicsDevice GetGraphicsDevice (this ContentManager content)
        {
            // Throws NullReferenceException when no IGraphicsDeviceService is registered with the
            // content manager's services.
            IGraphicsDeviceService prov = 
                (IGraphicsDeviceService) content.ServiceProvider.GetService (typeof (IGraphicsDeviceService));

            return prov.GraphicsDevice;
        }
    }
}
