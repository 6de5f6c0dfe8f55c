// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.GraphicsResource.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public abstract class GraphicsResource : IDisposable
    {
        private bool isDisposed;

        internal GraphicsResource()
        {
        }

        public GraphicsDevice GraphicsDevice { get; internal set; }

        public bool IsDisposed { get { return isDisposed; } }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only marks the resource disposed; in XNA, disposing also frees the device object behind
        /// it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            isDisposed = true;
        }
    }
}
