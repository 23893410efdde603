/*
 * Controls the ParticleSystem on this object through five actions: play, stop, emit a fixed burst,
 * and switch the emission rate between highEmission and the rate read in Awake. Only StartEvent
 * acts; seeking and editor preview do nothing, and every action reports zero duration.
 */
using System.Collections.Generic;
using UnityEngine;

public class TEPlayParticle : TimelineEvent
{
    public enum Action
    {
        PLAY = 0,
        STOP = 1,
        BURST = 2,
        HIGHEMISSON = 3,
        INITIALEMISSON = 4,
    }
    
    public int burstCount = 0;
    public float highEmission = 0;

    protected ParticleSystem _particleSystem = null;
    /// <summary>
    /// Captured in Awake before any action changes the rate, so INITIALEMISSON has the original
    /// value to restore.
    /// </summary>
    protected float _initialEmisson = 0;

    protected override void Awake()
    {
        base.Awake();
        _particleSystem = GetComponent<ParticleSystem>();
        _initialEmisson = _particleSystem.emissionRate;
    }

    public override void StartEvent(int actionId)
    {
        switch ((Action)actionId)
        {
            case Action.PLAY:
                _particleSystem.Play();
                break;

            case Action.STOP:
                _particleSystem.Stop();
                break;

            case Action.BURST:
                // The playing state is read before Emit, and Play is called again afterwards only
                // if the system was already playing. A stopped system just gets the burst
                // particles.
                var playing = _particleSystem.isPlaying;
                // A burstCount of 0 emits nothing.
                _particleSystem.Emit(burstCount);
                if (playing)
                {
                    _particleSystem.Play();
                }
                break;
            case Action.HIGHEMISSON:
                _particleSystem.emissionRate = highEmission;
                break;
            case Action.INITIALEMISSON:
                _particleSystem.emissionRate = _initialEmisson;
                break;
        }
    }

    #region implemented abstract members of TimelineEvent

    public override void EditorStartEvent(int actionId)
    {
    }

    public override void EditorUpdate(int actionId, float localTime)
    {
    }

    public override void UpdateTo(int actionId, float localTime)
    {
    }

    #endregion
    #region implemented abstract members of TimelineEvent
    
    public override float GetDuration(int actionId)
    {
        return 0f;
    }
    #endregion
    #region implemented abstract members of TimelineEvent
    
    public override string GetName (int actionid)
    {
        // Produces names like "Burst particle : Sparks" for an object called Sparks.
        return Actions[actionid] + " : " + name;
    }
    
    public override System.Collections.Generic.Dictionary <int, string> Actions {
        get {
            return new Dictionary<int, string>
                {
                    { (int) Action.PLAY, "Play particle" },
                    { (int) Action.STOP, "Stop particle" },
                    { (int) Action.BURST, "Burst particle" },
                    { (int) Action.HIGHEMISSON, "High emission" },
                    { (int) Action.INITIALEMISSON, "Initial emission" }
                };
        }
    }
    #endregion
}
