using System;
using Microsoft.Xna.Framework.Graphics;

namespace Galsavel.Framework.Xna.Graphics
{
	/// <summary>
	/// A device's render target and viewport as they were when this was made; Dispose puts them
	/// back (GraphicsDevice.ChangeState).
	/// </summary>
	public class DeviceState : IDisposable
	{
		private GraphicsDevice device;
		private RenderTarget2D target;
		private Viewport viewport;

		public DeviceState(GraphicsDevice device)
		{
			this.device = device;
			RenderTargetBinding[] targets = device.GetRenderTargets();
			if (targets != null && targets.Length > 0)
				target = (RenderTarget2D)targets[0].RenderTarget;
			viewport = device.Viewport;
		}

		public void Dispose()
		{
			device.SetRenderTarget(target);
			device.Viewport = viewport;
		}
	}
}
