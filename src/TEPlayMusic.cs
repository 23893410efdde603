/*
 * Starts a clip on the shared Music player when fired, either crossfading from the current track
 * over crossfadeTime or switching straight to it as a loop. Seeking and editor preview do nothing,
 * and the event reports zero duration.
 */
using Holoville.HOTween;
using UnityEngine;

public class TEPlayMusic : TimelineEvent
{
    public AudioClip clip;
    public bool crossfade;
    public float crossfadeTime;

    public override void StartEvent(int actionId)
    {
        // Unmuting first means the new track is heard even if the player was muted earlier.
        Music.Instance.Audio.mute = false;
        if (crossfade)
        {
            Music.Instance.CrossFade(clip, crossfadeTime);
        }
        else
        {
            Music.Instance.PlayLoop(clip);
        }
    }

    #region implemented abstract members of TimelineEvent

    public override void EditorStartEvent(int actionId)
    {
    }

    public override void EditorUpdate(int actionId, float localTime)
    {
    }

    public override void UpdateTo(int actionId, float localTime)
    {
    }

    #endregion

    #region implemented abstract members of TimelineEvent

    public override float GetDuration(int actionId)
    {
        return 0f;
    }

    #endregion

    #region implemented abstract members of TimelineEvent

    public override string GetName(int actionid)
    {
        return "Play music: " + clip.name;
    }

    #endregion
}
