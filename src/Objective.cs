using UnityEngine;

/// <summary>
/// A mission objective. Init starts it (TEObjective, InitObjective) and Check, later, fails it if it
/// is not completed. Fail announces OnObjectiveFailed with the objective as UserInfo: the objective
/// panel shows its failure text, pausing is blocked and dialogue stops. Once started it is kept at
/// checkpoints, under the key of its GuidComponent (added when missing: the object's name path).
/// </summary>
public abstract class Objective : Base, ISavable {

	/// <summary>
	/// Texts for the panel; a subclass may format them.
	/// </summary>
	public string description;
	public string failureDescription;

	public abstract ObjectiveType Type { get; }

	public abstract bool IsCompleted { get; }

	public virtual string Description {
		get { return description; }
	}

	public virtual string FailureDescription {
		get { return failureDescription; }
	}

	/// <summary>
	/// Registers for checkpoints only here, so a restore reaches objectives that have started.
	/// </summary>
	public virtual void Init() {
		PersistentManager<CheckpointManager>.Instance.Register(this);
	}

	public void Check() {
		if (!IsCompleted) Fail();
	}

	public void Fail() {
		NotificationManager.Instance.SendNotification(NotificationType.OnObjectiveFailed, this);
	}

	public abstract void Save(ISaveManager context);

	public abstract void Restore(ISaveManager context);

	public string Guid() {
		return requireComponent<GuidComponent>().Id;
	}
}
