/*
 * Copies the six face textures of the current RenderSettings skybox onto six child quads, at start
 * and after every level-load notification, so a mesh-based sky shows the level's skybox. Nothing
 * changes when no skybox material is set.
 */
using UnityEngine;

public class CustomSkybox : MonoBehaviour
{
	public CustomSkybox ()
	{
	}

	void Start () 
	{
        NotificationManager.Instance.AddListener(new OnNotificationDelegate(OnLevelLoad), NotificationType.OnLevelLoad);
        // Runs once right away with an empty notification, since a level may already be loaded;
        // the handler ignores its argument.
        OnLevelLoad(default(Notification));
	}

    /// <summary>
    /// Fill custom skybox with actual level skybox.
    /// </summary>
    void OnLevelLoad(Notification note)
    {
        Material skybox = RenderSettings.skybox;
        // The children must be in the order back, front, down, up, right, left, each with a
        // MeshRenderer, to match GetChild indices 0 to 5 below.
        Transform myTransform = transform;

        if(skybox == null)
        {
            return;
        }

        ((MeshRenderer)myTransform.GetChild(0).GetComponent(typeof(MeshRenderer))).material.mainTexture
            = skybox.GetTexture("_BackTex");

        ((MeshRenderer)myTransform.GetChild(1).GetComponent(typeof(MeshRenderer))).material.mainTexture
            = skybox.GetTexture("_FrontTex");

        ((MeshRenderer)myTransform.GetChild(2).GetComponent(typeof(MeshRenderer))).material.mainTexture
            = skybox.GetTexture("_DownTex");

        ((MeshRenderer)myTransform.GetChild(3).GetComponent(typeof(MeshRenderer))).material.mainTexture
            = skybox.GetTexture("_UpTex");

        ((MeshRenderer)myTransform.GetChild(4).GetComponent(typeof(MeshRenderer))).material.mainTexture
            = skybox.GetTexture("_RightTex");

        ((MeshRenderer)myTransform.GetChild(5).GetComponent(typeof(MeshRenderer))).material.mainTexture
            = skybox.GetTexture("_LeftTex");

    }
    
    void OnDestroy()
    {
        if(NotificationManager.HasInstance)
        {
            NotificationManager.Instance.RemoveListener(new OnNotificationDelegate(OnLevelLoad));
        }
    }
}
