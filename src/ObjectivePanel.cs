using UnityEngine;

/// <summary>
/// The HUD panel of the running objective, on the object tagged "ObjectivePanel": the objective's
/// description and how many more of the protected objects may be lost. When an objective fails its
/// failure text takes the description's place.
/// </summary>
public class ObjectivePanel : MonoBehaviour {

	public UILabel descriptionLabel;
	public UILabel countLabel;

	void Awake() {
		NotificationManager.Instance.AddListener(OnObjectiveFailed, NotificationType.OnObjectiveFailed);
	}

	void OnDestroy() {
		if (NotificationManager.HasInstance) {
			NotificationManager.Instance.RemoveListener(OnObjectiveFailed);
		}
	}

	public void Enable(ProtectObjective objective) {
		descriptionLabel.text = objective.Description;
		UpdateCount(objective);
		SetVisible(true);
	}

	public void Disable() {
		SetVisible(false);
	}

	public void UpdateCount(ProtectObjective objective) {
		countLabel.text = Mathf.Max(0, objective.maxDestroyedAllowed - objective.Destroyed).ToString();
	}

	private void SetVisible(bool visible) {
		descriptionLabel.enabled = visible;
		countLabel.enabled = visible;
	}

	private void OnObjectiveFailed(Notification note) {
		descriptionLabel.text = ((Objective)note.UserInfo).FailureDescription;
		descriptionLabel.enabled = true;
	}
}
