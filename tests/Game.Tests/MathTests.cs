using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // ParticleAminator drives each particle of its emitter from curves over the particle's normalised age; the
    // engine stand-in supplies the curve maths (cubic Hermite between keys) and keeps the particles written back.
    [Collection("EngineLoop")]
    public class MathTests
    {
        [Fact]
        public void ParticleAminator_SetsSizeAndAlphaFromCurvesAtTheParticlesAge()
        {
            GameObject go = new GameObject("particles");
            ParticleEmitter emitter = go.AddComponent<ParticleEmitter>();
            Particle p = new Particle();
            p.startEnergy = 2f;
            p.energy = 0.5f;                                                   // age 0.75
            p.size = 1f;
            emitter.particles = new Particle[] { p };

            ParticleAminator animator = go.AddComponent<ParticleAminator>();
            animator.UpdateSize = true;
            animator.UseSizeCurve = true;
            animator.SizeCurve = AnimationCurve.Linear(0f, 0f, 1f, 4f);
            animator.UpdateColour = true;
            animator.Colour = Color.white;
            animator.UseColorACurve = true;
            animator.ColorACurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));   // flat tangents

            EngineLoop.Step(1f / 30f);

            Particle q = emitter.particles[0];
            Assert.Equal(3f, q.size, 3);                                       // linear: 4 * 0.75
            Assert.Equal(0.15625f, q.color.a, 3);                             // 2t^3 - 3t^2 + 1 at t = 0.75
            Assert.Equal(1f, q.color.r, 3);                                    // no curve: the inspector colour

            Object.Destroy(go);
            EngineLoop.Step(1f / 30f);
        }
    }
}
