using System.Collections.Generic;
using UnityEngine;

public class WeaponSlot : Base {
    public GameObject weaponPrefab;
    public ExhaustEmitter exhaustEmitter;
    public SlotType slot;
    Weapon _weapon;
    Health _playerHealth;
    Energy _playerEnergy;

    public enum SlotType {
        MAIN,
        LEFT,
        RIGHT,
        SHIP_BODY,
        NONE
    }

    /// <summary>
    /// Runs the startup sequence: it caches the player's Health and Energy, clears a pre-placed
    /// child weapon, then picks the prefab and spawns it. LoadWeaponPrefab must run before
    /// InitWeapon so that the persisted choice is the one instantiated.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        var playerShip = GameObject.FindGameObjectWithTag("Player");
        _playerHealth = playerShip.GetComponent<Health>();
        _playerEnergy = playerShip.GetComponent<Energy>();

        // Remove any weapons already in place
        if (transform.childCount > 0) {
            Destroy(transform.GetChild(0).gameObject);
        }

        LoadWeaponPrefab();
        InitWeapon();
    }

    // If this weapon required different health params, set them
    void ApplyHealthParams() {
        // Only the ship body slot reshapes the player's health. Current health is set to the new
        // maximum, so a prefab with maxHealth 150 leaves the player at 150 of 150.
        if (slot == SlotType.SHIP_BODY) {
            var weaponHealth = weaponPrefab.GetComponent<Health>();
            if (weaponHealth != null) {
                _playerHealth.CurrentHealth = weaponHealth.maxHealth;
                _playerHealth.maxHealth = weaponHealth.maxHealth;
            }
        }
    }

    // If this weapon required different energy params, set them
    void ApplyEnergyParams() {
        // Copies the body prefab's energy tuning onto the player; the other slots leave energy
        // untouched.
        if (slot == SlotType.SHIP_BODY) {
            var weaponEnergy = weaponPrefab.GetComponent<Energy>();
            if (weaponEnergy != null) {
                _playerEnergy.maxEnergy = weaponEnergy.maxEnergy;
                _playerEnergy.refillRate = weaponEnergy.refillRate;
                _playerEnergy.refillDelay = weaponEnergy.refillDelay;
            }
        }
    }

    void LoadWeaponPrefab() {
        var loadedWeapon = PersistentGameStateManager.Instance.LoadWeaponPrefab(slot);
        // A null result keeps the prefab assigned in the inspector as the fallback.
        if (loadedWeapon != null) {
            weaponPrefab = loadedWeapon;
        }        
    }

    void InitWeapon() {
        // The new weapon is parented and zeroed so it sits exactly at the slot's position and
        // rotation. It is also given the player's aim and velocity components.
        _weapon = Instantiate(weaponPrefab).GetComponent<Weapon>();
        _weapon.transform.parent = transform;
        _weapon.transform.localPosition = Vector3.zero;
        _weapon.transform.localRotation = Quaternion.identity;
        var playerShip = GameObject.FindGameObjectWithTag("Player");
        _weapon.AimController = playerShip.GetComponent<AimController>();
        _weapon.VelocityMeter = playerShip.GetComponent<VelocityMeter>();
        _weapon.InitExhaustEmitter(exhaustEmitter);

        ApplyHealthParams();
        ApplyEnergyParams();
    }

    public Weapon Weapon {
        get { return _weapon; }
    }

    public SlotType Placement {
        get { return slot; }
    }

    public static WeaponSlot GetWeaponSlot(SlotType slot) {
        var playerShip = GameObject.FindGameObjectWithTag("Player");
        // Returns the first matching slot in hierarchy order, or null when the player has no slot
        // with that placement.
        foreach (var weaponSlot in playerShip.GetComponentsInChildren<WeaponSlot>()) {
            if (weaponSlot.Placement == slot) {
                return weaponSlot;
            }
        }
        return null;
    }

    public static Dictionary<SlotType, WeaponSlot> SlotMap {
        get {
            // Rebuilt on every access. If two slots share a placement, the later one in hierarchy
            // order wins.
            var map = new Dictionary<SlotType, WeaponSlot>();
            var playerShip = GameObject.FindGameObjectWithTag("Player");
            foreach (var weaponSlot in playerShip.GetComponentsInChildren<WeaponSlot>()) {
                map[weaponSlot.Placement] = weaponSlot;
            }
            return map;
        }
    }

    public void changeWeapon(GameObject weaponPrefab){
         this.weaponPrefab = weaponPrefab;
          // Destroy is deferred to the end of the frame, and InitWeapon appends the new weapon as
          // a later child, so index 0 is still the old weapon here.
          Destroy(transform.GetChild(0).gameObject);
          InitWeapon();
    }
}
