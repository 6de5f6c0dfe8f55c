// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.DepthStencilState.

namespace Microsoft.Xna.Framework.Graphics
{
    public class DepthStencilState : GraphicsResource
    {
        /// <summary>
        /// Settable here, unlike XNA's built-in states, which throw when changed.
        /// </summary>
        public static readonly DepthStencilState Default = new DepthStencilState();

        public DepthStencilState()
        {
            DepthBufferEnable = true;
            DepthBufferWriteEnable = true;
            DepthBufferFunction = CompareFunction.LessEqual;
        }

        public bool DepthBufferEnable { get; set; }

        public bool DepthBufferWriteEnable { get; set; }

        public CompareFunction DepthBufferFunction { get; set; }
    }
}
