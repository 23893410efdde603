/*
 * At start, asks Android's UiModeManager for the current mode type through the JNI bridge and
 * records in the persistent game state whether it equals the television mode type.
 */
using UnityEngine;

public class AndroidTVDetector : MonoBehaviour {
	void Start()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaClass contextClass = new AndroidJavaClass("android.content.Context");
		AndroidJavaObject uiModeService = contextClass.GetStatic<AndroidJavaObject>("UI_MODE_SERVICE");
		
		AndroidJavaObject uiModeManager = jo.Call<AndroidJavaObject>("getSystemService", uiModeService);

		int uiMode = uiModeManager.Call<int>("getCurrentModeType");

		AndroidJavaClass configurationClass = new AndroidJavaClass("android.content.res.Configuration");
		int modeType = configurationClass.GetStatic<int>("UI_MODE_TYPE_TELEVISION");

		// Any other mode type sets the flag to false, so the flag is written on every start.
		if( modeType == uiMode )
		{
			PersistentManager<PersistentGameStateManager>.Instance.IsAndroidTV = true;
		}
		else
		{
			PersistentManager<PersistentGameStateManager>.Instance.IsAndroidTV = false;
		}
	}
}
