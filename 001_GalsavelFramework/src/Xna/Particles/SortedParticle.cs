using System;
using Microsoft.Xna.Framework;

namespace Galsavel.Framework.Xna.Particles {
	/// <summary>
	/// A particle with its projected position, ordered by depth (Transformed.Z).
	/// </summary>
	public class SortedParticle : IComparable<SortedParticle> {
		public Emitter Emitter;
		public Particle Particle;
		public Vector3 Transformed;

		public SortedParticle(Emitter emitter, Particle particle, Vector3 transformed) {
			Emitter = emitter;
			Particle = particle;
			Transformed = transformed;
		}

		public int CompareTo(SortedParticle other) {
			return Transformed.Z.CompareTo(other.Transformed.Z);
		}
	}
}
