/*
 * Integer 2D vector that converts to and from several point and vector types. It adds, subtracts
 * and negates per component, compares by value, and reads and writes itself as XML. Conversions
 * from floating-point vectors and from Vector3 cast each component to int, which truncates toward
 * zero and drops Z. Conversions with Point and System.Drawing.Point are implicit both ways, as is
 * the one to Vector2D.
 */
using System;
using Microsoft.Xna.Framework;
using System.Globalization;
using Galsavel.Framework.Xml;
using System.Xml.Linq;

namespace Galsavel.Framework.Xna
{
	public struct Vector2I : IEquatable<Vector2I>, IXSerializable<Vector2I>
	{
		public int X;
		public int Y;

		public Vector2I(int x, int y)
		{
			X = x;
			Y = y;
		}

		/// <summary>
		/// Casting truncates, so (2.9, -1.7) becomes (2, -1).
		/// </summary>
		public Vector2I(Vector2 vector)
		{
			X = (int)vector.X;
			Y = (int)vector.Y;
		}

		public Vector2I(Vector3 vector)
		{
			X = (int)vector.X;
			Y = (int)vector.Y;
		}

		public static explicit operator Vector2(Vector2I v)
		{
			return new Vector2(v.X, v.Y);
		}

		public static implicit operator Vector2D(Vector2I v)
		{
			return new Vector2D(v.X, v.Y);
		}

		public static explicit operator Vector2I(Vector2 v)
		{
			return new Vector2I((int)v.X, (int)v.Y);
		}

		public static implicit operator Point(Vector2I v)
		{
			return new Point(v.X, v.Y);
		}

		public static implicit operator Vector2I(Point v)
		{
			return new Vector2I(v.X, v.Y);
		}

		public static implicit operator System.Drawing.Point(Vector2I v)
		{
			return new System.Drawing.Point(v.X, v.Y);
		}

		public static implicit operator Vector2I(System.Drawing.Point v)
		{
			return new Vector2I(v.X, v.Y);
		}

		public override bool Equals(object obj)
		{
			if (Object.ReferenceEquals(obj, null))
				return false;

			// Any other boxed type yields null here, so comparing with a non-Vector2I returns
			// false.
			Vector2I? p = obj as Vector2I?;

			if (p == null)
				return false;

			return this.X == p.Value.X && this.Y == p.Value.Y;
		}

		public bool Equals(Vector2I p)
		{
			if (Object.ReferenceEquals(p, null))
				return false;

			return this.X == p.X && this.Y == p.Y;
		}

		public static bool operator ==(Vector2I a, Vector2I b)
		{
			if (Object.ReferenceEquals(a, b))
				return true;

			if (Object.ReferenceEquals(a, null) || Object.ReferenceEquals(b, null))
				return false;

			return a.X == b.X && a.Y == b.Y;
		}

		public static bool operator !=(Vector2I a, Vector2I b)
		{
			return !(a == b);
		}


		public static void Add(ref Vector2I v1, ref Vector2I v2, out Vector2I result)
		{
			// Sums are plain int additions, so unless the code is built with overflow checking,
			// int.MaxValue + 1 wraps to int.MinValue.
			result = new Vector2I(v1.X + v2.X, v1.Y + v2.Y);
		}

		/// <summary>
		/// Adds two vectors.
		/// </summary>
		/// <param name="v1">Source <see cref="Vector2I"/> on the left of the add sign.</param>
		/// <param name="v2">Source <see cref="Vector2I"/> on the right of the add sign.</param>
		/// <returns>Sum of the vectors.</returns>
		public static Vector2I Add(Vector2I v1, Vector2I v2)
		{
			return new Vector2I(v1.X + v2.X, v1.Y + v2.Y);
		}

		/// <summary>
		/// Inverts values in the specified <see cref="Vector2I"/>.
		/// </summary>
		/// <param name="value">Source <see cref="Vector2I"/>.</param>
		/// <param name="result">Result of the inversion.</param>
		public static void Negate(ref Vector2I value, out Vector2I result)
		{
			result = new Vector2I();
			result.X = -value.X;
			result.Y = -value.Y;
		}

		/// <summary>
		/// Inverts values in the specified <see cref="Vector2I"/>.
		/// </summary>
		/// <param name="value">Source <see cref="Vector2I"/>.</param>
		/// <returns>Result of the inversion.</returns>
		public static Vector2I Negate(Vector2I value)
		{
			Vector2I result = new Vector2I();
			result.X = -value.X;
			result.Y = -value.Y;
			return result;
		}

		public static Vector2I operator +(Vector2I v1, Vector2I v2)
		{
			Vector2I result = new Vector2I();
			result.X = v1.X + v2.X;
			result.Y = v1.Y + v2.Y;
			return result;
		}

		public static Vector2I operator -(Vector2I value)
		{
			Vector2I result = new Vector2I();
			result.X = -value.X;
			result.Y = -value.Y;
			return result;
		}

		public static Vector2I operator -(Vector2I v1, Vector2I v2)
		{
			Vector2I result = new Vector2I();
			result.X = v1.X - v2.X;
			result.Y = v1.Y - v2.Y;
			return result;
		}

		public override int GetHashCode()
		{
			// Equal vectors give equal hashes, but distinct ones can collide: (3, 5) and (5, 3)
			// both give 6, and every (n, n) gives 0.
			return X ^ Y;
		}

		public override string ToString()
		{
			CultureInfo currentCulture = CultureInfo.CurrentCulture;
			// Doubled braces are literal, so (3, -2) prints as {X:3 Y:-2}, with digits formatted
			// in the current culture.
			return string.Format(currentCulture, "{{X:{0} Y:{1}}}", new object[] { this.X.ToString(currentCulture), this.Y.ToString(currentCulture) });
		}

		/// <summary>
		/// Writes a Vector2I element with attributes such as x="3" and y="-2", and adds a name
		/// attribute only for a non-empty name.
		/// </summary>
		public XElement ToXml(string name = null)
		{
			var xml = new XElement("Vector2I",
				new XAttribute("x", X),
				new XAttribute("y", Y));

			if (!String.IsNullOrEmpty(name))
				xml.Add(new XAttribute("name", name));

			return xml;
		}

		/// <summary>
		/// Overwrites only the components whose attributes exist and returns a copy of the result.
		/// Because this is a struct, calling it on a copy such as a property value leaves the
		/// original unchanged, so use the return value.
		/// </summary>
		public Vector2I FromXml(XElement xml)
		{
			if (xml.Attribute("x") != null)
				X = xml.AttributeToInt("x", X);

			if (xml.Attribute("y") != null)
				Y = xml.AttributeToInt("y", Y);

			return this;
		}


		/// <summary>
		/// Returns the same result as FromXml, boxed as object.
		/// </summary>
		public object FillFromXml(XElement xml)
		{
			return this.FromXml(xml);
		}
	}
}
