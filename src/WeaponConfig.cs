/*
 * A ScriptableObject asset holding the weapon catalogue and the ids of the starting weapons. Each
 * Definition lazily loads its prefab from Resources and caches the Weapon id read from it. Every
 * lookup by id compares against that cached id, so the first lookup can load every prefab it
 * passes. Lookups scan the list in order and stop at the first match.
 */
using UnityEngine;
using System.Collections.Generic;

// Config data with weapon settings
public class WeaponConfig : ScriptableObject
{

	[System.Serializable]
	public class Definition
	{
		public string name;
		public string		prefabName;
		public string		localizationCode;
		public List<WeaponSlot.SlotType>		suitableSlots;
		public int 			price;
		public string 		buttonActiveSprite;
		public string 		buttonInactiveSprite;
		public string 		amunitionSprite;
		public string 		weaponSpriteInMenu;
		public string 		dependencyWeaponName1;
		public string 		dependencyWeaponName2;
		public string 		shopSprite;
		public UIAtlas		atlas;
		public string 		shopMiniSprite;
		public string 		shopMiniSpriteGrey;
		public string		shopStats;
		public Vector2		shopSpriteOffset;
		
		public AnalyticsManager.AnalyticsEvent  analyticsEventName;

		[Multiline ()]
		public string description;

		private GameObject _weaponPrefab;
		protected string _weaponId;

		/// <summary>
		/// Caches only a non-empty id; an empty or null id is read again from the prefab on each
		/// access.
		/// </summary>
		public string WeapoinId 
		{
			get
			{
				if(string.IsNullOrEmpty(_weaponId))
				{
					_weaponId = WeaponPrefab.GetComponent<Weapon>().WeaponId;
				}

				return _weaponId;
			}
		}

		public GameObject WeaponPrefab 
		{
			get 
			{
				if(_weaponPrefab == null)
				{
					// prefabName is a path under a Resources folder's Prefabs directory; the
					// loaded prefab is kept for later calls.
					_weaponPrefab = (GameObject)Resources.Load("Prefabs/" + prefabName);
				}

				return _weaponPrefab;
			}
		}
	}

	public string initialMainWeaponId;
	public string initialLeftWeaponId;
	public string initialRightWeaponId;
	public string initialShipBodyWeaponId;
	public List<Definition> weaponDefinition;

	// Get definitions for given weapon slot
	public List<Definition> GetDefinitionsBySlot(WeaponSlot.SlotType weaponSlot)
	{
		// Returns a new list of definitions whose suitableSlots contain the slot, or an empty list
		// if none do.
		return weaponDefinition.FindAll (delegate (Definition definition) {
			return definition.suitableSlots.Contains (weaponSlot);	
		});
	}

	// Get sprite with weapon ammo indication
	public string GetWeaponAmmunitionSprite(string weaponId)
	{
		// Expects an id present in weaponDefinition; GetWeaponDefinition returns null for any
		// other.
		Definition def = GetWeaponDefinition(weaponId);

		return def.amunitionSprite;
	}

	// Get button sprite for active weapon
	public string GetActiveWeaponSprite(string weaponId)
	{
		Definition def = GetWeaponDefinition(weaponId);

		return def.buttonActiveSprite;
	}

	// Get sprite for weapon in inactive state
	public string GetInactiveWeaponSprite(string weaponId)
	{
		Definition def = GetWeaponDefinition(weaponId);
		
		return def.buttonInactiveSprite;
	}

	// Get weapon definition 
	public Definition GetWeaponDefinition(string weaponId)
	{
		// If two definitions share an id, the earlier one in the list is returned.
		foreach (Definition def in weaponDefinition) 
		{
			if( def.WeapoinId == weaponId )
			{
				return def;
			}
		}

		return null;
	}

	// Check if there is definition for the specidif weapon 
	public bool HasWeaponConf(string weaponId)
	{
		// Uses the same ordered scan as GetWeaponDefinition but only reports whether a match
		// exists.
		foreach (Definition def in weaponDefinition) 
		{
			if( def.WeapoinId == weaponId )
			{
				return true;
			}
		}

		return false;
	}
	
	// check if some weapon could be bought
	public bool SomeWeaponAvailableToBuy()
	{
		foreach (Definition def in weaponDefinition) 
		{
			// True as soon as one unbought weapon is affordable; e.g. with money 500, an unbought
			// weapon priced 500 qualifies.
			if(!PersistentManager<PersistentGameStateManager>.Instance.IsWeaponBought(def.WeapoinId) &&
			   PersistentManager<PersistentGameStateManager>.Instance.PlayerMoney >= def.price)
			{
				return true;
			}
		}

		return false;
	}
}
