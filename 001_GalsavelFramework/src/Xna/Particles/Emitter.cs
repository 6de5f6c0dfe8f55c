using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Galsavel.Framework.Xna.Particles {
	/// <summary>
	/// Emits a particle every EmitInterval until Done is set, and moves and updates its live
	/// particles; dead ones are dropped. Each emitted particle is reported to the ParticleSystem.
	/// </summary>
	public class Emitter {

		ParticleSystem manager;
		List<Particle> particles = new List<Particle>();
		TimeSpan sinceEmit = TimeSpan.Zero;

		public Emitter(ParticleSystem manager, Vector3D position, SourceTexture texture, BlendState blend) {
			this.manager = manager;
			Position = position;
			Texture = texture;
			Blend = blend;
			EmitInterval = TimeSpan.FromSeconds(0.1d);
			Color = Color.White;
			Alpha = 1f;
			Size = 1f;
		}

		public void Update(TimeSpan deltaTime) {
			float seconds = (float)deltaTime.TotalSeconds;
			for ( int i = particles.Count - 1; i >= 0; i-- ) {
				Particle p = particles[i];
				if ( !p.Dead ) {
					p.Position = new Vector3D(p.Position.X + p.Velocity.X * seconds,
						p.Position.Y + p.Velocity.Y * seconds, p.Position.Z + p.Velocity.Z * seconds);
					UpdateParticle(p, deltaTime);
				}
				if ( p.Dead )
					particles.RemoveAt(i);
			}

			if ( Done || EmitInterval <= TimeSpan.Zero )
				return;
			sinceEmit += deltaTime;
			while ( sinceEmit >= EmitInterval ) {
				sinceEmit -= EmitInterval;
				EmitParticle();
			}
		}

		/// <summary>
		/// By default a particle lives one second.
		/// </summary>
		protected virtual void UpdateParticle(Particle particle, TimeSpan elapsed) {
			particle.Energy -= (float)elapsed.TotalSeconds;
			if ( particle.Energy <= 0f )
				particle.Dead = true;
		}

		public virtual Particle EmitParticle() {
			Particle p = new Particle();
			p.Position = Position;
			p.Color = Color * Alpha;
			p.Size = Size;
			particles.Add(p);
			manager.ParticleEmitted(p);
			return p;
		}

		public void Sort2D(TransformDelegate transform, List<SortedParticle> list) {
			foreach ( Particle p in particles ) {
				if ( !p.Dead )
					list.Add(new SortedParticle(this, p, transform(p.Position)));
			}
		}

		/// <summary>
		/// Draws the particle's texture centred on the projected position, rotated and scaled,
		/// at the projected depth.
		/// </summary>
		public void RenderParticle2D(SpriteBatch batch, Particle p, Vector3 transformed) {
			Texture.Draw(batch, new Vector2(transformed.X, transformed.Y), null, p.Color, p.Rotation,
				new Vector2(Texture.Width / 2f, Texture.Height / 2f), p.Size, SpriteEffects.None,
				Calc.Clamp(transformed.Z, 0f, 1f));
		}

		public void Render2D(TransformDelegate transform, SpriteBatch batch) {
			foreach ( Particle p in particles ) {
				if ( !p.Dead )
					RenderParticle2D(batch, p, transform(p.Position));
			}
		}

		public Vector3D Position { get; set; }
		public SourceTexture Texture { get; private set; }
		public BlendState Blend { get; private set; }
		public TimeSpan EmitInterval { get; set; }
		public Color Color { get; set; }
		public float Alpha { get; set; }
		public float Size { get; set; }

		/// <summary>
		/// Set to stop emitting; the ParticleSystem drops the emitter once its particles are gone.
		/// </summary>
		public bool Done { get; set; }

		/// <summary>
		/// Live particles.
		/// </summary>
		public int Count {
			get { return particles.Count; }
		}

		protected System.Random Random {
			get { return ParticleSystem.Random; }
		}
	}
}
