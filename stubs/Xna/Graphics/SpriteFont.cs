// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.SpriteFont (glyph metrics only).
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class SpriteFont
    {
        private readonly List<char> characters;
        private readonly List<Vector3> kerning;
        private readonly int lineSpacing;
        private readonly float spacing;
        private readonly char? defaultCharacter;

        /// <summary>
        /// XNA builds a SpriteFont from the content pipeline with these arguments; the stand-in,
        /// which reads no .xnb, lets a caller build one. kerning holds per character the left
        /// bearing (X), glyph width (Y) and right bearing (Z).
        /// </summary>
        public SpriteFont(Texture2D texture, List<Rectangle> glyphBounds, List<Rectangle> cropping, List<char> characters, int lineSpacing, float spacing, List<Vector3> kerning, char? defaultCharacter)
        {
            Texture = texture;
            this.characters = characters;
            this.lineSpacing = lineSpacing;
            this.spacing = spacing;
            this.kerning = kerning;
            this.defaultCharacter = defaultCharacter;
        }

        internal Texture2D Texture { get; private set; }

        /// <summary>
        /// Width of the widest line and height of lineSpacing per line, measured as XNA does.
        /// </summary>
        public Vector2 MeasureString(string text)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            float width = 0f;
            float line = 0f;
            float height = lineSpacing;
            bool firstInLine = true;

            foreach (char c in text)
            {
                if (c == '\r')
                    continue;
                if (c == '\n')
                {
                    width = Math.Max(width, line);
                    line = 0f;
                    height += lineSpacing;
                    firstInLine = true;
                    continue;
                }

                Vector3 k = kerning[IndexOf(c)];
                if (firstInLine)
                {
                    line = Math.Max(k.X, 0f);
                    firstInLine = false;
                }
                else
                {
                    line += spacing + k.X;
                }
                line += k.Y + k.Z;
            }

            return new Vector2(Math.Max(width, line), height);
        }

        private int IndexOf(char c)
        {
            int index = characters.IndexOf(c);
            if (index < 0 && defaultCharacter.HasValue)
                index = characters.IndexOf(defaultCharacter.Value);
            if (index < 0)
                throw new ArgumentException("The character '" + c + "' is not in this SpriteFont.", "text");
            return index;
        }
    }
}
