/*
 * Overrides legacy ParticleEmitter particles each LateUpdate, also in the editor: it copies the
 * particle array, sets velocity, colour and size from fixed Inspector values or from curves, then
 * writes the array back. Curves are sampled at each particle's normalized age, and the method
 * returns early unless UpdateColour, UpdateSize, UpdateVelocity or UseScaleCurve is set.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleEmitter))]
[ExecuteInEditMode]
public class ParticleAminator : MonoBehaviour
{
    private ParticleEmitter m_emitter;

    public Vector3 LocalVelocity;

    public float Size;

    public Color Colour;

    public bool UpdateColour;

    public bool UpdateSize;

    public bool UpdateVelocity;
    public bool UseSizeCurve;
    public AnimationCurve SizeCurve;
    public bool UseScaleCurve;
    public AnimationCurve ScaleCurve;
    public bool UseVelocityXCurve;
    public AnimationCurve VelocityXCurve;
    public bool UseVelocityYCurve;
    public AnimationCurve VelocityYCurve;
    public bool UseVelocityZCurve;
    public AnimationCurve VelocityZCurve;
    public bool UseColorRCurve;
    public AnimationCurve ColorRCurve;
    public bool UseColorGCurve;
    public AnimationCurve ColorGCurve;
    public bool UseColorBCurve;
    public AnimationCurve ColorBCurve;
    public bool UseColorACurve;
    public AnimationCurve ColorACurve;

    void Start()
    {
        m_emitter = GetComponent<ParticleEmitter>();
    }

    void Update()
    {
    }

    void LateUpdate()
    {
        if (!UpdateColour && !UpdateSize && !UpdateVelocity && !UseScaleCurve)
        {
            return;
        }


        Particle[] array = m_emitter.particles;

        // Working copies taken once per frame: a component set by a curve carries over to later
        // particles, but that curve is evaluated again for each particle, so components without a
        // curve keep the Inspector value.
        var localVelocity = LocalVelocity;
        var colour = Colour;
        var size = Size;
        var useCurve = UseVelocityXCurve
                    || UseVelocityYCurve
                    || UseVelocityZCurve
                    || UseSizeCurve
                    || UseColorACurve
                    || UseColorBCurve
                    || UseColorGCurve
                    || UseColorRCurve
                    || UseScaleCurve;


        float scale = 0;

        for (int i = 0; i < array.Length; i++)
        {
            // Particle is a struct, so changes are written through array[i]; the local copy p is
            // only read.
            var p = array[i];
            if (useCurve)
            {
                // Normalized age: 0 at birth, rising to 1 as energy runs out; startEnergy 2 and
                // energy 0.5 give 0.75.
                scale = (p.startEnergy - p.energy) / p.startEnergy;
            }

            if (UpdateVelocity)
            {
                if (UseVelocityXCurve)
                {
                    localVelocity.x = VelocityXCurve.Evaluate(scale);
                }
                if (UseVelocityYCurve)
                {
                    localVelocity.y = VelocityYCurve.Evaluate(scale);
                }
                if (UseVelocityZCurve)
                {
                    localVelocity.z = VelocityZCurve.Evaluate(scale);
                }
                array[i].velocity = localVelocity;
            }


            if (UpdateColour)
            {
                if (UseColorRCurve)
                {
                    colour.r = ColorRCurve.Evaluate(scale);
                }
                if (UseColorGCurve)
                {
                    colour.g = ColorGCurve.Evaluate(scale);
                }
                if (UseColorBCurve)
                {
                    colour.b = ColorBCurve.Evaluate(scale);
                }
                if (UseColorACurve)
                {
                    colour.a = ColorACurve.Evaluate(scale);
                }
                array[i].color = colour;
            }

            if (UpdateSize)
            {
                // Size restarts from the Inspector value for each particle before any curve is
                // applied.
                size = Size;
                if (UseSizeCurve)
                {
                    size = SizeCurve.Evaluate(scale);
                }

                if (UseScaleCurve)
                {
                    // Example: SizeCurve giving 2 at this age and ScaleCurve giving 0.5 yields
                    // size 1.
                    size = size * ScaleCurve.Evaluate(scale);
                }
                array[i].size = size;
            }
            else if (UseScaleCurve && UseScaleCurve)
            {
                // Without UpdateSize the particle's current size is multiplied, so the factor is
                // applied again on every frame.
                array[i].size *= ScaleCurve.Evaluate(scale);
            }
        }



        // The particles getter returns a copy, so changes take effect only once the array is
        // assigned back to the emitter.
        m_emitter.particles = array;

    }
}
