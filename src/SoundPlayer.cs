using System.Collections;
using UnityEngine;

/// <summary>
/// Plays sounds through the AudioSource on its object. A one-shot sound plays over whatever is
/// playing; any other sound becomes the source's clip, so Stop ends it. Play picks a random clip of
/// sounds, PlayAlternative one of alternativeSounds.
/// </summary>
public class SoundPlayer : Base {

	public AudioClip[] sounds = new AudioClip[0];
	public AudioClip[] alternativeSounds = new AudioClip[0];

	private float _volume;
	private Coroutine _fade;
	private Coroutine _repeat;

	public AudioSource Audio { get; private set; }

	protected override void Awake() {
		base.Awake();
		Audio = requireComponent<AudioSource>();
		_volume = Audio.volume;
	}

	public void Play(bool oneShot) {
		PlayClip(RandomClip(sounds), oneShot);
	}

	public void PlayAlternative() {
		PlayClip(RandomClip(alternativeSounds), true);
	}

	public void PlayClip(AudioClip clip, bool oneShot) {
		if (oneShot) {
			Audio.PlayOneShot(clip);
		} else {
			PlayOnSource(clip, false);
		}
	}

	public void PlayLoop(AudioClip clip) {
		PlayOnSource(clip, true);
	}

	/// <summary>
	/// Fades the playing sound out over the first half of time, then fades clip in, looping, over
	/// the second half. A new cross-fade replaces one still running.
	/// </summary>
	public void CrossFade(AudioClip clip, float time) {
		if (_fade != null) StopCoroutine(_fade);
		_fade = StartCoroutine(Fade(clip, time * 0.5f));
	}

	/// <summary>
	/// Plays one clip of sounds now and again every delay seconds, count times in all, or until
	/// StopRepeating when count is 0.
	/// </summary>
	public void Repeat(float delay, int count) {
		StopRepeating();
		_repeat = StartCoroutine(Repeating(RandomClip(sounds), delay, count));
	}

	public void StopRepeating() {
		if (_repeat != null) StopCoroutine(_repeat);
	}

	/// <summary>
	/// Cuts everything: the clip, the one-shots, repeats and fades.
	/// </summary>
	public void Stop() {
		StopAllCoroutines();
		Audio.Stop();
		Audio.volume = _volume;
	}

	/// <summary>
	/// Unlike Stop, lets the sound playing now finish, without looping again.
	/// </summary>
	public void End() {
		Audio.loop = false;
	}

	private void PlayOnSource(AudioClip clip, bool loop) {
		Audio.clip = clip;
		Audio.loop = loop;
		Audio.Play();
	}

	private static AudioClip RandomClip(AudioClip[] clips) {
		return clips.Length == 0 ? null : clips[Random.Range(0, clips.Length)];
	}

	private IEnumerator Fade(AudioClip clip, float half) {
		for (float t = half; t > 0f; t -= Time.deltaTime) {
			Audio.volume = _volume * t / half;
			yield return null;
		}
		PlayLoop(clip);
		for (float t = 0f; t < half; t += Time.deltaTime) {
			Audio.volume = _volume * t / half;
			yield return null;
		}
		Audio.volume = _volume;
	}

	private IEnumerator Repeating(AudioClip clip, float delay, int count) {
		for (int i = 0; count == 0 || i < count; i++) {
			Audio.PlayOneShot(clip);
			yield return new WaitForSeconds(delay);
		}
	}
}
