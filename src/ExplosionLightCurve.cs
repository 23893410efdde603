/*
 * Scales the light's starting intensity by pulseCurve over duration seconds, restarting on enable;
 * InverseLerp clamps, so once duration has passed the curve's value at 1 holds.
 */
using UnityEngine;

public class ExplosionLightCurve : MonoBehaviour
{
	public AnimationCurve pulseCurve;
	public float          duration;
	
	private Light _light;
	private float _startIntensity;
	private float _startTime;
	private float _time = 0f;
	
	void Awake()
	{
		_light = GetComponent<Light>();
		_startIntensity = _light.intensity;
	}
	
	void OnEnable()
	{
		_time = 0f;
	}
	
	void Explosion()
	{
		float progress = Mathf.InverseLerp(0f, duration, _time);
		
		_light.intensity = pulseCurve.Evaluate(progress) * _startIntensity;
	}
	
	void Update()
	{
		_time += Time.deltaTime;
		Explosion();
	}
}
