using System;

namespace Galsavel.Framework
{
    /// <summary>
    /// Operations that are of frequent use during maths calculations.
    /// </summary>
    public static class Calc
    {
        /// <summary>
        /// The ratio of a circle's circumference to its diameter.
        /// </summary>
        public const float PI = 3.1415927f;

        /// <summary>
        /// The ratio of a circle's circumference to its radius.
        /// </summary>
        public const float Tau = 6.2831855f;

        /// <summary>
        /// Returns the amount if it is between the minimum and maximum, or the minInclusive or maxInclusive if out of bounds.
        /// </summary>
        /// <param name="value">value to return</param>
        /// <param name="min">lowest value allowed</param>
        /// <param name="max">highest value allowed</param>
        public static double Clamp(double value, double min = 0, double max = 1)
        {
            // Bounds are not checked against each other; when min exceeds max, min wins for values
            // below it and max for values above.
            if (value < min)
            {
                value = min;
            }
            else
            {
                if(value > max)
                {
                    value = max;
                }
            }
            return value;
        }
        
        /// <summary>
        /// Ensures the value is between min and max, or equal to the min or max.
        /// </summary>
        public static void Clamp(ref double value, double min = 0, double max = 1)
        {
            if(value < min)
            {
                value = min;
            }
            else
            {
                if(value > max)
                {
                    value = max;
                }
            }
        }

        /// <summary>
        /// Returns the amount clamped between min and max.
        /// </summary>
        /// <param name="value">value to return</param>
        /// <param name="min">lowest value allowed</param>
        /// <param name="max">highest value allowed</param>
        public static float Clamp(float value, float min = 0, float max = 1)
        {
            if (value < min)
            {
                value = min;
            }
            else
            {
                if (value > max)
                {
                    value = max;
                }
            }
            return value;
        }

        /// <summary>
        /// Ensures the value is between min and max, or equal to the min or max.
        /// </summary>
        public static void Clamp(ref float value, float min = 0, float max = 1)
        {
            if (value < min)
            {
                value = min;
            }
            else
            {
                if (value > max)
                {
                    value = max;
                }
            }
        }


        /// <summary>
        /// Returns the amount clamped between min and max.
        /// </summary>
        /// <param name="value">value to return</param>
        /// <param name="min">lowest value allowed</param>
        /// <param name="max">highest value allowed</param>
        public static int Clamp(int value, int min = 0, int max = 1)
        {
            if (value < min)
            {
                value = min;
            }
            else
            {
                if (value > max)
                {
                    value = max;
                }
            }
            return value;
        }

        /// <summary>
        /// Ensures the value is between min and max, or equal to the min or max.
        /// </summary>
        public static void Clamp(ref int value, int min = 0, int max = 1)
        {
            if (value < min)
            {
                value = min;
            }
            else
            {
                if (value > max)
                {
                    value = max;
                }
            }
        }

        /// <summary>
        /// Returns the amount rounded to the nearest integer.
        /// </summary>
        public static int Round(double value)
        {
            return (int)Math.Round(value);
        }

        /// <summary>
        /// Returns the amount rounded up.
        /// </summary>
        public static int Ceiling(double value)
        {
            return (int)Math.Ceiling(value);
        }

        /// <summary>
        /// Returns the amount rounded down.
        /// </summary>
        public static int Floor(double value)
        {
            return (int)Math.Floor(value);
        }


        #region Wrap
        /// <summary>
        /// Returns the value wrapped between 0 (inclusive) and the max (exclusive), wrapping around like a ring.
        /// </summary>
        /// <remarks>Will always return value between 0 and max-1. Negative values are acceptable.</remarks>
        public static int Wrap(int value, int max)
		{
			// A zero range returns 0 instead of throwing a divide-by-zero error.
			if (max == 0)
				return 0;

			// The remainder takes the sign of value, so negatives are shifted up by max; for
			// example, Wrap(-1, 5) gives -1 and then 4.
			int temp = value % max;
			return (temp < 0) ? (temp + max) % max : temp;
		}

        /// <summary>
        /// Returns the value between (inclusive) the minInclusive and maxExclusive, wrapping around like a ring.
        /// </summary>
        public static int Wrap(int value, int min, int max)
        {
            // Shifts into a zero-based range and back; Wrap(12, 5, 10) wraps 7 within 5 to give 2,
            // and adding 5 back gives 7.
            return Wrap(value - min, max - min) + min;
        }

        /// <summary>
        /// Returns the value between 0 (inclusive) and max (exclusive), wrapping around like a ring.
        /// </summary>
        public static float Wrap(float value, float max)
        {
            // Float remainder follows the same sign rule; Wrap(-0.5f, 2f) gives 1.5f. A zero max
            // returns 0.
            if (max == 0)
                return 0;

            float temp = value % max;
            return (temp < 0) ? (temp + max) % max : temp;
        }

