// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.SpriteBatch: rasterizes nothing, records each Draw/DrawString per Begin/End.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Xna.Framework.Graphics
{
    public class SpriteBatch : GraphicsResource
    {
        private SpriteBatchRecord current;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            if (graphicsDevice == null)
                throw new ArgumentNullException("graphicsDevice");
            GraphicsDevice = graphicsDevice;
        }

        /// <summary>
        /// Stand-in hook: the Begin/End in progress, or the last one ended (null before the first
        /// Begin). Every ended one is also added to GraphicsDevice.SpriteBatches.
        /// </summary>
        public SpriteBatchRecord Batch { get { return current; } }

        public void Begin()
        {
            Begin(SpriteSortMode.Deferred, null, null, null, null, null);
        }

        public void Begin(SpriteSortMode sortMode, BlendState blendState)
        {
            Begin(sortMode, blendState, null, null, null, null);
        }

        public void Begin(SpriteSortMode sortMode, BlendState blendState, SamplerState samplerState, DepthStencilState depthStencilState, RasterizerState rasterizerState)
        {
            Begin(sortMode, blendState, samplerState, depthStencilState, rasterizerState, null);
        }

        /// <summary>
        /// Null states mean XNA's defaults (AlphaBlend, LinearClamp, None, CullCounterClockwise);
        /// they are recorded as given.
        /// </summary>
        public void Begin(SpriteSortMode sortMode, BlendState blendState, SamplerState samplerState, DepthStencilState depthStencilState, RasterizerState rasterizerState, Effect effect)
        {
            // XNA also offers a Begin that takes a transform Matrix; none exists here.
            if (current != null && !current.Ended)
                throw new InvalidOperationException("Begin cannot be called again until End has been successfully called.");

            current = new SpriteBatchRecord(this, sortMode, blendState, samplerState, depthStencilState, rasterizerState, effect);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            Add(new SpriteDraw { Texture = Check(texture), DestinationRectangle = destinationRectangle, Position = new Vector2(destinationRectangle.X, destinationRectangle.Y), Color = color });
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color)
        {
            Add(new SpriteDraw { Texture = Check(texture), DestinationRectangle = destinationRectangle, Position = new Vector2(destinationRectangle.X, destinationRectangle.Y), SourceRectangle = sourceRectangle, Color = color });
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, SpriteEffects effects, float layerDepth)
        {
            Add(new SpriteDraw { Texture = Check(texture), DestinationRectangle = destinationRectangle, Position = new Vector2(destinationRectangle.X, destinationRectangle.Y), SourceRectangle = sourceRectangle, Color = color, Rotation = rotation, Origin = origin, Effects = effects, LayerDepth = layerDepth });
        }

        /// <summary>
        /// XNA's Draw(Texture2D, Vector2, Color) has no counterpart here.
        /// </summary>
        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color)
        {
            Add(new SpriteDraw { Texture = Check(texture), Position = position, SourceRectangle = sourceRectangle, Color = color });
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            Add(new SpriteDraw { Texture = Check(texture), Position = position, SourceRectangle = sourceRectangle, Color = color, Rotation = rotation, Origin = origin, Scale = scale, Effects = effects, LayerDepth = layerDepth });
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            Add(new SpriteDraw { Texture = Check(texture), Position = position, SourceRectangle = sourceRectangle, Color = color, Rotation = rotation, Origin = origin, Scale = new Vector2(scale, scale), Effects = effects, LayerDepth = layerDepth });
        }

        /// <summary>
        /// Only the simplest of XNA's DrawString overloads: there is no StringBuilder form and none
        /// with rotation, scale or depth, and characters missing from the font are not checked here
        /// as XNA checks them.
        /// </summary>
        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            if (spriteFont == null)
                throw new ArgumentNullException("spriteFont");
            if (text == null)
                throw new ArgumentNullException("text");
            Add(new SpriteDraw { Font = spriteFont, Text = text, Position = position, Color = color });
        }

        /// <summary>
        /// Flushes the batch: in the order XNA would draw (sorted unless Immediate), each texture
        /// is bound in GraphicsDevice.Textures[0] and the batch's effect is applied (OnApply).
        /// </summary>
        public void End()
        {
            if (current == null || current.Ended)
                throw new InvalidOperationException("Begin must be called successfully before End can be called.");

            // Only texture slot 0 and the effect are touched; XNA's SpriteBatch also sets the
            // device's blend, depth, rasterizer and sampler states and draws vertices.
            if (current.SortMode != SpriteSortMode.Immediate)
            {
                Texture2D bound = null;
                foreach (var draw in Sorted(current))
                {
                    Texture2D texture = TextureOf(draw);
                    if (texture != null && texture != bound)
                    {
                        bound = texture;
                        Apply(texture);
                    }
                }
            }

            current.RenderTarget = RenderTargetOf(GraphicsDevice);
            current.Ended = true;
            GraphicsDevice.SpriteBatches.Add(current);
        }

        private void Add(SpriteDraw draw)
        {
            if (current == null || current.Ended)
                throw new InvalidOperationException("Begin must be called successfully before a Draw can be called.");

            current.Draws.Add(draw);

            // Immediate mode draws at once.
            if (current.SortMode == SpriteSortMode.Immediate && TextureOf(draw) != null)
                Apply(TextureOf(draw));
        }

        private void Apply(Texture2D texture)
        {
            GraphicsDevice.Textures[0] = texture;
            if (current.Effect != null)
                current.Effect.OnApply();
        }

        private static IEnumerable<SpriteDraw> Sorted(SpriteBatchRecord record)
        {
            switch (record.SortMode)
            {
                case SpriteSortMode.Texture:
                    return record.Draws.OrderBy(d => TextureOf(d) == null ? 0 : TextureOf(d).GetHashCode());
                case SpriteSortMode.BackToFront:
                    return record.Draws.OrderByDescending(d => d.LayerDepth);
                case SpriteSortMode.FrontToBack:
                    return record.Draws.OrderBy(d => d.LayerDepth);
                default:
                    return record.Draws;
            }
        }

        private static Texture2D TextureOf(SpriteDraw draw)
        {
            return draw.Texture ?? (draw.Font != null ? draw.Font.Texture : null);
        }

        private static RenderTarget2D RenderTargetOf(GraphicsDevice device)
        {
            var targets = device.GetRenderTargets();
            return targets.Length > 0 ? (RenderTarget2D)targets[0].RenderTarget : null;
        }

        private static Texture2D Check(Texture2D texture)
        {
            if (texture == null)
                throw new ArgumentNullException("texture");
            return texture;
        }
    }
}
