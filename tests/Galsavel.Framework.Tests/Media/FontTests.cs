using System.Linq;
using Galsavel.Framework.Xna.Fonts;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Galsavel.Framework.Tests.Media
{
    public class FontTests
    {
        // Normal glyphs (MediaContent): 'a' 4 wide at x 0, 'b' 6 at x 4, ' ' 3, '.' 2; bold one
        // wider each; point size 10, lines 8 high.
        static readonly Rectangle A = new Rectangle(0, 0, 4, 8), B = new Rectangle(4, 0, 6, 8);

        // X4
        [Fact]
        public void FontDrawsWrappedScaledTextInItsStyles()
        {
            using (var media = new MediaContent())
            {
                Font font = Font.Load(media.Content, "Test", "fonts/test");
                var batch = new SpriteBatch(media.GraphicsDevice);

                batch.Begin();
                // Size 20 is twice the font: 30 px wide is 15 font units, so "ab ab" wraps.
                font.DrawString(batch, "ab ab", 20f, 5, 7, Color.Gray, maxWidth: 30);
                font.DrawString(batch, "ab", 10f, 0, 0, Color.White, bold: true);
                font.DrawString(batch, "a", 10f, 0, 0, Color.White, italic: true);
                batch.End();

                var draws = media.GraphicsDevice.SpriteBatches.Single().Draws;
                Assert.Equal(new[] { new Vector2(5, 7), new Vector2(13, 7), new Vector2(5, 23), new Vector2(13, 23), new Vector2(0, 0), new Vector2(5, 0), new Vector2(0, 0) },
                    draws.Select(d => d.Position));
                Assert.Equal(new Rectangle?[] { A, B, A, B, new Rectangle(0, 0, 5, 8), new Rectangle(5, 0, 7, 8), A },
                    draws.Select(d => d.SourceRectangle));
                Assert.All(draws.Take(4), d => Assert.Equal(new Vector2(2, 2), d.Scale));
                Assert.All(draws.Take(4), d => Assert.Equal(Color.Gray, d.Color));
                // No italic font: italic falls back to the normal one.
                Assert.Same(draws[0].Texture, draws[6].Texture);
                Assert.NotSame(draws[0].Texture, draws[4].Texture);

                Assert.Equal(20, font.CalcWidth("ab ab", 20f, maxWidth: 30));
                Assert.Equal(new Point(20, 32), font.CalcDimensions("ab ab", 20f, maxWidth: 30));
                Assert.Equal(27, font.CalcWidth("ab ab", 10f, bold: true));
            }
        }

        [Fact]
        public void ClipStringKeepsFittingTextAndEndsCutTextWithDots()
        {
            using (var media = new MediaContent())
            {
                Font font = Font.Load(media.Content, "Test", "fonts/test");

                Assert.Equal("ab", font.ClipString("ab", 10f, 25));
                // Five letters end within 25 (4+6+4+6+4); three of them make room for "...".
                Assert.Equal("ab...", font.ClipString("abababab", 10f, 25));
                Assert.Equal("", font.ClipString("abababab", 10f, 10));
            }
        }
    }
}
