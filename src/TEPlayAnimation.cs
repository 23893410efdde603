/*
 * Plays clips from the Animation component on this object. Id -1 plays the default clip, and ids
 * from 0 up play the clip states in the order the component enumerates them.
 */
using System.Collections.Generic;
using UnityEngine;

public class TEPlayAnimation : TimelineEvent
{
    private Animation _animation;
    /// <summary>
    /// Negative so it can't collide with clip indexes, which start at 0.
    /// </summary>
    private const int DEFAULT_PLAY = -1;

    protected override void Awake()
    {
        base.Awake();
        _animation = GetComponent<Animation>();
    }

    public override void StartEvent(int actionId)
    {
        if (actionId == DEFAULT_PLAY)
        {
            _animation.Play();
        }
        else
        {
            // The id is turned back into a clip name through Actions, so it depends on the
            // enumeration order at the time of the call.
            _animation.Play(Actions[actionId]);
        }
    }
	
	public override void EditorStartEvent (int actionId)
	{
		
	}

    public override Dictionary<int, string> Actions
    {
        get
        {
            var actions = new Dictionary<int, string>();

            // Without an Animation component even the default entry is left out, and GetName then
            // returns just the object name.
            if (!GetComponent<Animation>())
            {
                return actions;
            }

            int i = 0;
            foreach (AnimationState state in GetComponent<Animation>())
            {
                actions[i] = state.name;
                i++;
            }

            actions[DEFAULT_PLAY] = "Play default clip";

            return actions;
        }
    }

	public override int DefaultAction {
		get {
			return DEFAULT_PLAY;
		}
	}
	
	public override string GetName (int actionid)
	{
        return Actions.ContainsKey(actionid) ? name + " animation: " + Actions[actionid] : name;
	}
}
