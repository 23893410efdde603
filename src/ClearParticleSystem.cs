/*
 * Each time the object is enabled, discards the particle system's existing particles and starts it
 * playing again.
 */
using UnityEngine;

public class ClearParticleSystem : MonoBehaviour 
{
    ParticleSystem _system;

    public ClearParticleSystem()
    {
    }

    void Awake()
    {
        _system = GetComponent<ParticleSystem>();
    }

    void OnEnable()
    {
        _system.Clear();
        _system.Play();
    }
}
