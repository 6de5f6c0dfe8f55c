/*
 * Draws a black line chart of float key/value pairs on a new white bitmap. Keys are scaled across
 * the width and values up the height, between their own minimum and maximum, and optional gray
 * guide lines can be added. FromEasing samples an easing curve from 0 to 1 and graphs it with
 * guides at 0 and 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Galsavel.Framework.Easing;

namespace Galsavel.Framework.Imaging
{
    public class Grapher
    {
        public static Bitmap Graph(int width, int height, Dictionary<float, float> points, List<float> horizontals = null, List<float> verticals = null)
        {
            Bitmap b = new Bitmap(width, height);

            List<float> keys = points.Keys.ToList();
            keys.Sort();

            float min = float.MaxValue;
            float max = float.MinValue;

            foreach (float value in points.Values)
            {
                min = Math.Min(value, min);
                max = Math.Max(value, max);
            }

            // hDiff spans the values and vDiff spans the keys. y is flipped because bitmap rows
            // grow downward, so the minimum lands on row height and the maximum on row 0.
            float hDiff = max - min;

            float start = keys[0];
            float end = keys[keys.Count - 1];
            float vDiff = end - start;

            Graphics g = Graphics.FromImage(b);
            g.Clear(Color.White);

            Pen p = new Pen(Color.Gray);

            if (horizontals != null)
            {
                foreach (float h in horizontals)
                {
                    g.DrawLine(p, new Point(0, height - Calc.Round((h - min) / hDiff * height)), new Point(width, height - Calc.Round((h - min) / hDiff * height)));
                }
            }

            if (verticals != null)
            {
                foreach (float v in verticals)
                {
                    g.DrawLine(p, new Point(Calc.Round((v - start) / vDiff * width), 0), new Point(Calc.Round((v - start) / vDiff * width), height));
                }
            }

            p.Color = Color.Black;

            Point? last = null;

            foreach (float k in keys)
            {
                float val = points[k];

                // Example: with keys from 0 to 1 and width 400, key 0.5 gives x = 200; a value
                // halfway between min and max with height 200 gives y = 100.
                int x = Calc.Round((k - start) / vDiff * width);
                int y = height - Calc.Round((val - min) / hDiff * height);

                Point current = new Point(x, y);

                // Each point is joined to the previous one in sorted key order, so the first point
                // only sets where the line starts.
                if (last.HasValue)
                {
                    g.DrawLine(p, last.Value, current);
                }

                last = current;
            }

            p.Dispose();
            g.Dispose();
            return b;
        }

        public static Bitmap FromEasing(IEasing easingFormula, int width = 400, int height = 200)
        {
            Dictionary<float, float> points = new Dictionary<float, float>();

            // Samples at half the pixel width: width 400 gives w = 200, so 201 points at f = 0,
            // 0.005, ..., 1.
            int w = width / 2;

            for (int x = 0; x <= w; x++)
            {
                float f = (float)x / (float)w;
                points[f] = easingFormula.EaseF(f);
            }

            List<float> horizontals = new List<float>() { 0.0f, 1.0f };

            return Graph(width, height, points, horizontals, null);
        }
    }
}
