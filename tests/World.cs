using UnityEngine;

/// <summary>Scene parts the effects and world tests share: objects, the managers and a main camera.</summary>
static class World
{
	public static T Add<T>(string name, Transform parent = null, Vector3 pos = default(Vector3)) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = pos;
		return go.AddComponent<T>();
	}

	/// <summary>The managers (kept across loads) and a main camera at pos facing the origin.</summary>
	public static Camera Cam(Vector3 pos)
	{
		Add<NotificationManager>("Managers").gameObject.AddComponent<LevelManager>();
		var cam = Add<Camera>("Main Camera", null, pos);
		cam.tag = "MainCamera";
		cam.transform.LookAt(Vector3.zero, Vector3.forward);
		return cam;
	}

	public static void CameraChange(Component cam)
	{
		NotificationManager.Instance.SendNotification(NotificationType.OnCameraChange, cam.gameObject);
	}
}
