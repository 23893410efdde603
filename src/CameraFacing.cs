/*
 * Each frame, rotates this object so its forward axis runs along the reference camera's backward
 * direction (or its forward direction when reverseFace is set). Its up axis follows the
 * camera-rotated axis chosen by the axis field.
 */
using UnityEngine;

public class CameraFacing : MonoBehaviour {
	public enum Axis {up = 0, down = 1, left = 2, right = 3, forward = 4, back = 5}
	private Camera referenceCamera;
	public bool reverseFace = false;
	public Axis axis = Axis.up;
	
	public Vector3 GetAxis(Axis refAxis)
	{
		switch(refAxis)
		{
			case Axis.down:
			   return Vector3.down;
			case Axis.forward:
			   return Vector3.forward;
			case Axis.back:
			   return Vector3.back;
			case Axis.left:
			   return Vector3.left;
			case Axis.right:
			   return Vector3.right;
			default:
			   return Vector3.up;
		}
	}
	
	void Awake () 
	{
		// referenceCamera is private and set only here, so it is always the main camera found at
		// Awake.
		if(!referenceCamera)
			referenceCamera = Camera.main;
	}

	void Update () 
	{
		Vector3 targetPos = transform.position + referenceCamera.transform.rotation * 
		                    (reverseFace ? Vector3.forward : Vector3.back);
		Vector3 targetOrientation = referenceCamera.transform.rotation * GetAxis(axis);
		
		transform.LookAt(targetPos, targetOrientation);
	}
}
