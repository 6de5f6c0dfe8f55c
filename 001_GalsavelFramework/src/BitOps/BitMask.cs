using System;

namespace Galsavel.Framework.BitOps {
    /// <summary>
    /// Write side of Flags: sets or clears the bits of a flag, leaving the other bits untouched.
    /// </summary>
    public static class BitMask {
        public static void Set(ref byte value, byte flag, bool set) {
            if (set)
                Set(ref value, flag);
            else
                Unset(ref value, flag);
        }

        public static void Set(ref byte value, byte flag) {
            value = (byte)(value | flag);
        }

        public static void Unset(ref byte value, byte flag) {
            value = (byte)(value & ~flag);
        }

        public static void Set(ref uint value, uint flag) {
            value |= flag;
        }

        public static void Unset(ref uint value, uint flag) {
            value &= ~flag;
        }
    }
}
