/*
 * Tags a light with a debug category; it holds only the chosen type.
 */
using UnityEngine;

public class DebugLight : MonoBehaviour {
	public enum LightType
	{
		BULLET,
		EXPLOSION,		
		ENVIRO,
		BODY
	};

	public LightType lightType;
}
