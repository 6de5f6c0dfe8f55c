/*
 * Tests whether every bit of a flag mask is present in a value, for bytes, uints and boxed uints;
 * a zero flag always tests true.
 */
using System;

namespace Galsavel.Framework.BitOps {
    public static class Flags {
        public static bool IsSet(byte val, byte flag) {
            return (val & flag) == flag;
        }

        public static bool IsSet(uint value, uint flag) {
            return (value & flag) == flag;
        }

        public static bool IsSet(object value, object flag) {
            return ((uint)value & (uint)flag) == (uint)flag;
        }
    }
}
