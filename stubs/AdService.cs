// Stand-in for the interstitial ad service that TEShowInterstitial asks through
// SendMessage("RequestPlayHavenContent"): own code; records each request, shows nothing.
using UnityEngine;

public class InterstitialRequester : MonoBehaviour
{
    /// <summary>Host-readable: how many interstitials were asked for, and when last (Time.unscaledTime).</summary>
    public int requestCount;
    public float lastRequestTime = -1f;

    public void RequestPlayHavenContent()
    {
        requestCount++;
        lastRequestTime = Time.unscaledTime;
    }
}