        /// <summary>
        /// Returns the value between minInclusive and maxExclusive, wrapping around like a ring.
        /// </summary>
        /// <param name="value">value to wrap</param>
        /// <param name="min">lowest value (inclusive)</param>
        /// <param name="max">upper bound (exclusive)</param>
        public static float Wrap(float value, float min, float max)
        {
            return Wrap(value - min, max - min) + min;
        }

        /// <summary>
        /// Returns the value wrapped between (inclusive) zero and maxExclusive.
        /// </summary>
        public static double Wrap(double value, double max)
        {
            // Same sign correction as the other overloads; a zero max returns 0 rather than NaN.
            if (max == 0)
                return 0;

            double temp = value % max;
            return (temp < 0) ? (temp + max) % max : temp;
        }

        /// <summary>
        /// Returns the value between minInclusive and maxExclusive, wrapping around like a ring.
        /// </summary>
        /// <param name="value">value to wrap</param>
        /// <param name="min">lowest value (inclusive)</param>
        /// <param name="max">upper bound (exclusive)</param>
        public static double Wrap(double value, double min, double max)
        {
            return Wrap(value - min, max - min) + min;
        }

        /// <summary>
        /// Returns the value wrapped between (inclusive) zero and maxExclusive.
        /// </summary>
        public static long Wrap(long value, long max)
        {
            // A zero max returns 0 instead of throwing.
            if (max == 0)
                return 0;

            long temp = value % max;
            return (temp < 0) ? (temp + max) % max : temp;
        }

        /// <summary>
        /// Returns the value between (inclusive) minInclusive and maxExclusive, wrapping around like a ring.
        /// </summary>
        /// <param name="value">value to wrap</param>
        /// <param name="min">value cannot go this low. Value is treated as inclusive.</param>
        /// <param name="max">value cannot go this high. Value is treated as exclusive.</param>
        public static long Wrap(long value, long min, long max)
        {
            return Wrap(value - min, max - min) + min;
        }
        #endregion Wrap

        /// <summary>
        /// Linearly interpolates between the two values.
        /// </summary>
        public static float Lerp(float value1, float value2, float amount)
        {
            // The amount is not clamped, so values outside 0 to 1 extrapolate past the endpoints.
            return value1 + (value2 - value1) * amount;
        }

        /// <summary>
        /// Linearly interpolates between the two values.
        /// </summary>
        public static double Lerp(double value1, double value2, double amount)
        {
            return value1 + (value2 - value1) * amount;
        }

        /// <summary>
        /// Returns whether the number is a power of two (2,4,8,...)
        /// </summary>
        public static bool IsPowerOfTwo(int value)
        {
            // A power of two has a single bit set, so clearing its lowest bit leaves zero; 8 & 7
            // is 0, while 6 & 5 is 4. Zero and negatives are excluded, and 1 counts as a power of
            // two.
            return value > 0 && (value & (value - 1)) == 0;
        }

        /// <summary>
        /// Returns the largest value in an array.
        /// </summary>
        public static byte Max(params byte[] args)
        {
            // With no arguments the starting value is returned, which is the type's minimum.
            byte value = byte.MinValue;
            foreach (byte arg in args)
            {
                value = Math.Max(arg, value);
            }
            return value;
        }

        /// <summary>
        /// Returns the largest value in an array.
        /// </summary>
        public static decimal Max(params decimal[] args)
        {
            decimal value = decimal.MinValue;
            foreach (decimal arg in args)
            {
                value = Math.Max(arg, value);
            }
            return value;
        }

        /// <summary>
        /// Returns the largest value in an array.
        /// </summary>
        public static double Max(params double[] args)
        {
            // double.MinValue is the most negative finite double, so an empty call returns it
            // rather than negative infinity.
            double value = double.MinValue;
            foreach (double arg in args)
            {
                value = Math.Max(arg, value);
            }
            return value;
        }

        /// <summary>
        /// Returns the largest value in an array.
        /// </summary>
        public static float Max(params float[] args)
        {
            float value = float.MinValue;
            foreach (float arg in args)
            {
                value = Math.Max(arg, value);
            }
            return value;
        }

        /// <summary>
        /// Returns the largest value in an array.
        /// </summary>
        public static int Max(params int[] args)
        {
            int value = int.MinValue;
            foreach (int arg in args)
            {
                value = Math.Max(arg, value);
            }
            return value;
        }

        /// <summary>
        /// Returns the largest value in an array.
        /// </summary>
        public static long Max(params long[] args)
        {
            long value = long.MinValue;
            foreach (long arg in args)
            {
                value = Math.Max(arg, value);
            }
            return value;
        }

