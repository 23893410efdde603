/*
 * Fills the detail panel for the weapon in focus. UpdateState refreshes the buy button, sets the
 * shop sprite, localized name and stats sprite, then shows or hides the price. Init must run
 * first, because it finds the child widgets and the buy button's Price child and initializes that
 * button.
 */
using UnityEngine;

public class HoveredItem : MonoBehaviour
{
    public BuyButtonPC buyButton;

    private UISprite _stats;
    private UISprite _shopTexture;
    private UILabel _name;
    private UILabel _price;

    private bool _initialized;
    private Transform _transform;
    private GameObject _priceObj;

    public void Init()
    {
        // Guarded so that repeated calls neither redo the lookups nor reinitialize the button.
        if (!_initialized)
        {
            _transform = transform;

            _shopTexture = _transform.Find("Texture").gameObject.GetComponent<UISprite>();
            _stats = _transform.Find("Stats").gameObject.GetComponent<UISprite>();
            _name = _transform.Find("Name").gameObject.GetComponentInChildren<UILabel>();
            // The price widget lives under the buy button, not under this panel.
            _priceObj = buyButton.transform.Find("Price").gameObject;
            _price = _priceObj.GetComponentInChildren<UILabel>();

            buyButton.Init();
            _initialized = true;
        }
    }

    public void UpdateState(WeaponConfig.Definition definition)
    {
        buyButton.ChangeState();        

        _shopTexture.spriteName = definition.shopSprite;
        _name.text = PersistentManager<LocalizationManager>.Instance.GetLocalizedText(definition.localizationCode);
        _stats.spriteName = definition.shopStats;

        CheckPrices(definition);
    }

    public void CheckPrices(WeaponConfig.Definition definition)
    {
        var isBought = PersistentManager<PersistentGameStateManager>.Instance.IsWeaponBought(definition.WeapoinId);

        // The price is hidden for owned weapons and for weapons locked by either dependency.
        // Otherwise it is shown, even when the player cannot afford it.
        if (isBought)
        {
            _priceObj.SetActive(false);
        }
        else
        {
            if (!string.IsNullOrEmpty(definition.dependencyWeaponName1)
                && !PersistentManager<PersistentGameStateManager>.Instance.IsWeaponBought(definition.dependencyWeaponName1))
            {
                _priceObj.SetActive(false);
            }
			else if (!string.IsNullOrEmpty(definition.dependencyWeaponName2)
			         && !PersistentManager<PersistentGameStateManager>.Instance.IsWeaponBought(definition.dependencyWeaponName2))
			{
				_priceObj.SetActive(false);
			}
            else
            {
                int price = definition.price;
                int playerMoney = PersistentManager<PersistentGameStateManager>.Instance.PlayerMoney;

                _priceObj.SetActive(true);
                _price.text = price.ToString();
            }
        }
    }
}
