/// <summary>
/// The colour wrapper of a sprite (the HUD buttons' fade in TEHUDVisibility).
/// </summary>
public class UISpriteColorWrapper : UIWidgetColorWrapper {
}
