/*
 * Wraps a shader that crops a texture to an angular sector around a center point. Callers set the
 * angle and center, and SetParameters sends them to the effect. Center, bisector vector and half
 * angle are re-sent only after they change, tracked by a dirty flag. The aspect ratio is re-sent
 * only when the bound texture's size changes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Galsavel.Framework.Xna
{
    public class AngledCrop : Effect2D
    {
        public AngledCrop(GameMode mode, string effectName = null) : this(mode.Content, effectName) {}
        public AngledCrop(Game game, string effectName = null) : this(game.Content, effectName) {}
        /// <summary>
        /// An explicit effect name wins. Otherwise "shaders/AngledCrop" is loaded if it exists,
        /// else "AngledCrop".
        /// </summary>
        public AngledCrop(ContentManager content, string effectName = null) : 
            this(!effectName.IsNullOrEmpty() ? content.LoadEffect(effectName) :
            content.Exists<Effect>("shaders/AngledCrop") ? content.LoadEffect("shaders/AngledCrop") : content.LoadEffect("AngledCrop")) {}

        Vector2 center;
        Vector2 angleVec;
        float angleSize;

        public AngledCrop(Effect effect) : base(effect, true)
        {
            center = new Vector2(0.5f, 0.5f);
        }

        /// <summary>
        /// Starts true so the first SetParameters always uploads the initial values.
        /// </summary>
        bool dirty = true;

        public void SetAngle(float startAngle, float angleSize)
        {
            // The vector points along the sector's bisector. For example, startAngle 0 and
            // angleSize π/2 give angle π/4 and vec (0.707, -0.707). The sine is negated, so
            // positive angles turn toward negative y.
            float angle = startAngle + angleSize / 2;
            Vector2 vec = new Vector2((float)Math.Cos(angle), -(float)Math.Sin(angle));
            if (angleVec != vec || this.angleSize != angleSize)
            {
                dirty = true;
                this.angleSize = angleSize;
                angleVec = vec;
            }
        }
        public void SetCenter(SourceTexture texture, Vector2 center)
        {
            // Converts a center given relative to the source rectangle into coordinates for the
            // whole texture. For example, Source X 100, Width 200 and center.X 0.5 give pixel 200;
            // on a 400-wide texture that is 0.5.
            Vector2 pixelCenter = new Vector2(texture.Source.X + texture.Source.Width * center.X, texture.Source.Y + texture.Source.Height * center.Y);
            Center = pixelCenter / new Vector2(texture.Texture.Width, texture.Texture.Height);
        }

        int width, height;
        protected override void SetParameters()
        {
            base.SetParameters();
            if (dirty)
            {
                dirty = false;
                Parameters["Center"].SetValue(center);
                Parameters["AngleVector"].SetValue(angleVec);
                Parameters["HalfAngleSize"].SetValue(angleSize / 2);
            }

            // Reads the texture bound in slot 0, so a texture must be bound before this runs. For
            // example, 800x600 gives AspectRatio (1.333, 1).
            var texture = (Texture2D)GraphicsDevice.Textures[0];
            if (texture.Width != width || texture.Height != height)
            {
                Parameters["AspectRatio"].SetValue(new Vector2((float)texture.Width / texture.Height, 1f));
                width = texture.Width;
                height = texture.Height;
            }
        }

        public Vector2 Center
        {
            get { return center; }
            set
            {
                center = value;
                dirty = true;
            }
        }
    }
}
