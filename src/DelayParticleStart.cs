/*
 * Holds back every particle system in this hierarchy and starts them all delay seconds after each
 * enable.
 */
using System.Collections;
using UnityEngine;

public class DelayParticleStart : MonoBehaviour
{
    ParticleSystem[] _psystems;
    public float delay;

    public DelayParticleStart()
    {
    }

    void Awake()
    {
        _psystems = GetComponentsInChildren<ParticleSystem>();

        foreach(ParticleSystem ps in _psystems)
        {
            // Turning off playOnAwake and stopping here keeps the systems idle until the coroutine
            // plays them.
            ps.playOnAwake = false;
            ps.Stop();
        }

    }

    void OnEnable()
    {
        StartCoroutine(StartCRT());
    }

    IEnumerator StartCRT()
    {
        yield return new WaitForSeconds(delay);

        foreach(ParticleSystem ps in _psystems)
        {
            ps.Play();
        }
    }
}
