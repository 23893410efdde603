// Stand-in for the FastBloom (Unity Standard Assets image effect) and MobileCC camera effects:
// own code, fields as the game sets them (CameraEffects, UltraGraphicsManager); nothing is rendered.
using UnityEngine;

public class FastBloom : MonoBehaviour
{
    public float threshhold = 0.25f;
    public float intensity = 0.75f;
    public float blurSize = 1f;
    public int blurIterations = 2;
}

public class MobileCC : MonoBehaviour
{
    public AnimationCurve colorCurve;
}
