/*
 * At start, subscribes to the Player-tagged object's Health death event; on death it logs an
 * analytics event naming the current level and the FSM's active state.
 */
using UnityEngine;

public class LogStateOnPlayerDeath : MonoBehaviour {
	public PlayMakerFSM fsm;

	protected Health _playerHealth;

	void Start()
	{
		_playerHealth = GameObject.FindGameObjectWithTag("Player").GetComponent<Health>();

		_playerHealth.DeathEvent += HandleDeathEvent;
	}

	void HandleDeathEvent ()
	{
		PersistentManager<AnalyticsManager>.Instance.LogEvent(AnalyticsManager.AnalyticsEvent.PLAYER_DIED, PersistentManager<LevelManager>.Instance.CurrentLevel+"_state", fsm.ActiveStateName);	
	}

	void OnDestroy()
	{
		_playerHealth.DeathEvent -= HandleDeathEvent;
	}
}
