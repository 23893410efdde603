using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Pauses the game when it appears; the first tap resumes it and fades the level root out.
/// </summary>
public class TapToContinue : MonoBehaviour
{
	public GameObject currentLevelRoot;
	public float fadeOutTime = 1f;
	private Sequence _fadeOut;

	private void Start()
	{
		PersistentManager<GameStateManager>.Instance.Pause();
		// The fade is built here but only played from OnPress.
		_fadeOut = GUIComponentTween.FadeOutAndDestroyRoot(currentLevelRoot, fadeOutTime);
	}

	private void OnPress(bool isDown)
	{
		// Acts on release and ignores taps while a level is loading.
		if (!isDown && !PersistentManager<LevelManager>.Instance.IsLevelLoading)
		{
			PersistentManager<GameStateManager>.Instance.Resume();
			_fadeOut.Play();
		}
	}
}
