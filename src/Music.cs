/// <summary>
/// The level's music: the SoundPlayer that timelines and FSM actions reach as Music.Instance, to
/// loop or cross-fade tracks and to mute them through Audio.
/// </summary>
public class Music : SoundPlayer {

	public static Music Instance { get; private set; }

	protected override void Awake() {
		base.Awake();
		Instance = this;
	}
}
