/*
 * Keeps the emitters and one oldest-first list of every emitted particle, capped at maxParticles.
 * Update turns total game time into a delta, unlinks particles flagged Dead, advances each emitter
 * and drops emitters that are done and empty. Render2D orders the non-empty emitters, then draws
 * emitter by emitter or particle by particle through one SpriteBatch, restarting it only when
 * texture or blend changes. Particles evicted by the cap are flagged Dead, and the Random is
 * static and shared by all systems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Galsavel.Framework.Xna;
using Galsavel.Framework.Random;

namespace Galsavel.Framework.Xna.Particles {
	public class ParticleSystem {
		#region Fields

		private List<Emitter> emitters;
		private LinkedList<Particle> particles;
		private int maxParticles = 16000;
		/// <summary>
		/// Null until the first Update, which only records the time; emitters first advance on the
		/// second call.
		/// </summary>
		private TimeSpan? lastTime = null;
		private SpriteBatch batch;
		private DepthStencilState defaultDepthState;
		private List<SortedParticle> sortedParticles;

		static System.Random random = new MersenneTwister();

		#endregion

		#region Constructors and destructors

		public ParticleSystem(GraphicsDevice graphicsDevice) {
			particles = new LinkedList<Particle>();
			emitters = new List<Emitter>();
			batch = new SpriteBatch(graphicsDevice);

			// Particles are depth-tested against what is already drawn but write no depth, so they
			// never hide one another through the depth buffer.
			defaultDepthState = new DepthStencilState();
			defaultDepthState.DepthBufferEnable = true;
			defaultDepthState.DepthBufferWriteEnable = false;
			defaultDepthState.DepthBufferFunction = CompareFunction.GreaterEqual;

			this.sortedParticles = new List<SortedParticle>();
		}

		public ParticleSystem(GraphicsDevice graphicsDevice, int maxParticles)
			: this(graphicsDevice) {
			this.maxParticles = maxParticles;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Calculates deltaTime from totalGameTime.
		/// </summary>
		/// <param name="totalGameTime"></param>
		public void Update(TimeSpan totalGameTime) {
			if ( !lastTime.HasValue ) {
				lastTime = totalGameTime;
				return;
			}

			var particle = particles.First;
			// Next is taken before the current node is removed so the walk continues past it.
			while ( particle != null ) {
				var current = particle;
				particle = particle.Next;

				if ( current.Value.Dead ) {
					particles.Remove(current);
				}
			}
			
			// update emitters:
			TimeSpan deltaTime = totalGameTime - lastTime.Value;
			lastTime = totalGameTime;

			// Finished emitters are collected and removed after the loop, since removing from the
			// list during foreach would throw; an emitter still holding particles stays.
			var oldEmitters = new HashSet<Emitter>();
			foreach ( var emitter in emitters ) {
				emitter.Update(deltaTime);

				if ( emitter.Done && emitter.Count == 0 ) {
					oldEmitters.Add(emitter);
				}
			}

			// Remove the emitters that are complete:
			foreach ( var emitter in oldEmitters ) {
				this.Remove(emitter);
			}
		}

		public void Render2D(
			ParticleSortQuality sortQuality, TransformDelegate transformFunc,
			DepthStencilState depthState = null, Effect effect = null) {
			
			// None groups emitters by texture hash, then blend identifier, so equal pairs sit
			// together; Emitter and Particle order by transformed Z, largest first. Empty emitters
			// are never drawn.
			IOrderedEnumerable<Emitter> sortedEmitters;

			// Sort the emitters by whatever method:
			if ( sortQuality == ParticleSortQuality.None ) {
				// With no depth sort, emitters are grouped by texture and blend state so
				// consecutive emitters can share one sprite batch (textures group by identity: they
				// have no order of their own).
				sortedEmitters = emitters.Where(e => e.Count > 0)
					.OrderBy(e => e.Texture.Texture.GetHashCode()).ThenBy(e => e.Blend.GetIdentifier());
			} else if ( sortQuality == ParticleSortQuality.Emitter || sortQuality == ParticleSortQuality.Particle ) {
				sortedEmitters = emitters.Where(e => e.Count > 0)
					.OrderByDescending(e => transformFunc(e.Position).Z);
			} else {
				throw new NotImplementedException("Unrecognized ParticleSortQuality '" + sortQuality.ToStringInvariant() + "'.");
			}

			// Render by particle or emitter, depending on our quality setting:
			if ( sortQuality == ParticleSortQuality.None || sortQuality == ParticleSortQuality.Emitter ) {
				Render2DByEmitter(sortedEmitters, transformFunc, depthState, effect);
			} else {
				Render2DByParticle(sortedEmitters, transformFunc, depthState, effect);
			}
		}

		private void Render2DByParticle(
			IOrderedEnumerable<Emitter> sortedEmitters, TransformDelegate transformFunc,
			DepthStencilState depthState = null, Effect effect = null) {
			
			// Sort all particles by their depth:
			this.sortedParticles.Clear();
			foreach ( var emitter in sortedEmitters ) {
				emitter.Sort2D(transformFunc, this.sortedParticles);
			}
			// Every emitter appends its particles to the one shared list, which is sorted and then
			// walked in reverse, so particles from different emitters interleave by depth.
			this.sortedParticles.Sort();

			// Render the particles:
			Texture2D tex = null;
			int? blend = null;
			var batchBegan = false;
			var ds = depthState ?? defaultDepthState;
			Emitter lastEmitter = null;
			foreach ( var sort in this.sortedParticles.Reversed() ) {
				if ( sort.Emitter != lastEmitter ) {
					var newEmitter = sort.Emitter;
					lastEmitter = newEmitter;
					var newBlendId = newEmitter.Blend.GetIdentifier();
					// A batch restarts only where a new emitter differs in texture (compared by
					// reference) or blend: particles alternating between two emitters sharing both
					// stay in one batch, while differing textures restart it at every switch.
					if ( !blend.HasValue || tex != newEmitter.Texture.Texture || blend.Value != newBlendId ) {
						if ( batchBegan ) {
							batch.End();
						}

						tex = newEmitter.Texture.Texture;
						blend = newBlendId;
						batchBegan = true;

						batch.Begin(
							SpriteSortMode.Deferred,
							newEmitter.Blend,
							null,
							ds,
							null,
							effect
						);
					}
				}

				sort.Emitter.RenderParticle2D(batch, sort.Particle, sort.Transformed);
			}

			// No batch is begun when there are no particles, so End runs only after a Begin.
			if ( batchBegan ) {
				batch.End();
			}
		}

		private void Render2DByEmitter(
			IOrderedEnumerable<Emitter> sortedEmitters, TransformDelegate transformFunc,
			DepthStencilState depthState = null, Effect effect = null) {
			
			// Render the particles:
			Texture2D tex = null;
			int? blend = null;
			var batchBegan = false;
			var ds = depthState ?? defaultDepthState;
			foreach ( var emitter in sortedEmitters ) {
				var newBlendId = emitter.Blend.GetIdentifier();
				// The same batching rule as the per-particle path, applied once per emitter.
				if ( !blend.HasValue || tex != emitter.Texture.Texture || blend.Value != newBlendId ) {
					if ( batchBegan ) {
						batch.End();
					}

					tex = emitter.Texture.Texture;
					blend = newBlendId;
					batchBegan = true;

					batch.Begin(
						SpriteSortMode.Deferred,
						emitter.Blend,
						null,
						ds,
						null,
						effect
					);
				}

				emitter.Render2D(transformFunc, batch);
			}

			if ( batchBegan ) {
				batch.End();
			}
		}

		public void Add(Emitter emitter) {
			this.emitters.Add(emitter);
		}

		/// <summary>
		/// The emitter's particles stay in the capped list until they are flagged Dead or evicted.
		/// </summary>
		public void Remove(Emitter emitter) {
			this.emitters.Remove(emitter);

			// We should not remove the particles, because they might still
			// be referenced in the static system.
		}

		/// <summary>
		/// Called by particle emitters to notify this renderer that a new
		/// particle has been emitted.
		/// </summary>
		/// <param name="particle"></param>
		public void ParticleEmitted(Particle particle) {
			// The newest particle goes last and the cap evicts from the front: with a cap of 3 and
			// 3 held, a fourth emission flags the first Dead and drops it, leaving 3.
			this.particles.AddLast(particle);

			// Dead-mark 
			while ( this.particles.First != null && this.particles.Count > this.maxParticles ) {
				Particle oldest = this.particles.First.Value;
				oldest.Dead = true;
				this.particles.RemoveFirst();
			}
		}

		/// <summary>
		/// Particles are unlinked here without being flagged Dead.
		/// </summary>
		public void Clear() {
			this.emitters.Clear();
			this.particles.Clear();
		}

		#endregion

		#region Properties

		public List<Emitter> Emitters {
			get { return this.emitters; }
		}

		public int MaxParticles {
			get { return this.maxParticles; }
			set {
				this.maxParticles = value;

				// Lowering the cap evicts the oldest particles at once; the null check ends the
				// loop on an empty list when the cap is negative.
				while ( this.particles.First != null && this.particles.Count > this.maxParticles ) {
					Particle oldest = this.particles.First.Value;
					oldest.Dead = true;
					this.particles.RemoveFirst();
				}
			}
		}

		public static System.Random Random {
			get { return random; }
			set { random = value; }
		}

		#endregion
	}
}
