/*
 * Emits smoke puffs every 0.016 seconds, each with a random spin and a mostly upward drift. Each
 * update drains energy, turns the particle, damps its horizontal speed and shapes its color and
 * size from its age. A particle is marked dead once its energy is spent.
 */
using System;
using Galsavel.Framework.Easing;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Galsavel.Framework.Xna.Particles
{
    public class SmokeEmitter : Emitter
    {
        EasingFormula alphaEaseIn;
        EasingFormula alphaEaseOut;
        
        public SmokeEmitter(ParticleSystem manager, Vector3D position, SourceTexture texture)
            : base(manager, position, texture, BlendState.AlphaBlend)
        {
            EmitInterval = TimeSpan.FromSeconds(0.016d);
            alphaEaseIn = new CubicEase(EaseMode.Out);
            alphaEaseOut = new QuadraticEase(EaseMode.In);
        }

        protected override void UpdateParticle(Particle particle, TimeSpan elapsed)
        {
            // Energy drops by half the elapsed seconds, so a particle at energy 1 lasts about two
            // seconds.
            particle.Energy -= Calc.Clamp((float)elapsed.TotalSeconds / 2f, 0f, 1f);
            particle.Rotation += (float)elapsed.TotalSeconds / 2f;
            // Horizontal velocity moves toward zero by the elapsed fraction, about 1.7% per frame
            // at 60 frames a second.
            particle.Velocity.X = Calc.Lerp(particle.Velocity.X, 0f, (float)elapsed.TotalSeconds);
            particle.Velocity.Z = Calc.Lerp(particle.Velocity.Z, 0f, (float)elapsed.TotalSeconds);

            // Age a runs from 0 to 1. The first 20% ramps t up with the cubic ease, for example a
            // 0.1 eases 0.5. The rest ramps it down with the quadratic ease, for example a 0.6
            // gives 1 minus the ease of 0.5.
            float a = 1f - particle.Energy;
            float t;
            if (a < 0.2f)
                t = alphaEaseIn.EaseF(a / 0.2f);
            else
                t = 1f - alphaEaseOut.EaseF((a - 0.2f) / 0.8f);
            
            particle.Color = Color * t * Alpha;
            particle.Size = Size * t;

            if (particle.Energy <= 0f)
            {
                particle.Dead = true;
            }
        }

        public override Particle EmitParticle()
        {
            Particle p = base.EmitParticle();
            p.Rotation = (float)Random.NextDouble() * MathHelper.TwoPi;
            // X and Z start in [-0.5, 0.5) and Y in [0.66, 0.99), so smoke rises and spreads.
            p.Velocity = new Vector3((float)Random.NextDouble() - 0.5f, 0.66f + (float)Random.NextDouble() * 0.33f, (float)Random.NextDouble() - 0.5f);
            return p;
        }
    }
}
