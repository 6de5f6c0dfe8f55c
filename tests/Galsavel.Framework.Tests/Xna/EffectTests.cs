/*
 * Checks effect helpers on a TestGame: Mode7 ground and billboard drawing with its projection,
 * Scale2x, Gamma and AngledCrop setting their shader parameters, and IsometricCamera mapping tiles
 * and quadrants. Content writes .fx files whose text is just "effect" into a fresh temp folder and
 * opens a ContentManagerEx on the game's services. Each effect test assigns that manager to
 * game.Mode.Content before it creates the effect that loads from it. Every test ticks the game
 * once first, and the assertions read effect parameters and the device's recorded sprite batches.
 */
using System;
using System.IO;
using System.Linq;
using Galsavel.Framework.Xna;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Galsavel.Framework.Tests.Xna
{
	public class EffectTests
	{
		/// <summary>
		/// Device must be set before Mode7 reads Texture, because the getter reads the device's
		/// viewport.
		/// </summary>
		private class Entity : IMode7Entity
		{
			private SourceTexture texture;
			public GraphicsDevice Device;
			public Rectangle DrawnIn;

			public Vector3D Position { get; set; }
			public Color Color { get; set; }

			// Notes the viewport the billboard is placed in.
			public SourceTexture Texture
			{
				get { DrawnIn = Device.Viewport.Bounds; return texture; }
				set { texture = value; }
			}
		}

		/// <summary>
		/// A content folder holding the named effect files (the stand-in runs no shader code).
		/// </summary>
		private static ContentManagerEx Content(GameManager game, params string[] effects)
		{
			// A new GUID for each call gives every test its own folder of effect files.
			string dir = Path.Combine(Path.GetTempPath(), "xfw-content-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			foreach (string effect in effects)
				File.WriteAllText(Path.Combine(dir, effect + ".fx"), "effect");
			return new ContentManagerEx(game.Services, dir);
		}

		[Fact]
		public void Mode7ProjectsPointsAndDrawsItsBillboards()
		{
			using (var game = new TestGame(640, 360))
			{
				game.Tick();
				var device = game.GraphicsDevice;
				game.Mode.Content = Content(game, "Mode7");
				var mode7 = new Mode7(game.Mode, new SourceTexture(new Texture2D(device, 8, 8)), null, null);
				var color = new Color(10, 20, 30);
				var entity = new Entity { Device = device, Position = new Vector3D(0, 0, 100), Texture = new SourceTexture(new Texture2D(device, 10, 20)), Color = color };
				mode7.AddEntity(entity);
				// The camera sits at height 50 and looks along angle 0.
				mode7.SetCamera(new Vector3D(0, 50, 0), 0);
				// 25 units ahead is well past a near plane 1 unit away.
				mode7.ZNear = 1;

				device.SpriteBatches.Clear();
				mode7.Draw();

				// The ground fills the area below the 15% sky band through the shader.
				var ground = device.SpriteBatches[0];
				Assert.IsAssignableFrom<Effect2D>(ground.Effect);
				// 306 is 360 minus the 54 pixel sky band, which is 15% of 360.
				Assert.Equal(new Rectangle(0, 0, 640, 306), ground.Draws[0].DestinationRectangle);
				Assert.Equal(new Vector3(0, 50, 0), ground.Effect.Parameters["Camera"].GetValueVector3());

				// 50 units ahead at height 0, seen from height 50: the foot lands on the bottom
				// edge, scaled 640 / 4 / 25 * 0.5 = 3.2.
				var point = mode7.TransformPosition(new Vector3D(0, 0, 50), new Viewport(0, 54, 640, 306));
				Assert.Equal(new Vector4(320, 360, 0.025f, 3.2f), point);
				var billboard = device.SpriteBatches.Last().Draws.Single();
				// Placed in the whole viewport, the sky band included, as the foot's y counts it.
				Assert.Equal(new Rectangle(304, 296, 32, 64), billboard.DestinationRectangle);
				// The texture was read while the game's whole viewport was set on the device.
				Assert.Equal(game.Viewport.Bounds, entity.DrawnIn);
				Assert.Equal(color, billboard.Color);
				// After drawing, the device is back on the game's full viewport.
				Assert.Equal(game.Viewport.Bounds, device.Viewport.Bounds);
			}
		}

		[Fact]
		public void Scale2xGammaAndAngledCropSetTheirParametersWhenApplied()
		{
			using (var game = new TestGame(320, 200))
			{
				game.Tick();
				var device = game.GraphicsDevice;
				game.Mode.Content = Content(game, "scale2x", "gamma", "AngledCrop");
				var texture = new Texture2D(device, 4, 2);

				var scale = new Scale2x(game.Mode);
				var scaled = scale.ScaleToTexture(texture);
				// Scale2x doubles 4 by 2 to 8 by 4.
				Assert.Equal(new Point(8, 4), new Point(scaled.Width, scaled.Height));
				// PixelSize is one over the source size (1/4, 1/2), and HalfPixelSize is half of
				// that.
				Assert.Equal(new Vector2(0.25f, 0.5f), scale.Parameters["PixelSize"].GetValueVector2());
				Assert.Equal(new Vector2(0.125f, 0.25f), scale.Parameters["HalfPixelSize"].GetValueVector2());
				// No render target is left bound after scaling.
				Assert.Empty(device.GetRenderTargets());

				var gamma = new Gamma(game.Mode) { Factor = 2.2f };
				// Gamma correction keeps the 4 by 2 size and leaves the device on the full 320 by
				// 200 viewport.
				Assert.Equal(new Point(4, 2), new Point(gamma.CorrectToTexture(texture).Width, gamma.Texture.Height));
				Assert.Equal(2.2f, gamma.Parameters["Gamma"].GetValueSingle());
				Assert.Equal(new Rectangle(0, 0, 320, 200), device.Viewport.Bounds);

				var crop = new AngledCrop(game.Mode);
				crop.SetAngle(0, MathHelper.PiOver2);
				var batch = new SpriteBatch(device);
				batch.Begin(SpriteSortMode.Deferred, null, null, null, null, crop);
				batch.Draw(new Texture2D(device, 20, 10), new Rectangle(0, 0, 20, 10), Color.White);
				batch.End();
				// The parameters are set when the batch applies the effect; the 20 by 10 texture
				// gives an aspect ratio of (2, 1).
				Assert.Equal(new Vector2(2, 1), crop.Parameters["AspectRatio"].GetValueVector2());
				// The span from 0 to π/2 gives a half size of π/4.
				Assert.Equal(MathHelper.Pi / 4, crop.Parameters["HalfAngleSize"].GetValueSingle(), 5);
				Assert.Equal(0.7071f, crop.Parameters["AngleVector"].GetValueVector2().X, 4);
				// The angle vector points at the middle angle π/4, as its cosine and negated sine.
				Assert.Equal(-0.7071f, crop.Parameters["AngleVector"].GetValueVector2().Y, 4);
			}
		}

		[Fact]
		public void IsometricCameraMapsTilesAndQuadrants()
		{
			using (var game = new TestGame(640, 360))
			{
				game.Tick();
				var camera = new IsometricCamera(game.Mode, 64, 32);

				// At the default position, tile (1, 0) lies half a tile, 32 by 16, right of and
				// below the screen centre (320, 180), and Unproject maps that point back.
				Assert.Equal(new Vector2(352, 196), camera.Transform(new Point(1, 0)));
				Assert.Equal(new Vector2(1, 0), camera.Unproject(new Point(352, 196)));
				camera.Position = new Vector2(3, 2);
				// Moving the camera to (3, 2) puts that tile at the screen centre.
				Assert.Equal(new Vector2(320, 180), camera.Transform(new Point(3, 2)));

				Assert.Equal(TileQuadrant.TopLeft, camera.GetQuadrant(0, 0));
				Assert.Equal(TileQuadrant.TopRight, camera.GetQuadrant(63, 0));
				Assert.Equal(TileQuadrant.BottomLeft, camera.GetQuadrant(0, 31));
				Assert.Equal(TileQuadrant.BottomRight, camera.GetQuadrant(63, 31));
				// The four corner pixels of the 64 by 32 tile fall in the four corner quadrants,
				// and (32, 15) falls in the centre.
				Assert.Equal(TileQuadrant.Center, camera.GetQuadrant(32, 15));
			}
		}
	}
}
