/*
 * Emits a random number of particles in irregular clumps spread over roughly duration seconds,
 * started by StartBurst or automatically on enable.
 */
using UnityEngine;

public class BurstParticles : MonoBehaviour
{
    public int min;
    public int max;
    public float duration;

    public bool autoStart;

    protected ParticleSystem _particleSystem;
    protected float _timeElapsed;
    protected int _numParticles;
    protected bool _emission;

    void Awake()
    {
        _particleSystem = GetComponent<ParticleSystem>();
    }

    void OnEnable()
    {
        if(autoStart)
            StartBurst();
    }

    public void StartBurst()
    {
        // Integer Random.Range excludes max, so min 5 and max 10 yields 5 to 9 particles.
        _numParticles = Random.Range(min,max);
        _timeElapsed = 0;
        _emission = true;
    }

    void Update()
    {
        if(!_emission) return;

        _timeElapsed += Time.deltaTime;
        // The chance to emit grows with time. With duration 2, a frame at 0.5 s emits only when
        // Random.value is below 0.25, and after 2 s every frame emits.
        if(_numParticles > 0 && _timeElapsed / duration > Random.value)
        {
            int emitted = Random.Range(1,_numParticles);
            _particleSystem.Emit(emitted);
            _numParticles -= emitted;
            if(_numParticles <= 0)
                _emission = false;
        }
    }
}
