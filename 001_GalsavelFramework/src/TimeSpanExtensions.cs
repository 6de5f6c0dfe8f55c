/*
 * Extends TimeSpan with scaling and division that work on raw ticks and round results back to
 * whole ticks.
 */
using System;
using Microsoft.Xna.Framework;

namespace Galsavel.Framework
{
    public static class TimeSpanExtensions
    {
        public static TimeSpan Multiply (this TimeSpan time, double scalar)
        {
            // Math.Round uses banker's rounding, so 5 ticks times 0.5 gives 2.5, which becomes 2.
            return TimeSpan.FromTicks ((long)Math.Round (time.Ticks*scalar));
        }

        public static double Divide (this TimeSpan time, TimeSpan divTime)
        {
            if (divTime.Ticks == 0)
            {
                throw new DivideByZeroException();
            }

            return time.Ticks/(double)divTime.Ticks;
        }

        public static TimeSpan Divide (this TimeSpan time, double divideBy)
        {
            if (divideBy == 0) { throw new DivideByZeroException(); }

            return time.Multiply (1.0/divideBy);
        }
    }
}
