/*
 * Fades a lens flare out with a reusable HOTween tween and switches it back on at once. Awake
 * records the flare's starting brightness and builds a paused fade; Deactivate replays it from the
 * start, and Activate halts it and restores that brightness.
 */
using Holoville.HOTween;
using UnityEngine;


public class ActivateFlare : MonoBehaviour 
{
    public LensFlare flare;

    protected Tweener _disableTween;
    protected float _brightness;

    void Awake()
    {
        if(flare)
        {
            _brightness = flare.brightness;
            // The fade lasts 1 / fadeSpeed seconds, so fadeSpeed 4 gives 0.25 s; AutoKill(false)
            // keeps the tween alive so that Restart can replay it.
            _disableTween = HOTween.To(
                flare,
                1 / flare.fadeSpeed,
                new TweenParms().AutoKill(false)
                    .Prop("brightness", 0f)
                    .OnComplete(() =>
                        {
                            flare.enabled = false;
                            return;
                        }
                    )
            );
            _disableTween.Pause();
        }
    }

    public void Activate()
    {
        if(flare)
        {
            // Stops a fade still running, so it does not switch the flare off again.
            _disableTween.Pause();
            flare.brightness = _brightness;
            flare.enabled = true;
        }
    }

    public void Deactivate()
    {
        if(flare)
        {
            _disableTween.Restart();
        }
    }
}
