using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tints the menu background by the newest unlocked level, falling back to defaultColor.
/// </summary>
public class MenuBgTint : MonoBehaviour {

    // This method just exists so that we can call it after loading the menu scene. OnEnable, Start, and Awake seem to be called
    // on the new menu's bg before we change the boolean unlocked enemies, so we wind up looking at the values from the last game
    // until we return to the menu.
    public void UpdateColor() {
        UISprite sprite = GetComponent<UISprite>();
        Color newColor = defaultColor;
        foreach (Lv2Color lv2 in levelOverride) {
            // The first matching entry wins, so duplicate levels in the list are ignored after the
            // first.
            if (lv2.level == PersistentManager<PersistentGameStateManager>.Instance.NewestUnlockedLevelName) {
                newColor = lv2.color;
                break;
            }
        }
        sprite.color = newColor;
    }
	
	public Color defaultColor;
	
	[System.Serializable]
	public class Lv2Color {
		public string level;
		public Color color;
	}
	public List<Lv2Color> levelOverride;

    void OnEnable() {
        UpdateColor();
    }
}
