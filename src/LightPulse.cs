/*
 * Pulses a Light's intensity: PingPong folds the running time into 0..duration and back, and a
 * sine ease-in-out turns that into an intensity starting from startIntensity.
 */
using UnityEngine;
using Race;

public class LightPulse : MonoBehaviour {
    public float startIntensity;
    public float amplitude;
    public float duration;
    private Light _light;
    private float _elapsedTime;
    private float _startTime;

    void Start() {
        _light = GetComponent<Light>();
    }
    void SimplePulse() {
        _elapsedTime = Mathf.PingPong(Time.time, duration);
        _light.intensity = Interpolate.Ease(Interpolate.EaseType.EaseInOutSine).Invoke(startIntensity, amplitude, _elapsedTime, duration);
    }
    void Update() {
        SimplePulse();
    }
	
}
