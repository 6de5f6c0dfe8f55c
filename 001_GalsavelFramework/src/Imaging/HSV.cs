/*
 * Converts a hue in degrees, first wrapped into [0, 360), plus saturation and value to RGB using
 * the six 60° sectors of the HSV hexcone.
 */
using System;

namespace Galsavel.Framework.Imaging
{
    public static class HSV
    {
		public static void ToRGB(float h, float s, float v, out float r, out float g, out float b)
		{
			while(h < 0) h += 360;
			while(h >= 360) h -= 360;
			if(v <= 0)
			{
				r = g = b = 0f;
			}
			else if(s <= 0)
			{
				r = g = b = v;
			}
			else
			{
				// E.g. h=90 gives sector i=1 and f=0.5, so r=v(1−s/2), g=v and b=v(1−s).
				var hf = h / 60f;
				var i = (int)Math.Floor(hf);
				var f = hf - i;
				var pv = v * (1 - s);
				var qv = v * (1 - s * f);
				var tv = v * (1 - s * (1 - f));
				switch(i)
				{
					case 0: r = v; g = tv; b = pv; break;
					case 1: r = qv; g = v; b = pv; break;
					case 2: r = pv; g = v; b = tv; break;
					case 3: r = pv; g = qv; b = v; break;
					case 4: r = tv; g = pv; b = v; break;
					case 5: r = v; g = pv; b = qv; break;
					case 6: r = v; g = tv; b = pv; break;
					case -1: r = v; g = pv; b = qv; break;
					default: r = g = b = v; break;
				}
			}
		}
    }
}
