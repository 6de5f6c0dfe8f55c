/*
 * Drives ParticleSystem with emitters on the MediaContent graphics device and reads the recorded
 * sprite batches to check the emission rate, depth order, the capacity limit and the removal of
 * finished emitters. Update takes an absolute time, and the counts show that the first call only
 * sets the start. Render2D maps each particle to the screen with the Project function given here,
 * and sorts by particle, by emitter or not at all.
 */
using System;
using System.Linq;
using Galsavel.Framework.Xna;
using Galsavel.Framework.Xna.Particles;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Galsavel.Framework.Tests.Media
{
    public class ParticleTests
    {
        // World to screen: x as it is, height up the screen; depth is z moved into 0..1.
        static Vector3 Project(Vector3D p)
        {
            // Negating Y turns greater height into a smaller screen y, which is why rising smoke
            // draws at negative y.
            return new Vector3((float)p.X, (float)-p.Y, (float)p.Z + 0.5f);
        }

        // X7
        [Fact]
        public void SmokeRisesIsDrawnFarthestFirstAndRetires()
        {
            using (var media = new MediaContent())
            {
                var system = new ParticleSystem(media.GraphicsDevice);
                var smoke = new SmokeEmitter(system, new Vector3D(0, 0, 0), new SourceTexture(media.GraphicsDevice, 4, 4));
                system.Add(smoke);

                system.Update(TimeSpan.FromSeconds(1));
                system.Update(TimeSpan.FromSeconds(1.1));
                // One every 0.016 s.
                Assert.Equal(6, smoke.Count);
                system.Update(TimeSpan.FromSeconds(1.2));
                // Another 0.1 s adds 6 more.
                Assert.Equal(12, smoke.Count);

                smoke.Done = true;
                system.Update(TimeSpan.FromSeconds(1.7));
                // Done stops new emission, and the 12 particles are still alive half a second
                // later.
                Assert.Equal(12, smoke.Count);
                system.Render2D(ParticleSortQuality.Particle, Project);
                var batch = media.GraphicsDevice.SpriteBatches.Single();
                // The smoke is drawn in a single batch with alpha blending.
                Assert.Same(BlendState.AlphaBlend, batch.BlendState);
                Assert.Equal(12, batch.Draws.Count);
                Assert.All(batch.Draws, d => Assert.True(d.Position.Y < 0));
                var depths = batch.Draws.Select(d => d.LayerDepth).ToArray();
                // Descending layer depth puts the farthest particle first, and more than one
                // distinct depth shows the particles spread out in z.
                Assert.Equal(depths.OrderByDescending(z => z), depths);
                Assert.True(depths.Distinct().Count() > 1);

                system.Update(TimeSpan.FromSeconds(5));
                Assert.Equal(0, smoke.Count);
                // By 5 s every particle has died, and the finished emitter with no particles has
                // been removed from the system.
                Assert.Empty(system.Emitters);
            }
        }

        [Fact]
        public void AFullSystemKillsItsOldestParticle()
        {
            using (var media = new MediaContent())
            {
                // The second argument limits the system to 3 particles.
                var system = new ParticleSystem(media.GraphicsDevice, 3);
                var emitter = new Emitter(system, new Vector3D(0, 0, 0), new SourceTexture(media.GraphicsDevice, 4, 4), BlendState.AlphaBlend);
                system.Add(emitter);

                Particle first = emitter.EmitParticle();
                emitter.EmitParticle();
                emitter.EmitParticle();
                Assert.False(first.Dead);
                emitter.EmitParticle();

                // A fourth emission into the full system kills the oldest particle instead of
                // being refused.
                Assert.True(first.Dead);
                system.Update(TimeSpan.Zero);
                system.Update(TimeSpan.FromSeconds(0.01));
                // After the updates drop the dead particle, the three live ones remain.
                Assert.Equal(3, emitter.Count);
            }
        }

        [Fact]
        public void EmitterSortDrawsTheFarthestEmitterFirst()
        {
            using (var media = new MediaContent())
            {
                var system = new ParticleSystem(media.GraphicsDevice);
                var near = new Emitter(system, new Vector3D(0, 0, -0.3), new SourceTexture(media.GraphicsDevice, 4, 4), BlendState.AlphaBlend);
                // Project maps z -0.3 and 0.3 to depths 0.2 and 0.8, and the far emitter's x of 5
                // makes its draw easy to tell apart.
                var far = new Emitter(system, new Vector3D(5, 0, 0.3), new SourceTexture(media.GraphicsDevice, 4, 4), BlendState.AlphaBlend);
                system.Add(near);
                system.Add(far);
                near.EmitParticle();
                far.EmitParticle();

                system.Render2D(ParticleSortQuality.Emitter, Project);

                var draws = media.GraphicsDevice.SpriteBatches.SelectMany(b => b.Draws).ToArray();
                Assert.Equal(new[] { far.Texture.Texture, near.Texture.Texture }, draws.Select(d => d.Texture));
                // Emitter sorting draws the far emitter's texture first, at x 5.
                Assert.Equal(new[] { 5f, 0f }, draws.Select(d => d.Position.X));

                // Unsorted, emitters are grouped by texture; each is still drawn.
                media.GraphicsDevice.Present();
                system.Render2D(ParticleSortQuality.None, Project);
                // Only two draws are recorded after Present, so the earlier draws were not kept.
                Assert.Equal(2, media.GraphicsDevice.SpriteBatches.SelectMany(b => b.Draws).Count());
            }
        }
    }
}
