/// <summary>
/// Timeline event that instantly disables every listed AimController whenever any action fires.
/// Nothing here re-enables them, and the editor and update hooks do nothing.
/// </summary>
public class TEDisableShooting : TimelineEvent {
    public AimController[] aimControllersToDisable;

    public override void StartEvent(int actionId)
    {
        foreach (var aim in aimControllersToDisable)
        {
            aim.enabled = false;
        }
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
