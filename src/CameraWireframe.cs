/*
 * Draws this camera's view in wireframe, switching GL wireframe on only around its own render.
 */
using UnityEngine;

public class CameraWireframe : MonoBehaviour {

	void OnPreRender()
	{
		GL.wireframe = true;
	}

	void OnPostRender()
	{
		GL.wireframe = false;
	}
}
