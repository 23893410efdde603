// Stand-in for the interstitial ad service that TEShowInterstitial asks through
// SendMessage("RequestPlayHavenContent"): own code; records each request, shows nothing.
using UnityEngine;

public class InterstitialRequester : MonoBehaviour
{
    /// <summary>Host-readable: how many interstitials were asked for.</summary>
    public int requestCount;

    public void RequestPlayHavenContent()
    {
        requestCount++;
    }
}
