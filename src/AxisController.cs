/*
 * Turns mouse, gamepad and keyboard input into a steering direction and weapon fire. GetDirection
 * polls for a gamepad, sums stick and mouse axes and caps the length at 1. ProcessInputs rolls
 * along the last direction and maps each ButtonSlot's press and release to Shoot and StopShooting
 * on its weapon slot. Freeze blocks both and stops firing. On Android and iPhone players, Start
 * turns mouse and joystick input off, so the direction stays zero until a joystick is found.
 */
using UnityEngine;
using System.Collections.Generic;

public class AxisController : InputController {
	public delegate void Handler();
	public event Handler ControllerAtached = delegate{};
	public event Handler ControllerDetached = delegate{};

	public bool forceWASD;

	public float wasdSensitivity = 1f;

	public float joyPollingDelay = 2f;

	[System.Serializable]
	public class ButtonSlot{
		public InputAction.Action mouseAction;
		public InputAction.Action joysticAction;
		public InputAction.Action[] axes;
		public WeaponSlot.SlotType weaponSlot;

		/// <summary>
		/// Per-axis latch of whether the trigger is past 0.5, so each pull counts as one press and
		/// one release.
		/// </summary>
		protected Dictionary<InputAction.Action, bool> _axesDown;

		public void Init(){
			_axesDown = new Dictionary<InputAction.Action, bool>();

			foreach( InputAction.Action act in axes ){
				_axesDown[ act ] = false;
			}
		}

		public bool IsUp( bool getFromMouse, bool getFromJoystic ){
			if( getFromMouse && InputAction.GetButtonUp( mouseAction ) ){
				return true;
			}

			if( getFromJoystic ){
				if( InputAction.GetButtonUp( joysticAction ) ){
					return true;
				}

				// A trigger counts as released only after it was latched down. The first axis to
				// release returns at once and leaves later axes for the next call.
				foreach( InputAction.Action act in axes ){
					//short circuit if trigger did go up
					if( InputAction.GetAxis( act ) <= 0.5f && _axesDown[ act ] ){
						_axesDown [ act ] = false;
						return true;
					}
				}
			}

			return false;
		}

		public bool IsDown( bool getFromMouse, bool getFromJoystic ){
			if( getFromMouse && InputAction.GetButtonDown( mouseAction ) ){
				return true;
			}

			if( getFromJoystic ){
				if( InputAction.GetButtonDown( joysticAction ) ){
					return true;
				}

				// Going above 0.5 while unlatched is a press; a held trigger returns false until
				// it drops back and IsUp clears the latch.
				foreach( InputAction.Action act in axes ){
					//short circuit if trigger already was down
					if( InputAction.GetAxis( act ) > 0.5f && !_axesDown[ act ] ){
						_axesDown [ act ] = true;
						return true;
					}
				}
			}

			return false;
		}
	}
	public ButtonSlot[]	weaponButtons;

	protected Dictionary<WeaponSlot.SlotType, WeaponSlot> _slotMap;
	protected bool _freezed;
	protected float _elapsed;
	protected Vector3 _lastDirection;

	protected bool _isMobile;

	protected bool _getInputFromMouse		= true;
	protected bool _getInputFromJoystic		= true;
	
	protected bool _rollDown = false;

	private void Start()
	{
		_slotMap = WeaponSlot.SlotMap;

		if( ( Application.platform == RuntimePlatform.Android ||
			  Application.platform == RuntimePlatform.IPhonePlayer ) ){
			_getInputFromMouse		= false;
			_getInputFromJoystic	= false;
			_isMobile				= true;
		}

		foreach( ButtonSlot bs in weaponButtons ){
			bs.Init();
		}
	}

	public float minUserSens = 0.5f;
	public float maxUserSens = 1.5f;

	public override Vector3 GetDirection(){
		JoysticPoll();

		if( !_getInputFromJoystic && !_getInputFromMouse ){
			return Vector3.zero;
		}

		if( _freezed ){
			return Vector3.zero;
		}

		Vector3 direction = Vector3.zero;
		
		// A zero deltaTime adds no stick or mouse input, though forceWASD below can still set a
		// direction.
		if( Time.deltaTime > 0f ){
			if( _getInputFromJoystic ){
				direction = direction + new Vector3( InputAction.GetAxis( InputAction.Action.HORIZONTAL ), InputAction.GetAxis( InputAction.Action.VERTICAL ), 0f );
			}
			
			if( _getInputFromMouse ){
				direction = direction + new Vector3( Input.GetAxis( "Mouse X" ), Input.GetAxis( "Mouse Y" ), 0f );
			}
		}
		
		// forceWASD discards stick and mouse input. If opposite keys are held together, S beats W
		// and D beats A because they are checked later.
		if( forceWASD ){
			direction = Vector3.zero;
			if( Input.GetKey( KeyCode.W ) ){
				direction.y = 1f;
			}
			
			if( Input.GetKey( KeyCode.S ) ){
				direction.y = -1f;
			}
			
			if( Input.GetKey( KeyCode.A ) ){
				direction.x = -1f;
			}
			
			if( Input.GetKey( KeyCode.D ) ){
				direction.x = 1f;
			}
		}

		// Caps the length at 1 without boosting small inputs. Example: W+D gives (1,1), length
		// 1.41, normalised to about (0.71,0.71); a half-tilted stick keeps its length.
		if( direction.sqrMagnitude > 1.0f ){
			direction.Normalize();
		}
		
		// Stored so ProcessInputs can roll along the latest steering direction.
		_lastDirection = direction;

		return direction;
	}

