/*
 * Pages the weapon menu on release: NEXT and DOWN both call slidePageNext, and PREV and UP both
 * call slidePagePrev on the NewHangarController from menuWeaponSelect.
 */
using UnityEngine;

public class GridButton : MonoBehaviour 
{
	public enum SlideDirection
	{
		PREV,
		NEXT,
		UP,
		DOWN
	}
	
	public SlideDirection slideDirection;
	public GameObject menuWeaponSelect;
	private NewHangarController _weaponSelectController;
	private UISprite _slideSprite;
	private bool _active = true;
	
	private void Awake()
	{
		Init();
	}
	
	private void OnPress(bool isPressed)
	{
		if(!_active) return;
		
		if (!isPressed)
		{
			if (slideDirection == SlideDirection.NEXT)
			{
				_weaponSelectController.slidePageNext();
			}
			else if (slideDirection == SlideDirection.PREV)
			{
				_weaponSelectController.slidePagePrev();
			}
			else if (slideDirection == SlideDirection.UP)
			{
				_weaponSelectController.slidePagePrev();
			}
			else if (slideDirection == SlideDirection.DOWN)
			{
				_weaponSelectController.slidePageNext();
			}
		}
	}
	
	protected void Init()
	{
		// The null check means the lookups run once, even if Init is called again after Awake.
		if (!_weaponSelectController)
		{
			_weaponSelectController = menuWeaponSelect.GetComponent<NewHangarController>();
			_slideSprite = GetComponentInChildren<UISprite>();
		}
	}
}
