/*
 * Lists the grid cells on a line between two points with integer Bresenham stepping, either all at
 * once through Cast or one cell per Step. The constructor rewrites the line so that x is the
 * longer axis: it swaps axes for steep lines and steps x backwards when the end lies on the lower
 * side. Step swaps back before recording each cell, and both endpoints are included.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Galsavel.Framework.Xna
{
    /// <summary>
    /// Essentially Bresenhams
    /// </summary>
    public class GridRay
    {
        Point from;
        Point to;

        List<Point> points;
        bool done;

        bool steep;
        bool reversed;

        int xStep;
        int yStep;

        int deltaX;
        int deltaY;
        int error;

        int x;
        int y;

        public GridRay(Point from, Point to)
        {
            points = new List<Point>();

            int x0 = from.X;
            int x1 = to.X;
            int y0 = from.Y;
            int y1 = to.Y;
            
            // Steep lines, where |dy| > |dx|, are walked along y, so each step moves one cell
            // along the longer axis and leaves no gaps.
            steep = Math.Abs(y1 - y0) > Math.Abs(x1 - x0);

            if (steep)
            {
                FlipXY(ref x0, ref y0);
                FlipXY(ref x1, ref y1);
            }

            if (x0 > x1)
            {
                reversed = true;
                xStep = -1;
            }
            else
            {
                reversed = false;
                xStep = 1;
            }

            if (y0 < y1)
                yStep = 1;
            else
                yStep = -1;

            deltaX = Math.Abs(x1 - x0);
            deltaY = Math.Abs(y1 - y0);

            this.from = new Point(x0, y0);
            this.to = new Point(x1, y1);

            x = this.from.X;
            y = this.from.Y;
        }

        private void FlipXY(ref int x, ref int y)
        {
            int temp = x;
            x = y;
            y = temp;
        }

        public List<Point> Cast()
        {
            // Once done, Cast returns the same list without walking again; a ray partly walked
            // with Step is restarted from its start point.
            if (!done)
            {
                points.Clear();
                x = from.X;
                y = from.Y;
                error = 0;

                while (!done)
                {
                    Step();
                }
            }

            return points;
        }

        public Point Step()
        {
            Point p;

            if(steep)
                p = new Point(y, x);
            else
                p = new Point(x, y);
            
            points.Add(p);
            
            if (reversed)
            {
                if (x <= to.X)
                {
                    done = true;
                    return p;
                }
            }
            else
            {
                if (x >= to.X)
                {
                    done = true;
                    return p;
                }
            }

            error += deltaY;

            // error << 1 doubles error, so y moves once the accumulated slope reaches a half cell.
            // Example: from (0,0) to (4,2), deltaX is 4 and deltaY is 2, which yields (0,0),
            // (1,1), (2,1), (3,2), (4,2).
            if (error << 1 >= deltaX)
            {
                y += yStep;
                error -= deltaX;
            }

            x += xStep;

            return p;
        }

        public static List<Point> Cast(Point from, Point to)
        {
            return new GridRay(from, to).Cast();
        }

        public bool Done { get { return done; } }
        public List<Point> Points { get { return points; } }
    }
}
