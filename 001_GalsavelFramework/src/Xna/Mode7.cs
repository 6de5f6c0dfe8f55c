/*
 * Renders a Mode 7 style pseudo-3D ground plane: textures drawn through a shader below a horizon
 * line, then a scrolling sky strip and a fog band, then billboard entities projected from world
 * positions and depth-sorted. SetCamera stores the view angle and the camera position scaled by
 * terrainScale; SetParameters passes them to the shader, and TransformPosition uses them to place
 * entities. Draw changes the device viewport for each layer and restores the original viewport at
 * the end. The instance owns its SpriteBatch and a 1×1 white texture, which Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Galsavel.Framework.Xna
{
	public class Mode7 : IDisposable
	{
		private GameMode mode;
		private Vector3D cameraPosition = new Vector3D(0, 50, 0);
		private float horizonSize = 0.15f;
		private float minFogSize = 0.05f;
		private float terrainScale = 0.5f;
		private float entityScale = 4f;
		private Effect2D shader;
		private SpriteBatch spriteBatch;
		private Microsoft.Xna.Framework.Graphics.TextureFilter filter = Microsoft.Xna.Framework.Graphics.TextureFilter.Point;
		private SourceTexture skyTexture;
		private SourceTexture fogTexture;
		private double angle;
		private bool fogEnabled = true;
		private bool skyEnabled = true;
		private Color? skyColor;
		private List<Mode7Texture> textures;
		private Texture2D clearTex;
		private HashSet<IMode7Entity> entities;
		private float zNear;
		private float zFar = 1000;

		public Mode7(GameMode mode, SourceTexture texture, SourceTexture sky, SourceTexture fog, string effectName = null)
		{
			this.mode = mode;
			entities = new HashSet<IMode7Entity>();

			#region load shader
			// With no effect name, "shaders/Mode7" is tried first and "Mode7" is the fallback on a
			// ContentLoadException.
			if (StringExtensions.IsNullOrEmpty(effectName))
			{
				try
				{
					shader = mode.Content.LoadEffect2D("shaders/Mode7");
				}
				catch (Microsoft.Xna.Framework.Content.ContentLoadException)
				{
					shader = mode.Content.LoadEffect2D("Mode7");
				}
			}
			else
			{
				shader = mode.Content.LoadEffect2D(effectName);
			}
			#endregion

			spriteBatch = new SpriteBatch(mode.GraphicsDevice);

			fogTexture = fog;
			skyTexture = sky;

			textures = new List<Mode7Texture>();
			// The base texture has z order 0 and does not repeat; Draw renders every texture
			// sorted by ZOrder.
			textures.Add(new Mode7Texture(texture, 0, false));

			CreateClearTexture();
		}
		/// <summary>
		/// Change camera properties.
		/// </summary>
		/// <param name="cameraPos">(x, height, -y)</param>
		/// <param name="lookAt">Point to look at</param>
		public void SetCamera(Vector3D cameraPos, Vector2 lookAt)
		{
			SetCamera(cameraPos, lookAt.GetRotation(RotationOrigin.Left));
		}
		/// <summary>
		/// Change camera properties.
		/// </summary>
		/// <param name="cameraPos">(x, height, -y)</param>
		/// <param name="angle">The angle of view</param>
		public void SetCamera(Vector3D cameraPos, double angle)
		{
			//wrap angle into -pi..pi
			this.angle = angle.Wrap(-Math.PI, Math.PI);
			// The stored position is premultiplied by terrainScale, and SetParameters divides it
			// back out for the shader.
			this.cameraPosition = cameraPos * terrainScale;
		}

		public void Draw(Rectangle? rect = null)
		{
			Viewport originalViewport = mode.Viewport;
			Viewport renderViewport;
			if (rect != null)
			{
				// Only the size of rect counts: its location is replaced with the current
				// viewport's, and the result is clipped to that viewport. A 640×480 rect inside an
				// 800×600 viewport at (100,50) gives 640×480 at (100,50).
				Rectangle original = originalViewport.Bounds;
				Rectangle area = rect.Value;
				area.Location = original.Location;
				renderViewport = new Viewport(Rectangle.Intersect(original, area));
			}
			else
			{
				renderViewport = originalViewport;
			}

			// With horizonSize 0.15 and a height of 600, the top 90 rows are sky. The clamp leaves
			// at least one ground row.
			int skyPart = (int)(horizonSize * renderViewport.Height);
			if (skyPart < 0) skyPart = 0;
			else if (skyPart >= renderViewport.Height) skyPart = renderViewport.Height - 1;


			Viewport renderArea = renderViewport;
			renderArea.Y += skyPart;
			renderArea.Height -= skyPart;
			mode.GraphicsDevice.SetViewport(renderArea);

			SetParameters(renderArea);

			// Wrap addressing lets the shader sample outside 0..1, and the Repeats parameter tells
			// it whether to tile. The sampler is created for each draw and disposed after the
			// texture passes.
			var sampler = new SamplerState();
			sampler.AddressU = sampler.AddressV = TextureAddressMode.Wrap;
			sampler.Filter = filter;

			foreach (var tex in textures.OrderBy(tex => tex.ZOrder))
			{
				var texture = tex.Texture;
				shader.Parameters["TextureSize"].SetValue(new Vector2(texture.Width, texture.Height));
				shader.Parameters["Repeats"].SetValue(tex.Repeats ? 1f : 0f);

				spriteBatch.Begin(SpriteSortMode.Immediate, null, sampler, null, null, shader);
				spriteBatch.Draw(texture, new Rectangle(0, 0, renderArea.Width, renderArea.Height), Color.White);
				spriteBatch.End();
			}
			sampler.Dispose();

			if ((fogEnabled && fogTexture != null) || (skyEnabled && skyTexture != null))
			{
				mode.GraphicsDevice.SetViewport(renderViewport);
				// Fog height is the camera height clamped between minFogSize of the viewport and
				// the ground height. With height 600 and skyPart 90, the range is 30..510, so a
				// camera Y of 25 gives 30.
				int minFog = (int)(renderViewport.Height * minFogSize);
				int maxFog = Math.Max(minFog, renderViewport.Height - skyPart);
				int fogPart = ((int)cameraPosition.Y).Clamp(minFog, maxFog);

				spriteBatch.Begin(SpriteSortMode.Deferred, null, SamplerState.PointWrap, null, null);
				if (skyEnabled && skyTexture != null)
				{
					//clear sky
					if (skyColor != null)
					{
						spriteBatch.Draw(clearTex, new Rectangle(0, 0, renderViewport.Width, skyPart), skyColor.Value);
					}

					// The strip spans at least six viewport widths: 800×6 over a 512-wide sky is
					// 9.375, rounded up to 10 repeats, or 5120 pixels. skyOffset maps the angle
					// -π..π onto 0..5120, so angle 0 gives 2560. The source rectangle is twice
					// that width with PointWrap, and the strip's bottom sits on the horizon.
					int repeats = ((renderViewport.Width * 6d) / skyTexture.Width).Ceiling();
					int skyWidth = skyTexture.Width * repeats;
					int skyOffset = ((angle + Math.PI) / (2 * Math.PI) * skyWidth).Round();
					spriteBatch.Draw(skyTexture, new Vector2(renderViewport.Width - skyWidth - skyOffset, skyPart - skyTexture.Height), new Rectangle(0, 0, skyWidth * 2, skyTexture.Height), Color.White);
				}

				if (fogEnabled && fogTexture != null)
				{
					spriteBatch.Draw(fogTexture, new Rectangle(0, skyPart, renderViewport.Width, fogPart), Color.White);
				}
				spriteBatch.End();
			}
			
			if (entities.Count > 0)
			{
				// Sprites draw over the whole render viewport, so the ground area starts skyPart
				// rows into it rather than at its absolute position.
				mode.GraphicsDevice.SetViewport(renderViewport);
				Viewport entityArea = renderArea;
				entityArea.Y = skyPart;
				spriteBatch.Begin(SpriteSortMode.BackToFront, null, SamplerState.PointClamp, DepthStencilState.Default, null);
				foreach (var ent in entities)
				{
					//realpos, zorder, scale
					var screenPos = TransformPosition(ent.Position * terrainScale, entityArea);
					// Entities at or behind the near plane get no sprite; Z is the distance over zFar.
					if (screenPos.Z <= zNear / zFar) continue;

					// Sprite size is the texture size times the W zoom, anchored at bottom centre
					// on the projected point.
					var destRect = new Rectangle(0, 0, (ent.Texture.Width * screenPos.W).Round(), (ent.Texture.Height * screenPos.W).Round());
					destRect.X = screenPos.X.Round() - destRect.Width / 2;
					destRect.Y = screenPos.Y.Round() - destRect.Height;
					// With BackToFront, larger depths draw first, so entities farther away (larger
					// Z = distance over zFar) end up behind nearer ones.
					spriteBatch.Draw(ent.Texture, destRect, null, ent.Color, 0f, Vector2.Zero, SpriteEffects.None, screenPos.Z);
				}
				spriteBatch.End();
			}

			mode.GraphicsDevice.SetViewport(originalViewport);
		}

		/// <summary>
		/// Transforms a 3D position into screen coordinate + zoom
		/// Should be overriden for custom shader transformations
		/// </summary>
		public virtual Vector4 TransformPosition(Vector3D position, Viewport vp)
		{
			// Gets the ground offset from the camera on X and Z, then rotates it by angle into
			// depth rz and sideways offset ax.
			double rx = (position.X - cameraPosition.X) * terrainScale;
			double ry = (position.Z - cameraPosition.Z) * terrainScale;

			double rz = -rx * System.Math.Sin(angle) + ry * System.Math.Cos(angle);
			double ax = -rx * System.Math.Cos(angle) - ry * System.Math.Sin(angle);

			// Positions at or behind zNear return Z = zNear/zFar, which Draw skips.
			if (rz <= zNear) return new Vector4(0, 0, zNear / zFar, 0);

			// Perspective divide: sideways offset over depth, shifted by 0.5 so that straight
			// ahead lands at the horizontal centre.
			double sx = 1 / rz * ax;
			double sy = ((cameraPosition.Y * 1) - position.Y) / rz;

			// Zoom falls off with depth: width 800, entityScale 4, rz 100 and terrainScale 0.5
			// give 800/4/100×0.5 = 1.0.
			double scale = vp.Width / entityScale / rz * terrainScale;

			return new Vector4(((float)sx + 0.5f) * vp.Width, (float)sy * vp.Height + vp.Y, (float)rz / zFar, (float)scale);
		}

		protected virtual void SetParameters(Viewport vp)
		{
			shader.Parameters["Scale"].SetValue(terrainScale);
			shader.Parameters["Camera"].SetValue((Vector3)(cameraPosition / terrainScale));
			shader.Parameters["CosAngle"].SetValue((float)System.Math.Cos(angle));
			shader.Parameters["SinAngle"].SetValue((float)System.Math.Sin(angle));
		}

		public Mode7Texture AddTexture(SourceTexture texture, float zOrder, bool repeats = false)
		{
			var tex = new Mode7Texture(texture, zOrder, repeats);
			textures.Add(tex);
			return tex;
		}

		/// <summary>
		/// Builds a 1×1 white texture that Draw stretches and tints with skyColor to clear the sky
		/// area.
		/// </summary>
		private void CreateClearTexture()
		{
			try
			{
				if (clearTex != null && !clearTex.IsDisposed)
					clearTex.Dispose();
			}
			catch { }
			clearTex = new Texture2D(mode.GraphicsDevice, 1, 1, false, SurfaceFormat.Color);
			clearTex.SetData(new [] {Color.White});
		}
		
		public void Dispose()
		{
			try
			{
				if (clearTex != null && !clearTex.IsDisposed)
					clearTex.Dispose();
				spriteBatch.Dispose();
			}
			catch { }
		}

		#region Accessors
		public bool FogEnabled
		{
			get { return fogEnabled; }
			set { fogEnabled = value; }
		}

		public bool SkyEnabled
		{
			get { return skyEnabled; }
			set { skyEnabled = value; }
		}

		public float TerrainScale
		{
			get { return terrainScale; }
			set { terrainScale = value; }
		}

		public float EntityScale
		{
			get { return entityScale; }
			set { entityScale = value; }
		}

		public float HorizonSize
		{
			get { return horizonSize; }
			set { horizonSize = value; }
		}

		public float MinFogSize
		{
			get { return minFogSize; }
			set { minFogSize = value; }
		}

		public List<Mode7Texture> Textures
		{
			get { return textures; }
		}

		public Color? SkyColor
		{
			get { return skyColor; }
			set { skyColor = value; }
		}

		public TextureFilter Filter
		{
			get { return filter; }
			set { filter = value; }
		}

		public IEnumerable<IMode7Entity> Entities
		{
			// Entities are kept in a HashSet, so adding the same entity twice has no effect, and
			// drawing order comes only from depth.
			get { return entities.AsEnumerable(); }
		}
		#endregion

		public void AddEntity(IMode7Entity entity)
		{
			entities.Add(entity);
		}

		public void RemoveEntity(IMode7Entity entity)
		{
			entities.Remove(entity);
		}

		/// <summary>
		/// Entities at depth zNear or closer are not drawn, and zFar divides depth into the sprite
		/// layer depth.
		/// </summary>
		public float ZNear
		{
			get { return zNear; }
			set { zNear = value; }
		}
		public float ZFar
		{
			get { return zFar; }
			set { zFar = value; }
		}
	}
}
