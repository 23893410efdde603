/*
 * Exposes the tweeners of a HOTweenComponent as timeline actions, one per generated tweener, with
 * its list index as the id. At runtime StartEvent plays a tweener and UpdateTo moves it to a given
 * time. In the editor, InitComponent rebuilds the tweener list from the component's tween data,
 * and EditorUpdate rewinds and then jumps to the local time on each call.
 */
using System.Collections.Generic;

public class TEHotween : TimelineEvent
{
	
	public HOTweenComponent hotweenComponent;

	#region implemented abstract members of TimelineEvent
	
	public override void StartEvent (int actionId)
	{
		hotweenComponent.generatedTweeners[actionId].Play();
	}
	
	public override void EditorStartEvent (int actionId)
	{
		hotweenComponent.destroyAfterSetup = false;
		
		InitComponent();
		
		hotweenComponent.generatedTweeners[actionId].Rewind();
		StartEvent(actionId);
	}
	
	public override void EditorUpdate (int actionId, float localTime)
	{
		InitComponent();
		// Rewinding before GoTo means each preview frame starts from the same state, whichever
		// direction the time moved.
		hotweenComponent.generatedTweeners[actionId].Rewind();
		hotweenComponent.generatedTweeners[actionId].GoTo(localTime);
	}
	
	public override void UpdateTo (int actionId, float localTime)
	{
		// Only places the tween: StartEvent plays it, so the Reset of a timeline start (UpdateTo at
		// 0) leaves it paused until the timeline reaches it.
		hotweenComponent.generatedTweeners[actionId].GoTo(localTime);
	}
	
	public override float GetDuration (int actionId)
	{
		// Builds the tweeners lazily when the timeline asks for a duration or name before any
		// editor call has run.
		if (hotweenComponent.generatedTweeners == null) InitComponent();
		
		return hotweenComponent.generatedTweeners[actionId].duration;
	}
	
	public override string GetName(int actionid)
	{
		if (hotweenComponent.generatedTweeners == null) InitComponent();
		
		return "HoTween: " + Actions[actionid];
	}
	
	public override System.Collections.Generic.Dictionary <int, string> Actions {
		get {
			System.Collections.Generic.Dictionary <int, string> actions = new System.Collections.Generic.Dictionary<int, string>();
			
			if (hotweenComponent.generatedTweeners == null)
			{
				// Here the list is filled by running the component's own Awake through
				// SendMessage, not by InitComponent.
				hotweenComponent.SendMessage("Awake");
			}
			
			for (int i = 0; i < hotweenComponent.generatedTweeners.Count; i++)
			{
				actions[i] = hotweenComponent.generatedTweeners[i].id;
			}
			
			return actions;
			
		}
	}

#endregion

	protected void InitComponent()
	{
		// Replaces the whole list on each call, so ids always follow the order of tweenDatas.
		hotweenComponent.generatedTweeners = new List<Holoville.HOTween.Tweener>();
		
		foreach (HOTweenManager.HOTweenData data in hotweenComponent.tweenDatas)
			hotweenComponent.generatedTweeners.Add(HOTweenManager.CreateTween(data, hotweenComponent.globalDelay, hotweenComponent.globalTimeScale));
	}


}
