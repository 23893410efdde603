/*
 * Packs two actions per objective into one id range: even ids call Init and odd ids call Check on
 * objectives[id / 2]. Actions lists them in the same pairs, so the names shown in the timeline
 * match the calls made.
 */
using System.Collections.Generic;
using UnityEngine;

public class TEObjective : TimelineEvent
{
    public List<Objective> objectives;

    #region implemented abstract members of TimelineEvent

    public override void StartEvent(int actionId)
    {
        // Integer division pairs ids with objectives: ids 4 and 5 both map to objectives[2], with
        // 4 initializing it and 5 checking it.
        Objective objective = objectives[actionId/2];
        if (actionId%2 == 0)
        {
            objective.Init();
        }
        else
        {
            objective.Check();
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

    public override System.Collections.Generic.Dictionary<int, string> Actions
    {
        get
        {
            var actions = new System.Collections.Generic.Dictionary<int, string>();

			int i = 0;
            foreach (var objective in objectives)
            {
                actions[i] = "Init " + objective.name;
                actions[i+1] = "Check " + objective.name;
                // Steps by two so each objective takes the next even id and the odd id after it.
                i += 2;
            }

            return actions;
        }
    }

    #endregion

    #region implemented abstract members of TimelineEvent

    public override string GetName(int actionid)
    {
        // Builds the whole Actions dictionary on each call.
        return "Objective: " + Actions[actionid];
    }

    #endregion

    #region implemented abstract members of TimelineEvent

    public override float GetDuration(int actionId)
    {
        return 0f;
    }

    #endregion
}