	public override void ProcessInputs( InputMapper inputMapper ){
		if( _freezed ){
			return;
		}

		// _rollDown stays set until ROLL is released, so one press gives one roll. There is no
		// roll while the direction is zero.
		if( InputAction.GetButtonDown( InputAction.Action.ROLL ) && _lastDirection != Vector3.zero && !_rollDown){
			inputMapper.motor.BarrelRoll( _lastDirection.normalized );
			NotificationManager.Instance.SendNotification( NotificationType.OnBarrelRoll );

			_rollDown = true;
		}

		if( InputAction.GetButtonUp( InputAction.Action.ROLL ) ){
			_rollDown = false;
		}

		if( !GameStateManager.Instance.IsPaused ){
			foreach( ButtonSlot buttonSlot in weaponButtons ){
				if( FreezedSlots.Contains( buttonSlot.weaponSlot ) ){
					continue;
				}

				// Each weaponSlot must be a key of _slotMap, or the lookup throws. Press is
				// checked before release, so both can fire in one frame.
				if( buttonSlot.IsDown( _getInputFromMouse, _getInputFromJoystic ) ){
					_slotMap[ buttonSlot.weaponSlot ].Weapon.Shoot();
				}

				if( buttonSlot.IsUp( _getInputFromMouse, _getInputFromJoystic ) ){
					_slotMap[ buttonSlot.weaponSlot ].Weapon.StopShooting();
				}
			}
		}
	}

	/// <summary>
	/// Stops any firing when freezing, then passes the flag to every slot; before Start fills
	/// _slotMap, only the flag changes.
	/// </summary>
	public override void Freeze( bool freeze ){
		_freezed = freeze;
		if( _slotMap != null ){
			foreach( WeaponSlot slot in _slotMap.Values ){
				if( _freezed && slot.Weapon != null ){
					slot.Weapon.StopShooting();
				}
				FreezeSlot( slot.slot, freeze );
			}
		}
	}
	
	public void changeWeapon( WeaponSlot.SlotType slotType, GameObject weaponPrefab ){
		WeaponSlot	slot = _slotMap[ slotType ];
		slot.changeWeapon( weaponPrefab );
	}

	/// <summary>
	/// Checks for a gamepad every joyPollingDelay seconds, but only while joystick input is off, so
	/// once one is attached it is not rechecked here. While none is connected, ControllerDetached
	/// is raised at each poll.
	/// </summary>
	protected void JoysticPoll(){
		if( !_getInputFromJoystic ){
			if( _elapsed > joyPollingDelay ) {
				_elapsed = 0.0f;
				
				if( GameStateManager.Instance.IsJoysticConnected ){
					_getInputFromJoystic = true;			
					ControllerAtached();
				}
				else {
					_getInputFromJoystic = false;
					ControllerDetached();
				}	
			}
		}
		
		_elapsed += Time.deltaTime;
	}
	
	private void OptionChanged( OptionsManager.Option opt, object val ) {
		if( opt == OptionsManager.Option.F_SENSITIVTY ) {
			ReadSensitivity();
		}
	}
	
	/// <summary>
	/// Maps the stored 0..1 option onto minUserSens..maxUserSens; with the defaults, 0.5 gives 1.0.
	/// _userSens falls back to 0.5 only if that result is exactly zero.
	/// </summary>
	protected void ReadSensitivity() {
		_sensitivity = OptionsManager.Instance.GetFloat( OptionsManager.Option.F_SENSITIVTY );
		_sensitivity = Mathf.Lerp( minUserSens, maxUserSens, _sensitivity );
		if( _sensitivity == 0.0f ) {
			_userSens = 0.5f;
		} else {
			_userSens = _sensitivity;
		}
	}

	private string _vertical;
	private float _sensitivity;
	private float _userSens;
}
