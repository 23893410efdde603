/*
 * One weapon tile in a hangar slot row. Initialize finds its child sprites by name, assigns the
 * definition's sprite names and calls Refresh. Refresh shows the full sprite for owned weapons and
 * a locked or unlocked grey sprite otherwise, and fades the equipped marker when the equipped
 * weapon changes. Hovering selects the tile through the controller by page and slot type, and
 * presses go straight to the shared BuyButtonPC.
 */
using Holoville.HOTween;
using UnityEngine;

public class HangarWeaponTemplate : MonoBehaviour
{
    private UISprite _weaponSprite;
    private UISprite _equipedSprite;
    private UISprite _hoverSprite;

    private UISprite _unlocked;
    private UISprite _locked;

    private Transform _transform;
    private WeaponConfig.Definition _definition;
    private WeaponSlot.SlotType _slotType;
    /// <summary>
    /// Last equipped state that Refresh acted on. Comparing it with the persisted state makes the
    /// marker fade only when that state changes.
    /// </summary>
    private bool _prevEquipped;
    private int _page;

    private NewHangarController _controller;
    private BuyButtonPC _buy;

    public bool IsEquipped
    {
        get
        {
            return _definition.WeapoinId == PersistentManager<PersistentGameStateManager>.Instance.GetCurrentWeaponId(_slotType);
        }
    }

    public void Initialize(WeaponConfig.Definition definition, WeaponSlot.SlotType slotType, int page, NewHangarController controller, BuyButtonPC buy)
    {
        _transform = transform;
        _definition = definition;
        _slotType = slotType;
        _page = page;
        _controller = controller;
        _buy = buy;

        // Each of these children must exist under the tile with this exact name.
        _weaponSprite = _transform.Find("WeaponTexture").gameObject.GetComponent<UISprite>();
        _hoverSprite = _transform.Find("HoverTexture").gameObject.GetComponent<UISprite>();
        _equipedSprite = _transform.Find("EquipedTexture").gameObject.GetComponent<UISprite>();

        _unlocked = _transform.Find("WeaponTextureUnlocked").gameObject.GetComponent<UISprite>();
        _locked = _transform.Find("WeaponTextureLocked").gameObject.GetComponent<UISprite>();

        _transform.localScale = new Vector3(1f, 1f, 1f);

        _weaponSprite.spriteName = _definition.shopMiniSprite;
        // Locked and unlocked tiles use the same grey sprite and differ only in which object is
        // active.
        _unlocked.spriteName = _definition.shopMiniSpriteGrey;
        _locked.spriteName = _definition.shopMiniSpriteGrey;

        _prevEquipped = _definition.WeapoinId == PersistentManager<PersistentGameStateManager>.Instance.GetCurrentWeaponId(_slotType);
        _equipedSprite.alpha = _prevEquipped ? 1 : 0;

        gameObject.name = definition.WeapoinId;

        // The hover sprite starts visible on the equipped tile; HangarWeaponSlot.InitTiles clears
        // it afterward with InitHover(false).
        _hoverSprite.alpha = _prevEquipped ? 1 : 0;

        Refresh();
    }

    public void InitHover(bool isHover)
    {
        _hoverSprite.alpha = isHover ? 1 : 0;
    }

    public void SetHover(bool hover)
    {
        float alpha = hover ? 1f : 0f;
        HOTween.To(_hoverSprite, 0.2f, new TweenParms().Prop("alpha", alpha).Ease(EaseType.Linear));
    }

    public void Refresh()
    {
        // DisableAll leaves the equipped marker alone, so it keeps its alpha between refreshes.
        DisableAll();

        bool isBought = PersistentManager<PersistentGameStateManager>.Instance.IsWeaponBought(_definition.WeapoinId);

        if(isBought)
        {
            _weaponSprite.gameObject.SetActive(true);
            // Example: after this weapon is equipped, the persisted id matches while _prevEquipped
            // is still false, so the marker fades in over 0.2 s. The previously equipped tile
            // takes the next branch and fades out.
            if(!_prevEquipped && _definition.WeapoinId == PersistentManager<PersistentGameStateManager>.Instance.GetCurrentWeaponId(_slotType))
            {
                HOTween.To(_equipedSprite, 0.2f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.EaseInCubic));
                _prevEquipped = true;
            }
            else if(_prevEquipped && _definition.WeapoinId != PersistentManager<PersistentGameStateManager>.Instance.GetCurrentWeaponId(_slotType))
            {
                HOTween.To(_equipedSprite, 0.2f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.EaseInCubic));
                _prevEquipped = false;
            }
        }
        else
        {
            // Uses the same dependency order as BuyButtonPC.ChangeState; a null or empty name
            // means no requirement.
            if (!string.IsNullOrEmpty(_definition.dependencyWeaponName1)
                && !PersistentManager<PersistentGameStateManager>.Instance.IsWeaponBought(_definition.dependencyWeaponName1))
            {
                _locked.gameObject.SetActive(true);
            }
			else if (!string.IsNullOrEmpty(_definition.dependencyWeaponName2)
			         && !PersistentManager<PersistentGameStateManager>.Instance.IsWeaponBought(_definition.dependencyWeaponName2))
			{
				_locked.gameObject.SetActive(true);
			}
            else
            {
                _unlocked.gameObject.SetActive(true);
            }
        }
    }

    private void DisableAll()
    {
        _weaponSprite.gameObject.SetActive(false);
        _unlocked.gameObject.SetActive(false);
        _locked.gameObject.SetActive(false);
    }

    public void OnHover(bool isSelected)
    {
        if (isSelected)
        {
            // _page is the tile's index in its row, so hovering selects that index within this
            // slot type.
            _controller.Select(_page, _slotType);
        }
    }

    public void OnPress(bool isPressed)
    {
        _buy.OnPress(isPressed);
    }
}
