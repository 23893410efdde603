/*
 * At start, sets up crash reporting, then fades the background texture's alpha to zero over one
 * second and loads the AndroidLoader scene when the fade completes.
 */
using UnityEngine;
using Holoville.HOTween;

public class FabricInitializer : MonoBehaviour {
    public UITexture background;
    protected bool _downloadStarted = false;
    protected string _expPath = null;
    protected bool _fadeInDone = false;

	void Start()
	{
		UnityEngine.CrashLog.CrashReporting.Init("YOUR_CRASH_REPORTING_APP_ID", string.Empty, string.Empty);

        HOTween.To(background, 1.0f, new TweenParms().Prop("alpha", 0.0f).OnComplete(()=>{Application.LoadLevel("AndroidLoader");}));
	}
}
