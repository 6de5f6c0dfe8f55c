/*
 * Represents a rectangular region of a texture, either placed directly on a Texture2D or nested
 * inside another region. Each region stores only its rectangle relative to its parent; GetSource
 * walks the parent chain, adding offsets, to turn a local rectangle into coordinates in the root
 * Texture2D. Drawing, pixel reads, and bitmap and byte conversion all pass their rectangles
 * through that translation, while Texture, IsDisposed and Dispose all reach the one root texture
 * that every region in a chain shares.
 */
using Galsavel.Framework.Time;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Galsavel.Framework.Xna {
	public class SourceTexture {
        /// <summary>
        /// The region's rectangle in its parent's coordinates, which are region coordinates rather
        /// than texture pixels when the parent is another SourceTexture.
        /// </summary>
        private Rectangle source;
        /// <summary>
        /// A Texture2D when isRoot is true or a SourceTexture when it is false; GetSource, Texture
        /// and Dispose cast on that basis.
        /// </summary>
        private object parent;
        private bool isRoot;

		/// <summary>
		/// Creates and owns a new blank texture and covers its whole area.
		/// </summary>
		public SourceTexture(GraphicsDevice graphicsDevice, int width, int height)
		{
            parent = new Texture2D(graphicsDevice, width, height);
            isRoot = true;
            source = new Rectangle(0, 0, width, height);
        }

		public SourceTexture(GraphicsDevice graphicsDevice, int width, int height, bool mipMap, SurfaceFormat format)
		{
            parent = new Texture2D(graphicsDevice, width, height, mipMap, format);
            isRoot = true;
            source = new Rectangle(0, 0, width, height);
        }

        public SourceTexture(SourceTexture texture)
            : this(texture, Rectangle.Empty)
        {
        }

        /// <summary>
        /// A nested region: an empty rectangle means the whole parent region, sized by the parent's
        /// Width and Height, which give its region size rather than its texture size.
        /// </summary>
        public SourceTexture(SourceTexture texture, Rectangle source)
        {
            isRoot = false;
            parent = texture;
			if (source.IsEmpty)
			{
				this.source = new Rectangle(0, 0, texture.Width, texture.Height);
			}
			else
			{
                this.source = source;
            }
        }

        public SourceTexture(Texture2D texture)
            : this(texture, Rectangle.Empty)
        {
        }

        /// <summary>
        /// A Texture2D parent makes this a root region whose offsets are in texture pixels; an
        /// empty rectangle covers the full texture.
        /// </summary>
        public SourceTexture(Texture2D texture, Rectangle source)
        {
            isRoot = true;
            parent = texture;
			if (source.IsEmpty)
			{
				this.source = new Rectangle(0, 0, texture.Width, texture.Height);
			}
			else
			{
                this.source = source;
            }
        }

        /// <summary>
        /// Adds each ancestor's offset while walking up: a child at (10,20) inside a root region at
        /// (100,50) maps (0,0,16,16) to (110,70,16,16). Sizes pass through unchanged and nothing is
        /// clipped to the region.
        /// </summary>
        public Rectangle GetSource(Rectangle rect)
        {
            if (isRoot)
            {
                return new Rectangle(rect.X + source.X, rect.Y + source.Y, rect.Width, rect.Height);
            }
            return ((SourceTexture)parent).GetSource(new Rectangle(rect.X + source.X, rect.Y + source.Y, rect.Width, rect.Height));
        }

        /// <summary>
        /// With recursive false, returns the raw rectangle relative to the immediate parent;
        /// otherwise returns the whole region in texture coordinates.
        /// </summary>
        public Rectangle GetSource(bool recursive = true)
        {
            if (recursive) return GetSource(new Rectangle(0, 0, source.Width, source.Height));
            else return source;
        }

        /// <summary>
        /// A null rectangle stands for the whole region, and the Draw overloads treat a missing
        /// source rectangle the same way.
        /// </summary>
        public Rectangle GetSource(Rectangle? rect)
        {
            if (rect.HasValue)
            {
                return GetSource(rect.Value);
            }
            return GetSource(true);
        }

        #region Drawing

        public void Draw(SpriteBatch batch, float x, float y)
        {
            Draw(batch, new Vector2(x, y));
        }

        public void Draw(SpriteBatch batch, float x, float y, Color color)
        {
            Draw(batch, new Vector2(x, y), color);
        }

        public void Draw(SpriteBatch batch, float x, float y, Rectangle? srcRect, Color color)
        {
            Draw(batch, new Vector2(x, y), srcRect, color);
        }

        /// <summary>
        /// Overloads without a source rectangle draw the whole region through Source; those with
        /// one take it in region coordinates and translate it through GetSource.
        /// </summary>
        public void Draw(SpriteBatch batch, Rectangle destRect)
        {
            batch.Draw(Texture, destRect, Source, Color.White);
        }

        public void Draw(SpriteBatch batch, Vector2 dest)
        {
            batch.Draw(Texture, dest, Source, Color.White);
        }

        public void Draw(SpriteBatch batch, Rectangle destRect, Color color)
        {
            batch.Draw(Texture, destRect, Source, color);
        }

        public void Draw(SpriteBatch batch, Rectangle destRect, Rectangle? srcRect, Color color)
        {
            srcRect = GetSource(srcRect);
            batch.Draw(Texture, destRect, srcRect, color);
        }

        public void Draw(
            SpriteBatch batch,
            Rectangle destRect,
            Rectangle? srcRect,
            Color color,
            float rotation,
            Vector2 origin,
            SpriteEffects effects,
            float depth)
        {
            srcRect = GetSource(srcRect);
            batch.Draw(Texture, destRect, srcRect, color, rotation, origin, effects, depth);
        }

        public void Draw(SpriteBatch batch, Vector2 dest, Color color)
        {
            batch.Draw(Texture, dest, Source, color);
        }

        public void Draw(SpriteBatch batch, Vector2 dest, Rectangle? srcRect, Color color)
        {
            srcRect = GetSource(srcRect);
            batch.Draw(Texture, dest, srcRect, color);
        }

        public void Draw(
            SpriteBatch batch,
            Vector2 dest,
            Rectangle? srcRect,
            Color color,
            float rotation,
            Vector2 origin,
            Vector2 scale,
            SpriteEffects effects,
            float depth)
        {
            srcRect = GetSource(srcRect);
            batch.Draw(Texture, dest, srcRect, color, rotation, origin, scale, effects, depth);
        }

        public void Draw(
            SpriteBatch batch,
            Vector2 dest,
            Rectangle? srcRect,
            Color color,
            float rotation,
            Vector2 origin,
            float scale,
            SpriteEffects effects,
            float depth)
        {
            srcRect = GetSource(srcRect);
            batch.Draw(Texture, dest, srcRect, color, rotation, origin, scale, effects, depth);
        }

		#endregion

		/// <summary>
		/// Reads mip level 0 of the underlying texture; rect is in region coordinates, and null
		/// means the whole region.
		/// </summary>
		public void GetData<T>(Rectangle? rect, T[] data, int startIndex, int elementCount) where T: struct
		{
            Texture.GetData<T>(0, GetSource(rect), data, startIndex, elementCount);
        }

		/// <summary>
		/// Disposes the shared root texture through the parent chain, so every other region over
		/// that texture reports IsDisposed as well.
		/// </summary>
		public void Dispose()
		{
            if (isRoot)
            {
                Texture2D texture = (Texture2D)parent;
                if (texture != null && !texture.IsDisposed)
                {
                    texture.Dispose();
                }
                texture = null;
            }
            else
            {
                ((SourceTexture)parent).Dispose();
            }
		}

        public override string ToString()
        {
            string str = GetType().Name;
            if (!string.IsNullOrEmpty(Name))
            {
                str = str + ":" + Name;
            }
            str = str + " " + source;
            // Only root regions report their parent's type name; nested regions show just their
            // rectangle relative to the parent.
            if (isRoot)
            {
                str = str + " (Parent: " + parent.GetType().Name + ")";
            }
            return str;
        }

        /// <summary>
        /// Takes the top-left part of the region, width by height.
        /// </summary>
        public System.Drawing.Bitmap ToBitmap(int width, int height)
        {
            return ToBitmap(new Rectangle(0, 0, width, height));
		}

        public System.Drawing.Bitmap ToBitmap(System.Drawing.Rectangle rect)
        {
            return ToBitmap(new Rectangle(rect.Left, rect.Top, rect.Width, rect.Height));
		}

        public System.Drawing.Bitmap ToBitmap()
        {
            return ToBitmap(new Rectangle(0, 0, Width, Height));
        }

        /// <summary>
        /// The ToBitmap overloads end here with a rectangle in region coordinates, which is
        /// translated to texture coordinates before the underlying Texture2D is read.
        /// </summary>
        System.Drawing.Bitmap ToBitmap(Rectangle rect)
        {
            rect = GetSource(rect);
            return Texture.ToBitmap(rect);
		}

        public byte[] ToBytes()
        {
            return ToBytes(new Rectangle(0, 0, Width, Height));
		}

        public byte[] ToBytes(int width, int height)
        {
            return ToBytes(new Rectangle(0, 0, width, height));
		}

        /// <summary>
        /// As in ToBitmap, rect is in region coordinates.
        /// </summary>
        public byte[] ToBytes(Rectangle rect)
        {
            return Texture.ToBytes(GetSource(rect));
		}

        public byte[] ToBytes(System.Drawing.Rectangle rect)
        {
            return ToBytes(new Rectangle(rect.Left, rect.Top, rect.Width, rect.Height));
        }

        /// <summary>
        /// True when the root texture is missing or disposed, whichever region in the chain is
        /// asked.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                Texture2D tex = Texture;
                if (tex == null || tex.IsDisposed)
                {
                    return true;
                }
                return false;
            }
        }

        public Rectangle Source
        {
            get
            {
                return GetSource(true);
            }
        }

        /// <summary>
        /// Follows parents up to the root to find the Texture2D that drawing and reads actually
        /// use.
        /// </summary>
        public Texture2D Texture
        {
            get
            {
                if (isRoot) return (Texture2D)parent;
                else return ((SourceTexture)parent).Texture;
            }
        }

        /// <summary>
        /// Width, Height and Size give the region size, not the size of the underlying texture.
        /// </summary>
        public int Width
        {
            get
            {
                return source.Width;
            }
        }

        public int Height
        {
            get
            {
                return source.Height;
            }
        }

        public Vector2 Size
        {
            get
            {
                return new Vector2(source.Width, source.Height);
            }
        }

        public string Name { get; set; }

        /// <summary>
        /// Returns the raw parent object, either a Texture2D or another SourceTexture.
        /// </summary>
        public object Parent
        {
            get
            {
                return parent;
            }
        }
    }
}
