// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.Effect: keeps its code and named parameters, runs nothing.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public class Effect : GraphicsResource
    {
        private readonly byte[] effectCode;
        private readonly EffectParameterCollection parameters;

        public Effect(GraphicsDevice graphicsDevice, byte[] effectCode)
        {
            if (graphicsDevice == null)
                throw new ArgumentNullException("graphicsDevice");
            if (effectCode == null)
                throw new ArgumentNullException("effectCode");

            GraphicsDevice = graphicsDevice;
            this.effectCode = effectCode;
            parameters = new EffectParameterCollection();
        }

        /// <summary>
        /// A copy with its own parameters holding the source's values, as XNA's clone does.
        /// </summary>
        protected Effect(Effect cloneSource)
        {
            if (cloneSource == null)
                throw new ArgumentNullException("cloneSource");

            GraphicsDevice = cloneSource.GraphicsDevice;
            effectCode = cloneSource.effectCode;
            parameters = new EffectParameterCollection(cloneSource.parameters);
        }

        public EffectParameterCollection Parameters { get { return parameters; } }

        /// <summary>
        /// Called when the effect is applied; the stand-in's SpriteBatch applies a batch's effect
        /// after binding the texture in GraphicsDevice.Textures[0].
        /// </summary>
        protected internal virtual bool OnApply()
        {
            return false;
        }
    }
}