        /// <summary>
        /// Returns the largest value in an array.
        /// </summary>
        public static sbyte Max(params sbyte[] args)
        {
            sbyte value = sbyte.MinValue;
            foreach (sbyte arg in args)
            {
                value = Math.Max(arg, value);
            }
            return value;
        }

        /// <summary>
        /// Returns the largest value in an array.
        /// </summary>
        public static short Max(params short[] args)
        {
            short value = short.MinValue;
            foreach (short arg in args)
            {
                value = Math.Max(arg, value);
            }
            return value;
        }

        /// <summary>
        /// Returns the largest value in an array.
        /// </summary>
        public static uint Max(params uint[] args)
        {
            uint value = uint.MinValue;
            foreach (uint arg in args)
            {
                value = Math.Max(arg, value);
            }
            return value;
        }

        /// <summary>
        /// Returns the largest value in an array.
        /// </summary>
        public static ulong Max(params ulong[] args)
        {
            ulong value = ulong.MinValue;
            foreach (ulong arg in args)
            {
                value = Math.Max(arg, value);
            }
            return value;
        }

        /// <summary>
        /// Returns the largest value in an array.
        /// </summary>
        public static ushort Max(params ushort[] args)
        {
            ushort value = ushort.MinValue;
            foreach (ushort arg in args)
            {
                value = Math.Max(arg, value);
            }
            return value;
        }

        /// <summary>
        /// Returns the smallest value in an array.
        /// </summary>
        public static byte Min(params byte[] args)
        {
            // With no arguments the starting value is returned, which is the type's maximum.
            byte value = byte.MaxValue;
            foreach (byte arg in args)
            {
                value = Math.Min(arg, value);
            }
            return value;
        }

        /// <summary>
        /// Returns the smallest value in an array.
        /// </summary>
        public static decimal Min(params decimal[] args)
        {
            decimal value = decimal.MaxValue;
            foreach (decimal arg in args)
            {
                value = Math.Min(arg, value);
            }
            return value;
        }

        /// <summary>
        /// Returns the smallest value in an array.
        /// </summary>
        public static double Min(params double[] args)
        {
            double value = double.MaxValue;
            foreach (double arg in args)
            {
                value = Math.Min(arg, value);
            }
            return value;
        }

        /// <summary>
        /// Returns the smallest value in an array.
        /// </summary>
        public static float Min(params float[] args)
        {
            float value = float.MaxValue;
            foreach (float arg in args)
            {
                value = Math.Min(arg, value);
            }
            return value;
        }

        /// <summary>
        /// Returns the smallest value in an array.
        /// </summary>
        public static int Min(params int[] args)
        {
            int value = int.MaxValue;
            foreach (int arg in args)
            {
                value = Math.Min(arg, value);
            }
            return value;
        }

        /// <summary>
        /// Returns the smallest value in an array.
        /// </summary>
        public static long Min(params long[] args)
        {
            long value = long.MaxValue;
            foreach (long arg in args)
            {
                value = Math.Min(arg, value);
            }
            return value;
        }

        /// <summary>
        /// Returns the smallest value in an array.
        /// </summary>
        public static sbyte Min(params sbyte[] args)
        {
            sbyte value = sbyte.MaxValue;
            foreach (sbyte arg in args)
            {
                value = Math.Min(arg, value);
            }
            return value;
        }

        /// <summary>
        /// Returns the smallest value in an array.
        /// </summary>
        public static short Min(params short[] args)
        {
            short value = short.MaxValue;
            foreach (short arg in args)
            {
                value = Math.Min(arg, value);
            }
            return value;
        }

        /// <summary>
        /// Returns the smallest value in an array.
        /// </summary>
        public static uint Min(params uint[] args)
        {
            uint value = uint.MaxValue;
            foreach (uint arg in args)
            {
                value = Math.Min(arg, value);
            }
            return value;
        }

        /// <summary>
        /// Returns the smallest value in an array.
        /// </summary>
        public static ulong Min(params ulong[] args)
        {
            ulong value = ulong.MaxValue;
            foreach (ulong arg in args)
            {
                value = Math.Min(arg, value);
            }
            return value;
        }

        /// <summary>
        /// Returns the smallest value in an array.
        /// </summary>
        public static ushort Min(params ushort[] args)
        {
            ushort value = ushort.MaxValue;
            foreach (ushort arg in args)
            {
                value = Math.Min(arg, value);
            }
            return value;
        }

        /// <summary>
        /// Returns number raised to the power of the exponent.
        /// </summary>
        public static int Pow(int number, int exponent)
        {
            // Computed in double and truncated, so large results overflow the int cast and
            // negative exponents give 0 for numbers other than 1.
            return (int)Math.Pow(number, exponent);
        }

        /// <summary>
        /// Returns number raised to the power of the exponent.
        /// </summary>
        public static float Pow(float number, float exponent)
        {
            return (float)Math.Pow(number, exponent);
        }
    }
}
