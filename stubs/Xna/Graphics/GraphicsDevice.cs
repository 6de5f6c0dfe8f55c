// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.GraphicsDevice: keeps viewport, render targets and presentation parameters; draws nothing.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public class GraphicsDevice : IDisposable
    {
        private PresentationParameters presentationParameters;
        private Viewport viewport;
        private RenderTarget2D renderTarget;
        private readonly TextureCollection textures = new TextureCollection();
        private bool isDisposed;

        public GraphicsDevice(GraphicsAdapter adapter, GraphicsProfile graphicsProfile, PresentationParameters presentationParameters)
        {
            if (adapter == null)
                throw new ArgumentNullException("adapter");
            if (presentationParameters == null)
                throw new ArgumentNullException("presentationParameters");

            SpriteBatches = new List<SpriteBatchRecord>();
            PresentedSpriteBatches = new List<SpriteBatchRecord>();
            Reset(presentationParameters);
        }

        public PresentationParameters PresentationParameters { get { return presentationParameters; } }

        public Viewport Viewport
        {
            get { return viewport; }
            set { viewport = value; }
        }

        public TextureCollection Textures { get { return textures; } }

        public bool IsDisposed { get { return isDisposed; } }

        /// <summary>
        /// Stand-in hook: every SpriteBatch Begin/End ended on this device since the last Present,
        /// in the order they ended.
        /// </summary>
        public List<SpriteBatchRecord> SpriteBatches { get; private set; }

        /// <summary>
        /// Stand-in hook: the SpriteBatch Begin/End blocks of the frame that was last presented.
        /// </summary>
        public List<SpriteBatchRecord> PresentedSpriteBatches { get; private set; }

        /// <summary>
        /// An empty array while the back buffer is the target, as in XNA.
        /// </summary>
        public RenderTargetBinding[] GetRenderTargets()
        {
            if (renderTarget == null)
                return new RenderTargetBinding[0];
            return new RenderTargetBinding[] { new RenderTargetBinding(renderTarget) };
        }

        /// <summary>
        /// Binding a target (or null, the back buffer) sets the viewport to its full size, as XNA
        /// does.
        /// </summary>
        public void SetRenderTarget(RenderTarget2D renderTarget)
        {
            this.renderTarget = renderTarget;
            if (renderTarget != null)
                viewport = new Viewport(0, 0, renderTarget.Width, renderTarget.Height);
            else
                viewport = new Viewport(0, 0, presentationParameters.BackBufferWidth, presentationParameters.BackBufferHeight);
        }

        /// <summary>
        /// Fills a bound render target with the colour; the back buffer keeps no pixels.
        /// </summary>
        public void Clear(Color color)
        {
            if (renderTarget != null)
                renderTarget.Fill(color);
        }

        /// <summary>
        /// Ends the frame: what SpriteBatches recorded becomes PresentedSpriteBatches.
        /// </summary>
        public void Present()
        {
            PresentedSpriteBatches = SpriteBatches;
            SpriteBatches = new List<SpriteBatchRecord>();
        }

        /// <summary>
        /// Takes a copy of the parameters, binds the back buffer and sets the viewport to it.
        /// </summary>
        public void Reset(PresentationParameters presentationParameters)
        {
            this.presentationParameters = presentationParameters.Clone();
            SetRenderTarget(null);
        }

        public void Dispose()
        {
            isDisposed = true;
        }
    }
}
