/*
 * Swaps the sign-in sprites to the Google Play button sprite and raises the object's local y by
 * offset. The sprite swap runs in Awake and once more after the first cloud sync. Refresh
 * unsubscribes itself after that run, and OnDestroy removes the handler if it is still attached.
 */
using UnityEngine;


public class MoveOnAndroid : MonoBehaviour {
    public UISprite[] gameCenterSprites;
    public UIButton[] gameCenterButtons;
    public UISprite googlePlayGamesIcon;
    public string googlePlayButtonSpriteName;
	public float offset = 18.0f;
    public float wp8Offset = 20.0f;

    void Awake() {
        SetMove();

		Vector3 newPosition = transform.localPosition;
		newPosition.y += offset;
		transform.localPosition = newPosition;

        // Reapplied once after the first cloud sync, then unsubscribed in Refresh or OnDestroy.
        CloudPrefs.OnCloudSync += Refresh;
    }

    void OnDestroy() {
        CloudPrefs.OnCloudSync -= Refresh;
    }

    protected void Refresh() {
        SetMove();
        CloudPrefs.OnCloudSync -= Refresh;
    }

    /// <summary>
    /// The icon is disabled while every listed sprite and each button's normal sprite is renamed,
    /// then enabled again.
    /// </summary>
    protected void SetMove() {
        this.googlePlayGamesIcon.enabled = false;
        foreach (UISprite sprite in gameCenterSprites) {
            sprite.spriteName = googlePlayButtonSpriteName;
        }
        foreach (UIButton button in gameCenterButtons) {
            button.normalSprite = googlePlayButtonSpriteName;
        }
        this.googlePlayGamesIcon.enabled = true;
    }
}
