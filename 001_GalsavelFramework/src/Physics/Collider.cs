/*
 * A shape placed at a position, with a Solver assigned from outside; Equals, == and != all treat
 * two colliders as equal when they hold the same shape reference and the same position, ignoring
 * Solver.
 */
using System;
using Microsoft.Xna.Framework;

namespace Galsavel.Framework.Physics
{
	public class Collider : IEquatable<Collider>
	{
		private IShape shape;
		private Solver solver;
		private Vector3 position;

		public Collider(IShape shape, Vector3 position)
		{
			this.shape = shape;
			this.position = position;
		}
		
		public override bool Equals(object obj)
		{
			if(obj == null)
				return false;
			
			Collider c = obj as Collider;
			// Casting to object makes this a plain reference null check rather than a call into
			// the overloaded == operator.
			if((object)c == null)
				return false;
			
			return shape == c.shape && position == c.position;
		}
		
		public bool Equals(Collider collider)
		{
			if((object)collider == null)
				return false;
			
			return shape == collider.shape && position == collider.position;
		}
		
		public static bool operator ==(Collider a, Collider b)
		{
			if(Object.ReferenceEquals(a, b))
				return true;
			
			if((object)a == null || (object)b == null)
				return false;
			
			return a.shape == b.shape && a.position == b.position;
		}
		
		public static bool operator !=(Collider a, Collider b)
		{
			return !(a == b);
		}
		
		/// <summary>
		/// Hashing only the shape gives equal colliders the same hash and leaves the hash unchanged
		/// when Position moves.
		/// </summary>
		public override int GetHashCode()
		{
			return shape.GetHashCode();
		}
		
		public IShape Shape { get { return shape; } }
		public Solver Solver { get { return solver; } set { solver = value; } }
		public Vector3 Position { get { return position; } set { position = value; } }
	}
}
