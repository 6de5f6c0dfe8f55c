/*
 * Turns primitive values and strings into byte arrays and back in a requested byte order.
 * GetBytes<T> boxes the value, picks a BitConverter call by its runtime type and reverses the
 * bytes when the machine's order differs. ToValue<T> mirrors this by type: it copies each field
 * through Ordered before decoding and advances an index the caller holds. Strings ignore the
 * requested order, since their length prefix is always little-endian in both directions.
 */
using System;
using System.Text;

namespace Galsavel.Framework
{
    /// <summary>
    /// Converts values to and from bytes in a chosen byte order. Supported are the primitive types
    /// (bool, char, the integer types, float, double) and strings; a string is a four-byte
    /// little-endian length followed by its UTF-8 bytes.
    /// </summary>
    public static class BinConverter
    {
        public static byte[] GetBytes(string s)
        {
            // The prefix counts UTF-8 bytes, not characters, so a non-ASCII character adds more
            // than one to the length.
            var text = Encoding.UTF8.GetBytes(s);
            var bytes = new byte[text.Length + 4];

            // Goes through GetBytes<int> with the default Little order, so the prefix is
            // little-endian on any machine; for "ab" the result is 6 bytes: 02 00 00 00, then the
            // two text bytes.
            WriteBytes(bytes, 0, text.Length);
            Buffer.BlockCopy(text, 0, bytes, 4, text.Length);

            return bytes;
        }

        /// <summary>
        /// The value's bytes in the given order, or null when T is not supported.
        /// </summary>
        public static byte[] GetBytes<T>(T value, Endian endian)
        {
            // Boxing the generic value lets the runtime type tests below pick the matching
            // BitConverter overload.
            object v = value;
            byte[] bytes;

            // A string returns before the byte-order step, so the endian argument has no effect on
            // it.
            if (v is string)
                return GetBytes((string)v);
            else if (v is bool)
                bytes = BitConverter.GetBytes((bool)v);
            else if (v is byte)
                bytes = new byte[] { (byte)v };
            else if (v is sbyte)
                bytes = new byte[] { (byte)(sbyte)v };
            else if (v is char)
                bytes = BitConverter.GetBytes((char)v);
            else if (v is short)
                bytes = BitConverter.GetBytes((short)v);
            else if (v is ushort)
                bytes = BitConverter.GetBytes((ushort)v);
            else if (v is int)
                bytes = BitConverter.GetBytes((int)v);
            else if (v is uint)
                bytes = BitConverter.GetBytes((uint)v);
            else if (v is long)
                bytes = BitConverter.GetBytes((long)v);
            else if (v is ulong)
                bytes = BitConverter.GetBytes((ulong)v);
            else if (v is float)
                bytes = BitConverter.GetBytes((float)v);
            else if (v is double)
                bytes = BitConverter.GetBytes((double)v);
            else
                return null;

            // Reverses only when the machine's order differs from the requested one; int 1 asked
            // for Big on a little-endian machine turns 01 00 00 00 into 00 00 00 01.
            if (BitConverter.IsLittleEndian != (endian == Endian.Little))
                Array.Reverse(bytes);

            return bytes;
        }

        /// <summary>
        /// Writes the value's bytes into buffer at index (little-endian unless told otherwise).
        /// </summary>
        public static void WriteBytes<T>(byte[] buffer, int index, T value, Endian endian = Endian.Little)
        {
            var bytes = GetBytes<T>(value, endian);

            // GetBytes<T> signals an unsupported type with null, which this method turns into an
            // exception.
            if (bytes == null)
                throw new NotSupportedException("Cannot convert type '" + typeof(T).Name + "' to binary.");

            // The whole value is written at index, so buffer needs bytes.Length free bytes from
            // there or BlockCopy throws.
            Buffer.BlockCopy(bytes, 0, buffer, index, bytes.Length);
        }

        public static int ToInt32(byte[] data, int startIndex, Endian endian)
        {
            return BitConverter.ToInt32(Ordered(data, startIndex, 4, endian), 0);
        }

        /// <summary>
        /// Reads a T at startIndex and moves startIndex past it; for an unsupported T, sets
        /// unimplemented and returns the default.
        /// </summary>
        public static T ToValue<T>(byte[] data, ref int startIndex, ref bool unimplemented, Endian endian)
        {
            var type = typeof(T);
            object value;
            int size;

            if (type == typeof(string))
            {
                // The length prefix is read little-endian whatever endian says, matching how
                // GetBytes(string) writes it.
                size = ToInt32(data, startIndex, Endian.Little);
                value = Encoding.UTF8.GetString(data, startIndex + 4, size);
                // Adds the four prefix bytes so startIndex ends up just past the text.
                size += 4;
            }
            else if (type == typeof(byte))
            {
                // Single bytes have no order to fix, so they are read directly without Ordered.
                value = data[startIndex];
                size = 1;
            }
            else if (type == typeof(sbyte))
            {
                value = (sbyte)data[startIndex];
                size = 1;
            }
            else if (type == typeof(bool))
            {
                // One byte is read, and any non-zero value decodes as true.
                value = BitConverter.ToBoolean(data, startIndex);
                size = 1;
            }
            else if (type == typeof(char))
                value = BitConverter.ToChar(Ordered(data, startIndex, size = 2, endian), 0);
            else if (type == typeof(short))
                value = BitConverter.ToInt16(Ordered(data, startIndex, size = 2, endian), 0);
            else if (type == typeof(ushort))
                value = BitConverter.ToUInt16(Ordered(data, startIndex, size = 2, endian), 0);
            else if (type == typeof(int))
                value = BitConverter.ToInt32(Ordered(data, startIndex, size = 4, endian), 0);
            else if (type == typeof(uint))
                value = BitConverter.ToUInt32(Ordered(data, startIndex, size = 4, endian), 0);
            else if (type == typeof(long))
                value = BitConverter.ToInt64(Ordered(data, startIndex, size = 8, endian), 0);
            else if (type == typeof(ulong))
                value = BitConverter.ToUInt64(Ordered(data, startIndex, size = 8, endian), 0);
            else if (type == typeof(float))
                value = BitConverter.ToSingle(Ordered(data, startIndex, size = 4, endian), 0);
            else if (type == typeof(double))
                value = BitConverter.ToDouble(Ordered(data, startIndex, size = 8, endian), 0);
            else
            {
                // The flag is only ever set, never cleared, and startIndex is left unchanged, so a
                // caller can read several values and check the flag once at the end.
                unimplemented = true;
                return default(T);
            }

            // Advancing by size lets consecutive calls walk a buffer field by field.
            startIndex += size;
            return (T)value;
        }

        /// <summary>
        /// A copy of the bytes in this machine's order.
        /// </summary>
        static byte[] Ordered(byte[] data, int startIndex, int count, Endian endian)
        {
            // Working on a copy means the reversal below never changes the caller's data.
            var bytes = new byte[count];
            Buffer.BlockCopy(data, startIndex, bytes, 0, count);

            if (BitConverter.IsLittleEndian != (endian == Endian.Little))
                Array.Reverse(bytes);

            return bytes;
        }
    }
}
