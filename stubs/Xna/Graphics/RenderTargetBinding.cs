// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.RenderTargetBinding.

namespace Microsoft.Xna.Framework.Graphics
{
    public struct RenderTargetBinding
    {
        private readonly Texture renderTarget;

        /// <summary>
        /// Only 2D targets here; XNA also binds RenderTargetCube faces.
        /// </summary>
        public RenderTargetBinding(RenderTarget2D renderTarget)
        {
            this.renderTarget = renderTarget;
        }

        public Texture RenderTarget { get { return renderTarget; } }

        public static implicit operator RenderTargetBinding(RenderTarget2D renderTarget)
        {
            return new RenderTargetBinding(renderTarget);
        }
    }
}
