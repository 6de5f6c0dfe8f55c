using System;
using System.Drawing;
using Microsoft.Xna.Framework;
using Galsavel.Framework;

namespace Galsavel.Framework.Integration
{
    /// <summary>
    /// RGBA colour that converts implicitly to and from both the System.Drawing and XNA colour
    /// types.
    /// </summary>
    public struct Colour : IEquatable<Colour>
    {
        private byte r;
        private byte g;
        private byte b;
        private byte a;

        public Colour(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        #region Equality/Casting

        /// <summary>
        /// Converts the struct to a System.Drawing.Color.
        /// </summary>
        public static implicit operator System.Drawing.Color(Colour col)
        {
            // System.Drawing orders its arguments as alpha first, while XNA takes alpha last.
            return System.Drawing.Color.FromArgb(col.A, col.R, col.G, col.B);
        }

        /// <summary>
        /// Converts the struct to a Microsoft.Xna.Framework.Color.
        /// </summary>
        public static implicit operator Microsoft.Xna.Framework.Color(Colour col)
        {
            return new Microsoft.Xna.Framework.Color(col.R, col.G, col.B, col.A);
        }

        /// <summary>
        /// Converts a System.Drawing.Color to the GalsavelEngine colour struct.
        /// </summary>
        public static implicit operator Colour(System.Drawing.Color col)
        {
            return new Colour(col.R, col.G, col.B, col.A);
        }

        /// <summary>
        /// Converts a Microsoft.Xna.Framework.Color to the GalsavelEngine colour struct.
        /// </summary>
        public static implicit operator Colour(Microsoft.Xna.Framework.Color col)
        {
            return new Colour(col.R, col.G, col.B, col.A);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            Colour? p = obj as Colour?;
            // The obj as Colour? cast yields null for any other type, so that case returns false.
            if ((object)p == null)
                return false;

            return R ==p.Value.R && B == p.Value.B && G == p.Value.G && A == p.Value.A;
        }

        public bool Equals(Colour p)
        {
            // A struct boxed to object is never null, so this check never returns false.
            if ((object)p == null)
                return false;

            return R == p.R && B == p.B && G == p.G && A == p.A;
        }

        public override int GetHashCode()
        {
            // Packs the four channels into one int, red in the low byte and alpha in the high
            // byte, so equal colours hash alike.
            return R | G << 8 | B << 0x10 | A << 0x18;
        }

        /// <summary>
        /// Gets or sets the red component of this Colour struct.
        /// </summary>
        public byte R
        {
            get
            {
                return this.r;
            }
            set
            {
                this.r = value;
            }
        }

        /// <summary>
        /// Gets or sets the green component of this Colour struct.
        /// </summary>
        public byte G
        {
            get
            {
                return this.g;
            }
            set
            {
                this.g = value;
            }
        }

        /// <summary>
        /// Gets or sets the blue component of this Colour struct.
        /// </summary>
        public byte B
        {
            get
            {
                return this.b;
            }
            set
            {
                this.b = value;
            }
        }

        /// <summary>
        /// Gets or sets the alpha component of this Colour struct.
        /// </summary>
        public byte A
        {
            get
            {
                return this.a;
            }
            set
            {
                this.a = value;
            }
        }
        #endregion Equality/Casting

    }
}
