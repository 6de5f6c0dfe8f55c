// Stand-in only (not an XNA type): what one SpriteBatch Begin/End of the XNA 4.0 stand-in was asked to draw.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public class SpriteBatchRecord
    {
        internal SpriteBatchRecord(SpriteBatch batch, SpriteSortMode sortMode, BlendState blendState, SamplerState samplerState, DepthStencilState depthStencilState, RasterizerState rasterizerState, Effect effect)
        {
            Batch = batch;
            SortMode = sortMode;
            BlendState = blendState;
            SamplerState = samplerState;
            DepthStencilState = depthStencilState;
            RasterizerState = rasterizerState;
            Effect = effect;
            Draws = new List<SpriteDraw>();
        }

        public SpriteBatch Batch { get; private set; }

        public SpriteSortMode SortMode { get; private set; }

        public BlendState BlendState { get; private set; }

        public SamplerState SamplerState { get; private set; }

        public DepthStencilState DepthStencilState { get; private set; }

        public RasterizerState RasterizerState { get; private set; }

        public Effect Effect { get; private set; }

        /// <summary>
        /// The render target bound when the batch ended (null: the back buffer).
        /// </summary>
        public RenderTarget2D RenderTarget { get; internal set; }

        /// <summary>
        /// Each Draw/DrawString call, in call order.
        /// </summary>
        public List<SpriteDraw> Draws { get; private set; }

        public bool Ended { get; internal set; }
    }
}
