/*
 * Positions, fades and scales one entry of a sliding level list, using the spacing, alpha and
 * scale tables in the controller's config. Initialize binds the entry once to a controller and a
 * level index. Init then snaps it into place, or Slide tweens it there, from the entry index and
 * the list's current step. Distance from the centre gives a band from 0 to 3, which indexes the
 * alpha and scale tables. Lock state decides whether the level or the locked sprite shows.
 * Initialize must run first, because every other method reads the controller and sprites it
 * stores.
 */
using UnityEngine;
using Holoville.HOTween;

public class MenuLevel : MonoBehaviour {
    public string levelName;

    private UISprite _levelSprite;
    private UISprite _lockedSprite;
    private UISprite _hoverSprite;

    private bool _initialized;

    private bool _wasHovered;

    private LevelListControllerPC _controller;

    /// <summary>
    /// The body runs only once, and later calls are ignored. Children named Hover, SpriteLocked and
    /// Sprite must exist. If GetLevelByIndex returns null, the icon, levelName and object name stay
    /// unchanged.
    /// </summary>
    public void Initialize(int index, LevelListControllerPC controller) {
        if (!this._initialized) {
            this._controller = controller;
            this._hoverSprite = this.transform.Find("Hover").gameObject.GetComponent<UISprite>();
            this._lockedSprite = this.transform.Find("SpriteLocked").gameObject.GetComponent<UISprite>();
            this._levelSprite = this.transform.Find("Sprite").gameObject.GetComponent<UISprite>();
            LevelManager.LevelConfig lvCfg = PersistentManager<LevelManager>.Instance.GetLevelByIndex(index);
            if (lvCfg != null) {
                this._levelSprite.spriteName = lvCfg.menuIconName;
                this.levelName = lvCfg.level;
                this.gameObject.name = this.levelName;
            }
            this._initialized = true;
        }
    }

    /// <summary>
    /// Places the entry with no motion. CheckAlpha sets both alphas, then scale is set again from
    /// the scale band, replacing the scale CheckAlpha wrote.
    /// </summary>
    public void Init(bool isHover, int index, int steps) {
        this.IsUnlocked();
        Vector3 newPos = this.CheckDestination(index, steps);
        this.CheckAlpha(newPos);
        this.transform.localPosition = newPos;
        this.DisableHover();
        int scaleOffset = this.CheckOffsetLevel(newPos, this._controller.config.scaleOffset);
        this.transform.localScale = this._controller.config.scaleLevels[scaleOffset];
        if (isHover) {
            this._wasHovered = true;
            this._hoverSprite.alpha = 1f;
        } else {
            this._wasHovered = false;
            this._hoverSprite.alpha = 0f;
        }
    }

    /// <summary>
    /// All four tweens are inserted at time zero, so position, both sprite alphas and scale move
    /// together over tweenersTime. The hover fade in SetHover runs on its own over twice that time.
    /// </summary>
    public void Slide(bool isHovered, int index, int steps) {
        Vector3 newPos = this.CheckDestination(index, steps);
        this.IsUnlocked();

        int alphaOffset = this.CheckOffsetLevel(newPos, this._controller.config.alphaOffset);
        int scaleOffset = this.CheckOffsetLevel(newPos, this._controller.config.scaleOffset);

        Sequence seq = new Sequence();
        seq.Insert(0, HOTween.To(this.transform, this._controller.config.tweenersTime, new TweenParms().Prop("localPosition", newPos).Ease(EaseType.EaseInCubic)));
        seq.Insert(0, HOTween.To(this._levelSprite, this._controller.config.tweenersTime, new TweenParms().Prop("alpha", this._controller.config.alphaLevels[alphaOffset]).Ease(EaseType.EaseInCubic)));
        seq.Insert(0, HOTween.To(this._lockedSprite, this._controller.config.tweenersTime, new TweenParms().Prop("alpha", this._controller.config.alphaLevels[alphaOffset]).Ease(EaseType.EaseInCubic)));
        seq.Insert(0, HOTween.To(this.transform, this._controller.config.tweenersTime, new TweenParms().Prop("localScale", this._controller.config.scaleLevels[scaleOffset]).Ease(EaseType.EaseInCubic)));

        float hoverTo = 0f;
        if (isHovered) {
            this._wasHovered = true;
            hoverTo = 1f;
        } else {
            this._wasHovered = false;
            hoverTo = 0f;
        }
        seq.Play();

        this.SetHover(isHovered);
    }

    /// <summary>
    /// Gives x = (index - steps) * levelOffset.x, pushed bonusOffset.x further from the centre on
    /// either side. Example: levelOffset.x 200, bonusOffset.x 50 and steps 2 give -450 for index 0,
    /// 0 for index 2 and 250 for index 3.
    /// </summary>
    private Vector3 CheckDestination(int index, int steps) {
        Vector3 newPos = Vector3.zero;
        newPos.y = 0f;
        if (index < steps) {
            newPos.x = index * this._controller.config.levelOffset.x - (steps * this._controller.config.levelOffset.x) - this._controller.config.bonusOffset.x;
        } else if (index > steps) {
            newPos.x = index * this._controller.config.levelOffset.x - (steps * this._controller.config.levelOffset.x) + this._controller.config.bonusOffset.x;
        } else {
            newPos.x = index * this._controller.config.levelOffset.x - (steps * this._controller.config.levelOffset.x);
        }

        return newPos;
    }

    /// <summary>
    /// Bands x by whole multiples of offset, using strict comparisons. With offset 200, x 150 gives
    /// 0, 400 gives 1, 600 gives 2 and -650 gives 3. Any table indexed by the result needs four
    /// entries to cover every band.
    /// </summary>
    private int CheckOffsetLevel(Vector3 destination, float offset) {
        if (destination.x > 3 * offset || destination.x < -(3 * offset)) {
            return 3;
        } else if (destination.x > 2 * offset || destination.x < -(2 * offset)) {
            return 2;
        } else if (destination.x > offset || destination.x < -offset) {
            return 1;
        }
        return 0;
    }

    private void CheckAlpha(Vector3 destination) {
        int toIndex = this.CheckOffsetLevel(destination, this._controller.config.alphaOffset);

        // Zero-length tweens set both alphas at once.
        HOTween.To(this._levelSprite, 0, new TweenParms().Prop("alpha", this._controller.config.alphaLevels[toIndex]));
        HOTween.To(this._lockedSprite, 0, new TweenParms().Prop("alpha", this._controller.config.alphaLevels[toIndex]));
        this.transform.localScale = this._controller.config.scaleLevels[toIndex];
    }

    public void SetHover(bool hover) {
        float to = (hover) ? 1f : 0f;
        float time = this._controller.config.tweenersTime * 2;
        HOTween.To(this._hoverSprite, time, new TweenParms().Prop("alpha", to).Ease(EaseType.EaseInCubic));
    }

    public void DisableHover() {
        this._hoverSprite.alpha = 0f;
    }

    /// <summary>
    /// Before Initialize this does nothing. After it, exactly one of the level sprite and the
    /// locked sprite is enabled.
    /// </summary>
    private void IsUnlocked() {
        if (this._initialized) {
            if (PersistentManager<PersistentGameStateManager>.Instance.IsLeveUnlocked(this.levelName)) {
                this._lockedSprite.enabled = false;
                this._levelSprite.enabled = true;
            } else {
                this._lockedSprite.enabled = true;
                this._levelSprite.enabled = false;
            }
        }
    }
}
