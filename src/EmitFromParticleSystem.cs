/*
 * Fires one emission at this object's position from the shared system that ParticleManager keeps
 * for particleSystemPrefab, then returns the object to the pool.
 */
using UnityEngine;


public class EmitFromParticleSystem : MonoBehaviour
{
    public GameObject particleSystemPrefab;

    Transform _transform;

    SoundPlayer _soundPlayer;

    public EmitFromParticleSystem()
    {
    }

    void Awake()
    {
        _transform = transform;

        if(particleSystemPrefab.GetComponent<GlobalParticleSystem>() == null)
        {
        }

        _soundPlayer = GetComponent<SoundPlayer>();
    }

    void Start()
    {
        Manager<ParticleManager>.Instance.GetSystem(particleSystemPrefab).Emit(_transform.position);
    }

    void Update()
    {
        // With a SoundPlayer attached, this component never pools the object itself; without one,
        // the object is pooled on its first Update.
        if(_soundPlayer != null) return;

        ObjectPoolManager.DestroyPooled(gameObject);
    }
}
