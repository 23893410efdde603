using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game-side analytics. No analytics service is built in, so each event is only kept in
/// LoggedEvents (for the whole session: the manager outlives level loads) and written to the log.
/// </summary>
public class AnalyticsManager : PersistentManager<AnalyticsManager> {

	/// <summary>
	/// Also picked per weapon in WeaponConfig.
	/// </summary>
	public enum AnalyticsEvent {
		START_LEVEL,
		GAME_RESTART,
		GAME_STATE_RESET,
		PLAYER_DIED,
		SCREEN_PAUSE,
		BUTTON_HAND
	}

	/// <summary>
	/// Each event as "NAME" or "NAME param=value", oldest first.
	/// </summary>
	public readonly List<string> LoggedEvents = new List<string>();

	protected override void Initialize() {
		DontDestroyOnLoad(gameObject);
	}

	public void LogEvent(AnalyticsEvent e) {
		Record(e.ToString());
	}

	public void LogEvent(AnalyticsEvent e, string paramName, string paramValue) {
		Record(e + " " + paramName + "=" + paramValue);
	}

	public void LogStartLevelEvent(string level) {
		LogEvent(AnalyticsEvent.START_LEVEL, "LEVEL", level);
	}

	private void Record(string entry) {
		LoggedEvents.Add(entry);
		Debug.Log("Analytics: " + entry);
	}
}
