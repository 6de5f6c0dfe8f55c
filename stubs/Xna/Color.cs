// Stands in for XNA 4.0's Microsoft.Xna.Framework.Color (packed RGBA, R in the low byte).
using System;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        private uint packedValue;

        public Color(int r, int g, int b)
            : this(r, g, b, 255)
        {
        }

        public Color(int r, int g, int b, int alpha)
        {
            packedValue = Pack(ClampToByte(r), ClampToByte(g), ClampToByte(b), ClampToByte(alpha));
        }

        public Color(float r, float g, float b, float alpha)
        {
            packedValue = Pack(FloatToByte(r), FloatToByte(g), FloatToByte(b), FloatToByte(alpha));
        }

        public byte R { get { return (byte)packedValue; } set { packedValue = (packedValue & 0xFFFFFF00) | value; } }

        public byte G { get { return (byte)(packedValue >> 8); } set { packedValue = (packedValue & 0xFFFF00FF) | ((uint)value << 8); } }

        public byte B { get { return (byte)(packedValue >> 16); } set { packedValue = (packedValue & 0xFF00FFFF) | ((uint)value << 16); } }

        public byte A { get { return (byte)(packedValue >> 24); } set { packedValue = (packedValue & 0x00FFFFFF) | ((uint)value << 24); } }

        public static Color Black { get { return new Color(0, 0, 0, 255); } }

        public static Color Gray { get { return new Color(128, 128, 128, 255); } }

        public static Color Transparent { get { return new Color(0, 0, 0, 0); } }

        public static Color White { get { return new Color(255, 255, 255, 255); } }

        public static Color operator *(Color value, float scale)
        {
            return new Color((int)(value.R * scale), (int)(value.G * scale), (int)(value.B * scale), (int)(value.A * scale));
        }

        public static bool operator ==(Color a, Color b)
        {
            return a.packedValue == b.packedValue;
        }

        public static bool operator !=(Color a, Color b)
        {
            return a.packedValue != b.packedValue;
        }

        public bool Equals(Color other)
        {
            return packedValue == other.packedValue;
        }

        public override bool Equals(object obj)
        {
            return obj is Color && Equals((Color)obj);
        }

        public override int GetHashCode()
        {
            return packedValue.GetHashCode();
        }

        public override string ToString()
        {
            return "{R:" + R + " G:" + G + " B:" + B + " A:" + A + "}";
        }

        private static uint Pack(int r, int g, int b, int a)
        {
            return (uint)r | ((uint)g << 8) | ((uint)b << 16) | ((uint)a << 24);
        }

        private static int ClampToByte(int value)
        {
            return value < 0 ? 0 : (value > 255 ? 255 : value);
        }

        private static int FloatToByte(float value)
        {
            return ClampToByte((int)Math.Round(value * 255f));
        }
    }
}
