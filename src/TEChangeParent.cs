/*
 * Timeline event that instantly reparents this object under newParent. It then snaps the object to
 * the parent's origin with identity local rotation; the editor hooks and UpdateTo do nothing.
 */
using UnityEngine;

public class TEChangeParent : TimelineEvent 
{
    public Transform newParent;

    public override void StartEvent(int actionId) {
        // Assigning parent keeps the world pose, so the local values are reset afterwards.
        TransformCached.parent = newParent;
        TransformCached.localRotation = Quaternion.identity;
        TransformCached.localPosition = Vector3.zero;
    }

    public override void EditorUpdate(int actionId, float localTime)
    {

    }

    public override void EditorStartEvent(int actionId)
    {

    }

    public override void UpdateTo(int actionId, float localTime) {}

    public override string GetName(int actionid) {
        return "Change Parent: " + base.GetName(actionid);
    }

    public override float GetDuration(int actionId) {
        return 0;
    }
}
