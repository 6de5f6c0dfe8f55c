/*
 * Exposes Calc helpers as extension methods. Each method forwards its arguments unchanged to the
 * Calc method of the same name. Only the type pairs shown exist, such as Ceiling for double and
 * Floor for float. Add an overload here before calling one for another type.
 */
namespace Galsavel.Framework
{
    /// <summary>
    /// Extension forms of the Calc helpers.
    /// </summary>
    public static class NumberExtensions
    {
        public static int Round(this double value)
        {
            return Calc.Round(value);
        }

        public static int Round(this float value)
        {
            return Calc.Round(value);
        }

        public static int Ceiling(this double value)
        {
            return Calc.Ceiling(value);
        }

        public static int Floor(this float value)
        {
            return Calc.Floor(value);
        }

        public static int Clamp(this int value, int min, int max)
        {
            return Calc.Clamp(value, min, max);
        }

        public static double Wrap(this double value, double min, double max)
        {
            return Calc.Wrap(value, min, max);
        }
    }
}
