/*
 * Loads each kind of plain-file asset (font, texture, sound and effect) from a MediaContent folder
 * through ContentManagerEx, and checks that missing assets, a path of the wrong kind and a missing
 * font are refused with exceptions.
 */
using System;
using Galsavel.Framework.Xna;
using Galsavel.Framework.Xna.Audio;
using Galsavel.Framework.Xna.Fonts;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Galsavel.Framework.Tests.Media
{
    public class ContentTests
    {
        // X3
        [Fact]
        public void GameLoadsFontTextureSoundAndEffectFromPlainFiles()
        {
            using (var media = new MediaContent())
            {
                var content = media.Content;

                Font font = Font.Load(content, "Test", "fonts/test");
                Assert.Equal(10f, font.DefaultSize);
                // Point size 10 comes from the font's info file, so size 20 doubles the 8 pixel
                // line to 16.
                Assert.Equal(16, font.GetLineSize(20f));

                SourceTexture texture = content.LoadTexture("fonts/test bold");
                var pixels = new Microsoft.Xna.Framework.Color[32 * 8];
                texture.Texture.GetData(0, null, pixels, 0, pixels.Length);
                // The bold image has its one red pixel at x 1, so pixels[1] reads it; the texture
                // loaded by path is the same object that Load<Texture2D> returns.
                Assert.Equal(new Microsoft.Xna.Framework.Color(255, 0, 0), pixels[1]);
                Assert.Same(texture.Texture, content.Load<Texture2D>("fonts/test bold"));

                Sound sound = content.LoadSound(new SoundManager(), "beep");
                Assert.Equal("beep", sound.Name);
                // beep.wav holds 16000 samples at 8000 Hz, which is 2 seconds.
                Assert.Equal(TimeSpan.FromSeconds(2), sound.Duration);

                Assert.True(content.Exists<Effect>("shaders/gamma"));
                // Effects are found by their path under the root, shaders/gamma, not by the bare
                // file name.
                Assert.False(content.Exists<Effect>("gamma"));
                Assert.NotNull(content.LoadEffect("shaders/gamma"));
            }
        }

        [Fact]
        public void MissingAssetsAndFontsAreRefused()
        {
            using (var media = new MediaContent())
            {
                Assert.Throws<ContentLoadException>(() => media.Content.Load<Texture2D>("nothing"));
                // The font path has only an image and a glyph table, so loading it as a sound
                // fails.
                Assert.Throws<ContentLoadException>(() => media.Content.LoadSound("fonts/test"));
                Assert.Throws<FontNotFoundException>(() => Font.Load(media.Content, "None", "fonts/none"));
            }
        }
    }
}
