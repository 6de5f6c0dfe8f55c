/*
 * Checks Galsavel's graphics helpers against a real HiDef device: exporting a texture region to a
 * bitmap and to bytes, palette lookup, grid ray casting, vector rotation, and restoring
 * render-target state. Texture builds a 3x2 texture whose six known colours the pixel tests pick
 * from.
 */
using System;
using System.Linq;
using Galsavel.Framework.Xna;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Galsavel.Framework.Tests.Xna
{
	public class GraphicsTests
	{
		/// <summary>
		/// Creates a fresh device with a 320x200 back buffer on each call.
		/// </summary>
		internal static GraphicsDevice Device()
		{
			return new GraphicsDevice(GraphicsAdapter.DefaultAdapter, GraphicsProfile.HiDef,
				new PresentationParameters { BackBufferWidth = 320, BackBufferHeight = 200 });
		}

		private static readonly Color Grey = new Color(128, 128, 128);

		private static Texture2D Texture(GraphicsDevice device)
		{
			var texture = new Texture2D(device, 3, 2);
			// Filled row by row: row 0 is white, red and black, and row 1 is grey,
			// half-transparent blue and transparent.
			texture.SetData(new[] { Color.White, new Color(255, 0, 0), Color.Black, Grey, new Color(0, 0, 255, 128), Color.Transparent });
			return texture;
		}

		[Fact]
		public void ToBitmapAndToBytesGiveTheTexturePixels()
		{
			// The region starts at x = 1, so bitmap (0,0) is the red texel and bitmap (0,1) is the
			// half-transparent blue one at texture (1,1).
			var source = new SourceTexture(Texture(Device()), new Rectangle(1, 0, 2, 2));

			using (var bitmap = source.ToBitmap())
			{
				Assert.Equal(new System.Drawing.Size(2, 2), bitmap.Size);
				Assert.Equal(System.Drawing.Color.FromArgb(255, 255, 0, 0), bitmap.GetPixel(0, 0));
				Assert.Equal(System.Drawing.Color.FromArgb(128, 0, 0, 255), bitmap.GetPixel(0, 1));
			}

			// ToBytes takes region coordinates, as ToBitmap does: R, G, B, A row by row.
			Assert.Equal(new byte[] { 0, 0, 255, 128, 0, 0, 0, 0 }, source.ToBytes(new Rectangle(0, 1, 2, 1)));
		}

		[Fact]
		public void PaletteSwapsTextureColoursForTheirIndexes()
		{
			var texture = Texture(Device());
			var palette = new Palette(texture, 12, 4, 4, 8);
			var pixels = new Color[6];
			texture.GetData(0, null, pixels, 0, 6);

			// Each texel is replaced by the colour GetPaletteColor returns for it, and the test
			// then reads the palette index back from R.
			texture.SetData(pixels.Select(c => palette.GetPaletteColor(c, c, c)).ToArray());

			texture.GetData(0, null, pixels, 0, 6);
			// White clamps to the top band (3 * 48), red is hue 0 / full saturation / band 2,
			// black is index 0 and grey lands in the grey run from 248.
			Assert.Equal(new byte[] { 144, 132, 0, 252 }, pixels.Take(4).Select(c => c.R).ToArray());
			// Every result is opaque, including those for the half-transparent and transparent
			// inputs.
			Assert.All(pixels, c => Assert.Equal(255, c.A));
		}

		[Fact]
		public void GridRayWalksTheTilesBetweenTwoPoints()
		{
			// From (0,0) to (4,1) the ray gives one tile per column, steps y to 1 partway across,
			// and includes both end tiles. The second ray runs backwards and ends on its target.
			Assert.Equal(new[] { new Point(0, 0), new Point(1, 0), new Point(2, 1), new Point(3, 1), new Point(4, 1) },
				GridRay.Cast(new Point(0, 0), new Point(4, 1)));
			Assert.Equal(new[] { new Point(1, 3), new Point(1, 2), new Point(0, 1), new Point(0, 0) },
				GridRay.Cast(new Point(1, 3), new Point(0, 0)));
		}

		[Fact]
		public void RotationsAreMeasuredFromTheirOriginAndInvertRotate()
		{
			// Measured from Bottom, a vector pointing right is -π/2. Measured from Left, a vector
			// pointing left is 0.
			Assert.Equal(-MathHelper.PiOver2, new Vector2(1, 0).GetRotation(RotationOrigin.Bottom), 5);
			Assert.Equal(0f, new Vector2(-2, 0).GetRotation(RotationOrigin.Left), 5);
			foreach (RotationOrigin origin in Enum.GetValues(typeof(RotationOrigin)))
			{
				var v = new Vector2(3, -4).Rotate(1.2f);
				Assert.Equal(5f, v.Length(), 4);
				// (3,-4) has length 5, and rotating must keep that length. IEEERemainder folds the
				// angle difference into one turn, so it compares as 1.2 whichever origin wraps the
				// angles.
				Assert.Equal(1.2, Math.IEEERemainder(v.GetRotation(origin) - new Vector2(3, -4).GetRotation(origin), 2 * Math.PI), 4);
			}
		}

		[Fact]
		public void ChangeStateAndDefaultTargetPutTheTargetBack()
		{
			var device = Device();
			var target = new RenderTarget2D(device, 64, 32);
			device.SetDefaultTarget(target);
			device.SetViewport(new Viewport(8, 8, 16, 16));

			// Disposing the object ChangeState returns puts back the target and viewport, so the
			// null set inside the block is undone.
			using (device.ChangeState())
				device.SetRenderTarget(null);

			Assert.Same(target, device.GetRenderTargets()[0].RenderTarget);
			Assert.Equal(new Rectangle(8, 8, 16, 16), device.Viewport.Bounds);

			// RestoreDefaultTarget brings back the target registered by SetDefaultTarget, even
			// after the device was set to null.
			device.SetRenderTarget(null);
			device.RestoreDefaultTarget();
			Assert.Same(target, device.GetRenderTargets()[0].RenderTarget);
		}
	}
}
