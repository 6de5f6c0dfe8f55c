// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.SamplerState.

namespace Microsoft.Xna.Framework.Graphics
{
    public class SamplerState : GraphicsResource
    {
        /// <summary>
        /// Three of XNA's shared states; unlike XNA's built-in states, these can be changed, which
        /// alters every user.
        /// </summary>
        public static readonly SamplerState LinearClamp = new SamplerState { Filter = TextureFilter.Linear, AddressU = TextureAddressMode.Clamp, AddressV = TextureAddressMode.Clamp };

        public static readonly SamplerState PointClamp = new SamplerState { Filter = TextureFilter.Point, AddressU = TextureAddressMode.Clamp, AddressV = TextureAddressMode.Clamp };

        public static readonly SamplerState PointWrap = new SamplerState { Filter = TextureFilter.Point, AddressU = TextureAddressMode.Wrap, AddressV = TextureAddressMode.Wrap };

        public SamplerState()
        {
            Filter = TextureFilter.Linear;
            AddressU = TextureAddressMode.Wrap;
            AddressV = TextureAddressMode.Wrap;
        }

        public TextureFilter Filter { get; set; }

        public TextureAddressMode AddressU { get; set; }

        public TextureAddressMode AddressV { get; set; }
    }
}
