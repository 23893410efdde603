using UnityEngine;

public class AlignToCamera : MonoBehaviour {

	UnityEngine.Camera _camera;
	Transform _transform;
	// Use this for initialization
	void Start () {
		_camera = UnityEngine.Camera.main;
		_transform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Points the object along the camera ray through its own screen position, so it faces the
		// camera the way a perspective view sees it, not just the camera's forward axis.
		_transform.forward = _camera.ScreenPointToRay(_camera.WorldToScreenPoint(_transform.position)).direction;
	}
}
