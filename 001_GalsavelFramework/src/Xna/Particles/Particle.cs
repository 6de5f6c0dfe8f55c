using Microsoft.Xna.Framework;

namespace Galsavel.Framework.Xna.Particles {
	/// <summary>
	/// One particle: its emitter moves it by Velocity (world units per second) and spends its
	/// Energy (1 when emitted); it is drawn at Size times its texture's size.
	/// </summary>
	public class Particle {
		public Vector3D Position;
		public Vector3 Velocity;
		public float Energy = 1f;
		public float Rotation;
		public Color Color = Color.White;
		public float Size = 1f;
		public bool Dead;
	}
}
