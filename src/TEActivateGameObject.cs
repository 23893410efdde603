/*
 * Timeline event that turns a list of GameObjects on or off, and optionally its own GameObject
 * too, depending on the action id. Both actions are instant: the duration is zero and UpdateTo
 * does nothing. When deactivateOnStart is set, Awake runs DEACTIVATE so the targets start hidden
 * until an ACTIVATE fires.
 */
using System.Collections.Generic;
using UnityEngine;

public class TEActivateGameObject : TimelineEvent {
    public enum Action {
        ACTIVATE,
        DEACTIVATE
    }

    /** Game Objects to activate/deactivate */
    public List<GameObject> targets;
    /** Include a reference to the current game object? */
    public bool includeSelf;
    /** Only applicable for activation. Start this timeline event deactivated? */
    public bool deactivateOnStart;

    /// <summary>
    /// When false, EditorStartEvent skips the base implementation entirely.
    /// </summary>
    public bool enableEditor = true;

    protected override void Awake() {
        base.Awake();

        if (deactivateOnStart) {
            StartEvent((int)Action.DEACTIVATE);
        }
    }

    /// <summary>
    /// Ids other than ACTIVATE and DEACTIVATE do nothing. Each target is switched only when its
    /// current state differs from the one wanted.
    /// </summary>
    public override void StartEvent(int actionId) {
        switch (actionId) {
            case (int)Action.ACTIVATE: {
                foreach (var target in targets) {
                    if (!target.activeSelf)
                        target.SetActive(true);
                }

                // Self is handled after the targets, so deactivating self happens last in the
                // call.
                if (includeSelf && !gameObject.activeSelf)
                    gameObject.SetActive(true);
                break;
            }
            case (int)Action.DEACTIVATE: {
                foreach (var target in targets) {
                    if (target.activeSelf)
                        target.SetActive(false);
                }

                if (includeSelf && gameObject.activeSelf)
                    gameObject.SetActive(false);
                break;
            }
        }
    }

    public override void EditorStartEvent(int actionId)
    {
        if (enableEditor) base.EditorStartEvent(actionId);
    }

    public override void UpdateTo(int actionId, float localTime) {}

    public override float GetDuration(int actionId) {
        return 0f;
    }

    public override Dictionary<int, string> Actions {
        get {
            return new Dictionary<int, string>
                {
                    {(int)Action.ACTIVATE, "Activate"},
                    {(int)Action.DEACTIVATE, "Deactivate"}
                };
        }
    }

    /// <summary>
    /// Labels are built from the GameObject name; an object named Door gives "Door: activate" for
    /// id 0.
    /// </summary>
    public override string GetName(int actionId) {
        switch (actionId) {
            case (int)Action.ACTIVATE:
                return name + ": activate";
            case (int)Action.DEACTIVATE:
                return name + ": deactivate";
            default:
                return name;
        }
    }
}
