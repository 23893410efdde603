/*
 * Drives a particle system's emission rate from a speed reading. While the component is enabled, a
 * coroutine sets the rate every frame to speed times ratePerSpeed, clamped to the active entry's
 * min and max, or to zero while wagonCamera is disabled. The active entry is picked from config by
 * the current level name, both on enable and on each level-start notification. Picking it also
 * sets the start colour and start speed.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Race;

public class SpaceFog : MonoBehaviour {
	
	public VelocityMeter		velocityMeter;
	public Camera				wagonCamera;
	public Params[]				config;
	
	protected ParticleSystem	_particleSystem;
	protected Camera			_camera;
	protected Params			_currentParams;
	
	private void Awake() {
		_particleSystem = GetComponent<ParticleSystem>();
		NotificationManager.Instance.AddListener(OnLevelStart, NotificationType.OnLevelStart);
	}
	void OnLevelStart(Notification note) {
		SetupParams();
	}
	private void OnDestroy() {
		if(NotificationManager.HasInstance) {
			NotificationManager.Instance.RemoveListener(OnLevelStart);
		}
	}
	
	private void OnEnable() {
		SetupParams();
		StartCoroutine(UpdateRoutine());
	}
	
	protected IEnumerator UpdateRoutine() {
		// Checking enabled ends the loop when only the component is disabled, since that alone
		// does not stop a coroutine; OnEnable then starts a new one.
		while(enabled) {
			if(wagonCamera.enabled) {
				float emission = velocityMeter.Speed * _currentParams.ratePerSpeed;
				
				// For example, speed 50 with ratePerSpeed 2 gives 100, which a maxEmission of 80
				// cuts to 80.
				_particleSystem.emissionRate = Mathf.Clamp(emission, _currentParams.minEmission, _currentParams.maxEmission);
			} else {
				_particleSystem.emissionRate = 0f;
			}
			yield return null;
		}
	}
	
	protected void SetupParams() {
		_currentParams = null;
		foreach(Params p in config) {
			if(p.levels.Contains(LevelManager.Instance.CurrentLevel)) {
				_currentParams = p;
				break;
			}
		}
		
		// When no entry lists the current level, the first entry is the default, so config needs
		// at least one entry or this indexing throws.
		if(_currentParams == null) {
			_currentParams = config[0];
		}
		
		_particleSystem.startColor = _currentParams.startColor;
		_particleSystem.startSpeed = _currentParams.startSpeed;
	}
	
	[Serializable]
	public class Params {
		
		public List<String>		levels;
		
		public float			ratePerSpeed;
		
		public Color			startColor;
		
		public float			minEmission;
		public float			maxEmission;
		
		public float			startSpeed;
	}
}
