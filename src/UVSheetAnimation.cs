using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Animates a sprite sheet of columns x rows frames on its renderer's material by moving the
/// texture offset, frame 0 at the top left, row by row. PlayOneShoot plays the frames once at
/// framesPerSecond and then raises AnimDone; a new shot starts over.
/// </summary>
public class UVSheetAnimation : MonoBehaviour {

	public int columns = 1;
	public int rows = 1;
	public float framesPerSecond = 30f;

	public event Action AnimDone = delegate {};

	private Material _material;

	void Awake() {
		_material = GetComponent<Renderer>().material;
		_material.mainTextureScale = new Vector2(1f / columns, 1f / rows);
	}

	public void PlayOneShoot() {
		StopAllCoroutines();
		StartCoroutine(PlayFrames());
	}

	private IEnumerator PlayFrames() {
		for (float t = 0f; t * framesPerSecond < columns * rows; t += Time.deltaTime) {
			int frame = (int)(t * framesPerSecond);
			// Texture v runs upward, so the first row is the top one.
			_material.mainTextureOffset = new Vector2((float)(frame % columns) / columns, 1f - (float)(frame / columns + 1) / rows);
			yield return null;
		}
		AnimDone();
	}
}
