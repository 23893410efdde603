/*
 * Timeline event that turns the player's controls and weapon slots on and off. The player is found
 * by tag on the first action. Each action then toggles its ShipMotor along with the InputMapper
 * freeze, resets the player's local pose, or freezes weapon slots. Start subscribes to
 * player-death and checkpoint-restore notifications, so a death disables controls and a restore
 * enables them; OnDestroy unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 * Controls player
 */
public class TEControlsSwitch : TimelineEvent 
{
    public enum Action
    {
        ENABLE,
        DISABLE,
        RESET_POSITION,

        DISABLE_MAIN_SLOT,
        DISABLE_LEFT_SLOT,
        DISABLE_RIGHT_SLOT,

        ENABLE_MAIN_SLOT,
        ENABLE_LEFT_SLOT,
        ENABLE_RIGHT_SLOT,

        DISABLE_ALL_SLOTS
    }

    protected GameObject _playerGo;
    protected Transform _playerTransform;
    /// <summary>
    /// Set only at the end of Start, so OnDestroy removes listeners only when they were actually
    /// added.
    /// </summary>
    protected bool _started;
    /// <summary>
    /// Taken from this component's own transform at Start, but RESET_POSITION writes it to the
    /// player's transform.
    /// </summary>
    protected Vector3 _initialPosition;
    protected InputMapper _inputMapper;

    protected override void Awake()
    {
        base.Awake();
        // The InputMapper is read from this same GameObject. ENABLE, DISABLE and every slot action
        // call it directly.
        _inputMapper = GetComponent<InputMapper>();
    }

    protected override void Start()
    {
        base.Start();

        NotificationManager.Instance.AddListener(OnPlayerDeath, NotificationType.OnPlayerDeath);
        NotificationManager.Instance.AddListener(OnCheckpointRestored, NotificationType.OnCheckpointRestored);

        _started = true;
        _initialPosition = TransformCached.localPosition;
    }

    void OnDestroy() {
        // HasInstance is checked so that no manager is fetched through Instance just to
        // unsubscribe.
        if (_started && NotificationManager.HasInstance) {
            NotificationManager.Instance.RemoveListeners(OnPlayerDeath, OnCheckpointRestored);
        }
    }

    public void OnPlayerDeath(Notification note)
    {
        StartEvent((int)Action.DISABLE);
    }

    void OnCheckpointRestored(Notification note) {
        // The Action overload casts to int and reaches the same DoAction path as the int overload.
        StartEvent(Action.ENABLE);
    }

    public override void StartEvent(int actionId)
    {
        DoAction(actionId);
    }

    public void StartEvent(Action action) {
        StartEvent((int)action);
    }

    public override void EditorStartEvent(int actionId)
    {
        
    }

    public override void UpdateTo(int actionId, float localTime)
    {
        
    }

    public override Dictionary<int, string> Actions
    {
        get {
            return new Dictionary<int, string> 
        {
            {(int)Action.ENABLE, "Enable player controls"},
            {(int)Action.DISABLE, "Disable player controls"},
            {(int)Action.RESET_POSITION, "Reset player (local) position"},
            
            {(int)Action.DISABLE_MAIN_SLOT, "Disable main weapon"},
            {(int)Action.DISABLE_LEFT_SLOT, "Disable left weapon"},
            {(int)Action.DISABLE_RIGHT_SLOT, "Disable right weapon"},
            
            {(int)Action.ENABLE_MAIN_SLOT, "Enable main weapon"},
            {(int)Action.ENABLE_LEFT_SLOT, "Enable left weapon"},
            {(int)Action.ENABLE_RIGHT_SLOT, "Enable right weapon"},
            {(int)Action.DISABLE_ALL_SLOTS, "Disable all weapons"},
        }; }
    }

    public override float GetDuration(int actionId)
    {
        return 0;
    }

    public override string GetName(int actionid)
    {
        return Actions[actionid];
    }

    protected void DoAction(int actionId)
    {
        // The player is looked up once and cached, and searched for again only when the cached
        // object is gone.
        if (!_playerGo)
        {
            _playerGo = GameObject.FindGameObjectWithTag("Player");
            _playerTransform = _playerGo.transform;
        }

        // Ids outside Action match no case and do nothing beyond the player lookup above.
        switch (actionId)
        {
            // ENABLE and DISABLE change both movement and input, while the slot actions only
            // freeze or unfreeze one weapon slot.
            case (int) Action.ENABLE:
                _playerGo.GetComponent<ShipMotor>().enabled = true;
                _inputMapper.Freeze(false);
                break;
            case (int) Action.DISABLE:
                _playerGo.GetComponent<ShipMotor>().enabled = false;
                _inputMapper.Freeze(true);
                break;
            case (int) Action.RESET_POSITION:
                _playerTransform.localPosition = _initialPosition;
                // Rotation goes to identity, not to a stored value.
                _playerTransform.localRotation = Quaternion.identity;
                break;
            case (int) Action.DISABLE_LEFT_SLOT:
                _inputMapper.FreezeSlot(WeaponSlot.SlotType.LEFT, true);
                break;
            case (int) Action.ENABLE_LEFT_SLOT:
                _inputMapper.FreezeSlot(WeaponSlot.SlotType.LEFT, false);
                break;
            case (int) Action.DISABLE_RIGHT_SLOT:
                _inputMapper.FreezeSlot(WeaponSlot.SlotType.RIGHT, true);
                break;
            case (int) Action.ENABLE_RIGHT_SLOT:
                _inputMapper.FreezeSlot(WeaponSlot.SlotType.RIGHT, false);
                break;
            case (int) Action.DISABLE_MAIN_SLOT:
                _inputMapper.FreezeSlot(WeaponSlot.SlotType.MAIN, true);
                break;
            case (int) Action.ENABLE_MAIN_SLOT:
                _inputMapper.FreezeSlot(WeaponSlot.SlotType.MAIN, false);
                break;
            // Freezes each slot in turn. There is no enable-all action, so the three ENABLE_*_SLOT
            // actions undo this one by one.
            case (int) Action.DISABLE_ALL_SLOTS:
                _inputMapper.FreezeSlot(WeaponSlot.SlotType.LEFT, true);
                _inputMapper.FreezeSlot(WeaponSlot.SlotType.RIGHT, true);
                _inputMapper.FreezeSlot(WeaponSlot.SlotType.MAIN, true);
                break;
        }
    }
}
