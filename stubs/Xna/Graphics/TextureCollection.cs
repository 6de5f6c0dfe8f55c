// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.TextureCollection (the device's sampler slots).

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class TextureCollection
    {
        private readonly Texture[] textures = new Texture[16];

        internal TextureCollection()
        {
        }

        public Texture this[int index]
        {
            get { return textures[index]; }
            set { textures[index] = value; }
        }
    }
}
