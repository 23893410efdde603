/*
 * Shows the selected sprite instead of the normal one while the button is selected or hovered.
 */
using UnityEngine;

public class TvMenuButton : MonoBehaviour {

	public UISprite normal;
	public UISprite selected;

	void OnDisable()
	{
		// Resets to the normal look so the button is not left highlighted when it is enabled
		// again.
		normal.gameObject.SetActive(true);
		selected.gameObject.SetActive(false);
	}

	void OnSelect(bool isSelected)
	{
		if (isSelected)
		{
			normal.gameObject.SetActive(false);
			selected.gameObject.SetActive(true);
		}
		else
		{
			normal.gameObject.SetActive(true);
			selected.gameObject.SetActive(false);
		}
	}

	void OnHover(bool isSelected)
	{ 
		if (isSelected)
		{
			normal.gameObject.SetActive(false);
			selected.gameObject.SetActive(true);
		}
		else
		{
			normal.gameObject.SetActive(true);
			selected.gameObject.SetActive(false);
		}
	}
}
