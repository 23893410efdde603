/*
 * Tweens one float field or property on each configured target object, finding the member by name
 * through reflection. Each entry in targets is one action, and its list index is the id. InitField
 * caches the reflected member and a TweenVar for each id in _states. StartEvent runs a coroutine
 * that writes the eased value each frame until the state's time reaches the configured duration.
 * UpdateTo only moves that time, while EditorUpdate sets it and writes once for the preview.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween;
using UnityEngine;

public class TEInterpolate : TimelineEvent
{

    [Serializable]
    public class Config
    {
        public String name;
        public UnityEngine.Object target;
        public string property;
        public float startValue;
        public float endValue;

        public float duration;
        public EaseType easeType;
    }

    protected class State
    {
        public FieldInfo fieldInfo = null;
        public PropertyInfo propertyInfo = null;
        public TweenVar tweenVar = null;
        /// <summary>
        /// Seconds elapsed in this action's interpolation; the coroutine, UpdateTo and the editor
        /// preview all share it.
        /// </summary>
        public float time;
    }

    public List<Config> targets;

    protected Dictionary<int, State> _states = null;
	
	protected void InitField (int actionId)
	{
		if( _states == null )
		{
			_states = new Dictionary<int, State>();
		}
		
		// Ids that are already initialized are left alone, so later edits to a Config don't reach
		// its cached state.
		if (_states.ContainsKey(actionId)) return;
		var state = new State();
		
		state.fieldInfo = targets[actionId].target.GetType().GetField(targets[actionId].property);
		// A field is looked up first, and a property only when no public field of that name
		// exists. If neither exists, SetField writes nothing.
		if (state.fieldInfo == null) state.propertyInfo = targets[actionId].target.GetType().GetProperty(targets[actionId].property);

        state.tweenVar = new TweenVar(targets[actionId].startValue, targets[actionId].endValue, targets[actionId].duration, targets[actionId].easeType);
        _states[actionId] = state;
        if (String.IsNullOrEmpty(targets[actionId].name))
        {
            // An empty name defaults to the target name plus the property, so a target "Door" with
            // property "alpha" becomes "Door.alpha".
            targets[actionId].name = targets[actionId].target.name + "." + targets[actionId].property;
        }
    }
	
	protected override void Awake()
	{
		base.Awake();
		_states = new Dictionary<int, State>();
		
		for (int i = 0; i < targets.Count; i++)
		{
			InitField(i);
		}
	}

    public override void StartEvent(int actionId)
    {
        if (!enabled)
        {
            return;
        }
        StartCoroutine(InterpolateCoroutine(actionId));
	}
	
	public override void EditorStartEvent(int actionId)
	{
		InitField(actionId);
	}
	
	public override void EditorUpdate (int actionId, float localTime)
	{
		if (!enabled)
		{
			return;
		}
		InitField(actionId);
		_states[actionId].time = localTime;
		SetField(actionId);
	}
	
	public override void UpdateTo (int actionId, float localTime)
	{
		if (!enabled)
		{
			return;
		}
		// Unlike EditorUpdate, this doesn't call InitField, so it depends on Awake having filled
		// _states for this id.
		_states[actionId].time = localTime;
	}
	
	public override float GetDuration (int actionId)
	{
		return targets[actionId].duration;
	}
	
	public override string GetName(int actionid)
	{
		return "Anim: " + targets[actionid].name;
	}
	


	protected void SetField(int actionId)
	{
		State state = _states[actionId];
		if (state.fieldInfo != null)
		{
			// TweenVar.Update turns the elapsed time into the eased value between startValue and
			// endValue.
			state.fieldInfo.SetValue(targets[actionId].target, state.tweenVar.Update(state.time));
		}
		else if (state.propertyInfo != null)
		{
			state.propertyInfo.SetValue(targets[actionId].target, state.tweenVar.Update(state.time), null);
		}
	}
	
	public override System.Collections.Generic.Dictionary <int, string> Actions {
		get {
			System.Collections.Generic.Dictionary <int, string> actions = new System.Collections.Generic.Dictionary<int, string>();
			for (int i = 0; i < targets.Count; i++)
			{
                actions[i] = targets[i].name;
			}
			
			return actions;
		}
	}


    protected IEnumerator InterpolateCoroutine(int actionId)
    {
		State state = _states[actionId];
        // Time is advanced after each write, so every value this loop writes is for a time below
        // duration.
        while (state.time < targets[actionId].duration)
        {
            SetField(actionId);
			state.time += Time.deltaTime;
            yield return null;
        }
    }

	
}
