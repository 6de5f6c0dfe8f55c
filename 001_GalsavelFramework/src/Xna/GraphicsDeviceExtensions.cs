using System;
using System.Runtime.CompilerServices;
using Galsavel.Framework.Xna.Graphics;
using Microsoft.Xna.Framework.Graphics;

namespace Galsavel.Framework.Xna
{
	public static class GraphicsDeviceExtensions
	{
		private class DefaultTarget
		{
			public RenderTarget2D Target;
		}

		private static ConditionalWeakTable<GraphicsDevice, DefaultTarget> defaultTargets = new ConditionalWeakTable<GraphicsDevice, DefaultTarget>();

		public static void SetViewport(this GraphicsDevice device, Viewport viewport)
		{
			device.Viewport = viewport;
		}

		/// <summary>
		/// Makes target (null = the back buffer) the device's default target and binds it.
		/// </summary>
		public static void SetDefaultTarget(this GraphicsDevice device, RenderTarget2D target)
		{
			defaultTargets.GetOrCreateValue(device).Target = target;
			device.SetRenderTarget(target);
		}

		/// <summary>
		/// Binds the target last given to SetDefaultTarget (the back buffer if none was).
		/// </summary>
		public static void RestoreDefaultTarget(this GraphicsDevice device)
		{
			device.SetRenderTarget(defaultTargets.GetOrCreateValue(device).Target);
		}

		/// <summary>
		/// Keeps the bound render target and viewport; disposing the result binds them again.
		/// </summary>
		public static IDisposable ChangeState(this GraphicsDevice device)
		{
			return new DeviceState(device);
		}
	}
}
