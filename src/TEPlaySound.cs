/*
 * Plays this object's SoundPlayer when fired, taking the component in Awake or on first use.
 * Seeking and editor preview do nothing.
 */
using UnityEngine;

public class TEPlaySound : TimelineEvent {

	protected SoundPlayer _soundPlayer;

	protected override void Awake ()
	{
		base.Awake();
		_soundPlayer = requireComponent<SoundPlayer>();
	}

	public override void StartEvent (int actionId)
	{
		// Covers a StartEvent call that arrives while the field is still null.
		if (_soundPlayer == null)
		{
			_soundPlayer = requireComponent<SoundPlayer>();
		}

		_soundPlayer.Play(true);
	}

	public override void EditorUpdate (int actionId, float localTime)
	{
	}
	
	public override void EditorStartEvent (int actionId)
	{
	}


	
	public override void UpdateTo (int actionId, float localTime)
	{
	}
	
	public override float GetDuration (int actionId)
	{
		return 0f;
	}
}
