/*
 * Timeline event that instantly destroys each listed GameObject that still exists, then asks Unity
 * to unload assets no longer referenced.
 */
using System.Collections.Generic;
using UnityEngine;

public class TECleanup : TimelineEvent 
{
    /** Game objects to be destroyed on cleanup */
    public List<GameObject> toDestroy;

    public override void StartEvent(int actionId)
    {
        foreach (var go in toDestroy) {
            // This check skips entries that are null or already destroyed.
            if (go) Destroy(go);
        }

        Resources.UnloadUnusedAssets();
    }

    public override void EditorStartEvent(int actionId)
    {
        
    }

    public override void EditorUpdate(int actionId, float localTime)
    {
        
    }

    public override void UpdateTo(int actionId, float localTime)
    {
        
    }

    public override float GetDuration(int actionId)
    {
        return 0;
    }
}
