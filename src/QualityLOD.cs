/*
 * Keeps one of several quality-tagged objects active. On Awake and on each quality-change
 * notification, it picks the highest level that QualityManager reports as available and disables
 * every other group.
 */
using UnityEngine;
using System;

public class QualityLOD : Base {

	[Serializable]
	public class Group 	{
		public QualityManager.QualityLevel level;
		public GameObject gameObject;
	}

	public Group[] groups;

	protected override void Awake() {
		base.Awake();

		NotificationManager.Instance.AddListener(OnQualityChange, NotificationType.OnQualityChange);

		ApplyQuality();
	}
	
	private void OnDestroy() {
		NotificationManager.Instance.RemoveListener(OnQualityChange);
	}
	
	private void OnQualityChange(Notification note) {
		ApplyQuality();
	}
	
	private void ApplyQuality() {
		Group currentGroup = null;
		
		foreach(Group group in groups) {
			// The comparison is strict, so when two available groups share a level, the first one
			// listed is kept.
			if(QualityManager.HasLevel(group.level) && group.level > (currentGroup != null ? currentGroup.level : QualityManager.QualityLevel.NONE)) {
				currentGroup = group;
			} 
		}
		
		// When no listed level is available, the fallback is the group with the lowest level; on a
		// tie here the later group wins, because an equal level is not less.
		if(currentGroup == null) {
			foreach(Group group in groups) {
				currentGroup = currentGroup == null ? group : (currentGroup.level < group.level ? currentGroup : group);
			}
		}
		
		foreach(Group group in groups) {
			if(group == currentGroup) {
				group.gameObject.SetActive(true);
			} else {
				group.gameObject.SetActive(false);
			}
		}
	}
}
