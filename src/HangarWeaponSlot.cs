/*
 * Builds and manages one row of weapon tiles for a single slot type in the hangar. InitTiles runs
 * once: it creates a HangarWeaponTemplate for each weapon definition of slotType, lays the tiles
 * out left to right, and sizes the background to reach the equipped tile. Refresh later updates
 * every tile and resizes the background for a given page. Pressing or selecting the row switches
 * the controller to this slot type.
 */
using Holoville.HOTween;
using System.Collections.Generic;
using UnityEngine;

public class HangarWeaponSlot : MonoBehaviour
{
    public GameObject weaponTemplate;

    public WeaponSlot.SlotType slotType;

    public BuyButtonPC buy;

    private UISprite _background;

    private NewHangarController _weaponSelectController;
    private UIPlaySound _uiPlaySound;

    private List<WeaponConfig.Definition> _definitions;
    private List<HangarWeaponTemplate> _weapons;

    private bool _tilesInitialized;
    private Transform _transform;

    private bool _selectionDisabled;

    public bool SelectionDisabled
    {
        get
        {
            return _selectionDisabled;
        }
        set
        {
            _selectionDisabled = value;
        }
    }

    public void InitTiles(NewHangarController controller)
    {
        // Stays 0 when no tile is equipped; if several tiles report equipped, the last index wins.
        int equipedPage = 0;
        if (!_tilesInitialized)
        {
            _transform = transform;

            _definitions = PersistentManager<GameStateManager>.Instance.weaponConfiguration.GetDefinitionsBySlot(
               slotType);

            _weapons = new List<HangarWeaponTemplate>();

            for (int i = 0; i < _definitions.Count; i++)
            {
                GameObject weapon = Instantiate(weaponTemplate, Vector3.zero, Quaternion.identity) as GameObject;

                HangarWeaponTemplate template = weapon.GetComponent<HangarWeaponTemplate>();
                if (template != null)
                {
                    template.Initialize(_definitions[i], slotType, i, controller, buy);
                    _weapons.Add(template);

                    template.transform.parent = _transform;
                    // Tiles are spaced 220 units apart starting at x = 83, so index 0 sits at 83
                    // and index 2 at 523. The 0.9 scale set here overrides the scale of 1 that
                    // Initialize applied earlier.
                    template.transform.localPosition = new Vector3(83 + 220 * i, -94, 0);
                    template.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);

                    if(template.IsEquipped)
                    {
                        equipedPage = i;
                    }
                }
            }

            _weaponSelectController = controller;
            // Clears the hover highlight that Initialize shows on the equipped tile.
            InitHover(false);
            _tilesInitialized = true;

            // Expects a child named Background with a UISprite.
            _background = _transform.Find("Background").GetComponent<UISprite>();

            _uiPlaySound = GetComponent<UIPlaySound>();

            SetWidth(equipedPage);
        }
    }

    public void InitHover(bool isHover)
    {
        for (int i = 0; i < _weapons.Count; i++)
        {
            _weapons[i].InitHover(isHover);
        }
    }

    public void SetOnHoverAt(int index)
    {
        // Only the tile at index changes; an index outside the list changes nothing.
        for (int i = 0; i < _weapons.Count; i++)
        {
            if (i == index)
            {
                _weapons[i].SetHover(true);
            }
        }
    }

    public void SetOffHoverAt(int index)
    {
        for (int i = 0; i < _weapons.Count; i++)
        {
            if (i == index)
            {
                _weapons[i].SetHover(false);
            }
        }
    }

    public void Refresh(int page)
    {
        for (int i = 0; i < _weapons.Count; i++)
        {
            _weapons[i].Refresh();
        }

        SetWidth(page);
    }

    private void SetWidth(int page)
    {
        // Width grows by 190 per page from 160: page 0 gives 160 and page 2 gives 540. The change
        // is tweened over 0.1 s after a 0.1 s delay.
        int width = 160 + 190 * page;
        HOTween.To(_background, 0.1f, new TweenParms().Prop("width", width).Ease(EaseType.EaseInSine).Delay(0.1f));
    }

    private void OnPress(bool isPressed)
    {
        if (!_tilesInitialized)
        {
            return;
        }

        // On release, switches the controller and plays the sound only if this slot is not already
        // current. Presses before InitTiles were dropped above.
        if (!isPressed && _weaponSelectController.CurrentMenuSlotType != slotType)
        {
            _weaponSelectController.ChangeWeaponSlotType(slotType);
            _uiPlaySound.Play();
        }
    }

    public void OnSelect(bool isSelected)
    {
        if (isSelected)
        {
            // Selection is treated as a release, so selecting the row switches to its slot just as
            // a press does.
            OnPress(false);
        }
    }
}
