/*
 * Converts a Color's red, green and blue to hue, saturation and lightness, ignoring alpha.
 */
using System;
using Microsoft.Xna.Framework;

namespace Galsavel.Framework.Xna
{
	public static class ColorHelper
	{
		/// <summary>
		/// Hue, saturation and lightness, each 0..1 (hue 0 is red, 1/3 green, 2/3 blue).
		/// </summary>
		public static Vector3 ColorToHSL(Color color)
		{
			float r = color.R / 255f;
			float g = color.G / 255f;
			float b = color.B / 255f;

			float max = Math.Max(r, Math.Max(g, b));
			float min = Math.Min(r, Math.Min(g, b));
			float l = (max + min) / 2;

			// Grey has no hue or saturation, and returning here also avoids dividing by a d of
			// zero.
			if (max == min)
				return new Vector3(0, 0, l);

			float d = max - min;
			float s = l > 0.5f ? d / (2 - max - min) : d / (max + min);

			float h;
			// Hue is counted in sixths, and the +6 keeps it non-negative: (1, 0, 0.5) gives 5.5,
			// so the hue is 0.917.
			if (max == r)
				h = (g - b) / d + (g < b ? 6 : 0);
			else if (max == g)
				h = (b - r) / d + 2;
			else
				h = (r - g) / d + 4;

			return new Vector3(h / 6, s, l);
		}
	}
}
