/*
 * Maps arbitrary colours to byte indices in a fixed 256-entry palette laid out as hue by
 * saturation by brightness blocks followed by a grey ramp at the top. The constructor derives step
 * sizes and block offsets from the level counts; ColorToIndex converts a colour to HSL and
 * quantises it into that layout; GetPaletteColor packs three such indices into the R, G and B
 * channels of one Color, and DefaultColor caches the result for pure red, green and blue.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Galsavel.Framework.Xna {
    public class Palette {

        private Texture2D texture;
        /// <summary>
        /// Level counts for the chromatic block and the grey ramp; for the indices not to overlap,
        /// hue × saturation × brightness levels must not exceed 256 minus the grey levels.
        /// </summary>
        private int hueLevels, saturationLevels, brightnessLevels, greyLevels;
        /// <summary>
        /// colorsPerBrightness is the size of one brightness layer; greyStart is the first grey
        /// index, so the greys fill the top of the byte range.
        /// </summary>
        private int colorsPerBrightness, greyStart;
        private float hueStep, satStep, brightStep, greyStep;

        /// <summary>
        /// Lazily filled by DefaultColor and never cleared.
        /// </summary>
        private Color? _defaultColor = null;

        public Palette(Texture2D paletteTexture,
            int numHues,
            int numSaturations,
            int numBrightnesses,
            int numGreys) {

            texture = paletteTexture;
            hueLevels = numHues;
            saturationLevels = numSaturations;
            brightnessLevels = numBrightnesses;
            greyLevels = numGreys;

            // Example with 12 hues, 4 saturations, 5 brightnesses and 16 greys: 48 colours per
            // layer, chromatic indices 0–239, greyStart 240, greys 240–255.
            colorsPerBrightness = hueLevels * saturationLevels;
            hueStep = 1f / hueLevels;
            satStep = 1f / saturationLevels;
            brightStep = 1f / brightnessLevels;
            greyStep = 1f / greyLevels;
            greyStart = 256 - greyLevels;
        }

        /// <summary>
        /// Each channel of the result carries a palette index, not a colour intensity; alpha is
        /// scaled and truncated, so 1 gives 255 and 0.5 gives 127.
        /// </summary>
        public Color GetPaletteColor(Color redColor, Color greenColor, Color blueColor, float alpha = 1f) {
            return new Color(
                ColorToIndex(redColor),
                ColorToIndex(greenColor),
                ColorToIndex(blueColor),
                (byte)(alpha * 255));
        }

        /// <summary>
        /// Assumes the HSL components from ColorHelper lie in 0..1, since each is divided by a step
        /// of 1/levels. A colour is treated as grey only if its saturation is under a third of a
        /// step and its lightness is at least half a step from either end. With the example levels,
        /// h=0.5, s=0.6, l=0.5 gives hue 6, saturation 2, brightness 2 and index 6 + 2·12 + 2·48 =
        /// 126.
        /// </summary>
        public byte ColorToIndex(Color color) {
            // get the HSL color values
            var hsl = ColorHelper.ColorToHSL(color);
            var h = hsl.X;
            var s = hsl.Y;
            var l = hsl.Z;

            int hIndex, sIndex, lIndex;

            // determine the saturation index
            if (s < satStep / 3 &&
                l > brightStep / 2 &&
                l < 1 - (brightStep / 2)) {
                // the color is a gray, it can be any hue value, at any level of brightness
                sIndex = -1;
            } else {
                // A value of exactly 1 would give an index equal to the level count, so every
                // index is clamped to the last level.
                sIndex = (int)(s / satStep);
                if (sIndex >= saturationLevels)
                    sIndex = saturationLevels - 1;
            }

            // Near-black and near-white colours fail the grey test's lightness bounds and reach
            // this branch even when saturation is 0, so they land in saturation level 0 of the
            // chromatic block.
            if (sIndex > -1) {
                // store the "normal" brightness index
                lIndex = (int)(l / brightStep);
                if (lIndex >= brightnessLevels)
                    lIndex = brightnessLevels - 1;

                // the color is not gray, so we use the hue to find the index
                hIndex = (int)(h / hueStep);
                if (hIndex >= hueLevels)
                    hIndex = hueLevels - 1;

                // combine the indicies and return
                return (byte)(hIndex + (sIndex * hueLevels) + (lIndex * colorsPerBrightness));
            } else {
                // find the closest grayscale match
                lIndex = (int)(l / greyStep);
                if (lIndex >= greyLevels)
                    lIndex = greyLevels - 1;

                // Greys use their own finer ramp: with 16 grey levels, l=0.5 gives 8 and index
                // 248.
                return (byte)(greyStart + lIndex);
            }
        }

        #region Properties
        public Texture2D Texture {
            get { return texture; }
        }
        /// <summary>
        /// Computed once on first access and then served from _defaultColor.
        /// </summary>
        public Color DefaultColor {
            get {
                if(_defaultColor != null)
                    return _defaultColor.Value;

                // Pure red, green and blue are quantised independently, so each channel holds the
                // palette index of that primary.
                _defaultColor = GetPaletteColor(new Color(255, 0, 0), new Color(0, 255, 0), new Color(0, 0, 255));
                return _defaultColor.Value;
            }
        }
        #endregion
    }
}
