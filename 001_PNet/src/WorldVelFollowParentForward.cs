using UnityEngine;

/// <summary>
/// This script DEMANDS a Particle Emitter
/// </summary>
[RequireComponent(typeof(ParticleEmitter))]
public class WorldVelFollowParentForward : MonoBehaviour
{
    private ParticleEmitter m_emitter;
    private float m_vel;

    // Use this for initialization
    void Start()
    {
        m_emitter = GetComponent<ParticleEmitter>();
        // Speed is taken once from the starting world velocity, and only the direction then
        // follows the parent's forward. A parent transform is required.
        m_vel = m_emitter.worldVelocity.magnitude;
    }

    // Update is called once per frame
    void Update()
    {
        m_emitter.worldVelocity = transform.parent.forward.normalized * m_vel;
    }
}
