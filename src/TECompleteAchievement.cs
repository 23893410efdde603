/*
 * Timeline event whose actions are the AchievementId enum names. Firing one passes the enum name
 * for that action id to the persistent GameCenterController.
 */
using System.Collections.Generic;
using System;

public class TECompleteAchievement : TimelineEvent 
{
    public override void StartEvent(int actionId) {
        PersistentManager<GameCenterController>.Instance.CompleteAchievement(Enum.ToObject(typeof(AchievementId), actionId).ToString());
    }

    public override void EditorUpdate(int actionId, float localTime)
    {
        
    }

    public override void UpdateTo(int actionId, float localTime)
    {
        
    }

    public override Dictionary<int, string> Actions {
        get {
            Dictionary<int, string> retVal = new Dictionary<int, string>();
            int i = 0;
            // Keys count up from zero in declaration order. This matches StartEvent's
            // Enum.ToObject lookup only if the enum values are also 0, 1, 2 and so on.
            foreach (var name in Enum.GetNames(typeof(AchievementId))) {
                retVal[i++] = name;
            }
            return retVal;
        }
    }

    public override float GetDuration(int actionId)
    {
        return 0;
    }
}
