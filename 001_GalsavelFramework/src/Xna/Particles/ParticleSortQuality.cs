namespace Galsavel.Framework.Xna.Particles {
	/// <summary>
	/// How ParticleSystem.Render2D orders what it draws: not at all (grouped by texture and
	/// blend), by emitter depth, or by the depth of every particle.
	/// </summary>
	public enum ParticleSortQuality {
		None,
		Emitter,
		Particle
	}
}
