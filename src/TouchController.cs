/*
 * Turns a finger held inside a screen-side touch zone into a steering vector, and turns swipes by
 * that finger into barrel rolls. GetDirection tracks one finger by id, scales its offset from a
 * reference point by sensitivity, DPI and the user factor, limits the result to unit length, and
 * feeds the touch to a SwipeDetector. The zone and the user factor are recomputed when their
 * options change. ProcessInputs supplies the motor, so no swipe reaches it before the mapper has
 * called ProcessInputs.
 */
using UnityEngine;

public class TouchController : InputController
{
	public Rect axisZone;
	public float sensitivity = 10;
	public float swipeDistance = 0.5f;
	public float swipeTime = 0.2f;
	public float swipeDelay = 0.1f;

	public float minUserSensFactor = 0.5f;
	public float maxUserSesnFactor = 2f;



	private bool joystick;
	private bool _axisTouch;
	private Vector2 _referencePoint;
	private int _fingerId;
	private Rect _pixelTouchZone;
	private bool _wasTouching;
	private bool _doubleTapDown;
	private SwipeDetector _swipeDetector;
	private bool _started;
	private bool _freezed;
	protected ShipMotor _shipMotor;

	protected float _dpi;
	protected float _invDpi;
	protected float _userSensFactor;
	protected float _invUserSensFactor;

	void Start()
	{
		CalculateTouchZone(PersistentManager<OptionsManager>.Instance.GetBool(OptionsManager.Option.B_LEFT_HAND_STEER));
		PersistentManager<OptionsManager>.Instance.OptionChanged+=OptionChanged;

		_swipeDetector = new SwipeDetector();
		_swipeDetector.OnSwipe+=OnSwipe;
		NotificationManager.Instance.AddListener(OnGameResume, NotificationType.OnGameResumed);

		_started = true;

		_dpi = Screen.dpi;

		// Screen.dpi reports 0 when the density is unknown, so anything below 1 falls back to 160.
		if(_dpi < 1)
			_dpi = 160;

		_dpi*=PersistentManager<ResolutionSetup>.Instance.ResolutionMultiplier;
		_invDpi = 1f/_dpi;

		ReadUserSens();



	}

	void OnDestroy()
	{
		// Cleanup only runs if Start ran, because the swipe detector and the subscriptions are
		// created there.
		if(_started)
		{
			if(PersistentManager<OptionsManager>.Instance != null)
				PersistentManager<OptionsManager>.Instance.OptionChanged-=OptionChanged;

			_swipeDetector.OnSwipe-=OnSwipe;
			NotificationManager.Instance.RemoveListener(OnGameResume);
		}
	}

	private void OnGameResume(Notification note)
	{
		_swipeDetector.Reset();
	}

	private void OptionChanged(OptionsManager.Option opt, object val)
	{
		if(opt == OptionsManager.Option.B_LEFT_HAND_STEER)
			CalculateTouchZone((bool)val);

		if(opt == OptionsManager.Option.F_SENSITIVTY)
			ReadUserSens();
	}

	/// <summary>
	/// Also drops the tracked finger, so after unfreezing a new touch inside the zone is needed.
	/// </summary>
	public override void Freeze(bool freeze)
	{
		_freezed = freeze;
		_axisTouch = false;
	}

	protected void CalculateTouchZone(bool isLeftHand)
	{
		if (isLeftHand) {
			// The left-hand zone is anchored at the screen's left edge and ignores axisZone.x; for
			// example, width 0.5 on a 1920-pixel camera gives a 960-pixel zone.
			_pixelTouchZone = new Rect (0, 0, axisZone.width * Camera.main.pixelWidth, axisZone.height * Camera.main.pixelHeight);
		} else {
			_pixelTouchZone = new Rect (axisZone.x * Camera.main.pixelWidth, 0f, axisZone.width * Camera.main.pixelWidth, axisZone.height * Camera.main.pixelHeight);
		}
	}

	public override Vector3 GetDirection()
	{
		Vector3 toReturn = Vector3.zero;

		if(_freezed) 
			return toReturn;

		if(PersistentManager<GameStateManager>.Instance.IsPaused)
			return toReturn;


		Touch t = new Touch();

		if(Input.touchCount > 0 ){
			if(!_axisTouch)
			{
				foreach(Touch touch in Input.touches)
				{
					if(_pixelTouchZone.Contains(touch.position))
					{
						_axisTouch = true;
						t = touch;
						// The reference starts where the finger was on the previous frame, so the
						// first frame steers by that frame's movement.
						_referencePoint = (t.position-touch.deltaPosition);
						_fingerId = t.fingerId;
						break;
					}
				}
			}
			else
			{
				// Tracking is cleared and then restored only if the remembered finger id is still
				// among the touches.
				_axisTouch=false;

				foreach(Touch touch in Input.touches)
				{
					if(touch.fingerId == _fingerId)
					{
						t = touch;
						_axisTouch = true;
					}
				}
			}
		}
		else
			_axisTouch = false;
		if(_axisTouch && _pixelTouchZone.Contains(t.position)){
			// Example: an 80-pixel offset, sensitivity 10, dpi 160 and user factor 1 give 80 × 10
			// / 160 = 5, which is then scaled down to length 1.
			toReturn = (t.position-_referencePoint)*sensitivity*_invDpi*_userSensFactor;
			if(toReturn.sqrMagnitude>1)
				toReturn.Normalize();

			if(!joystick){
				// Without joystick mode the reference moves halfway toward the finger each frame,
				// so steering fades when the finger stops: from 0 with the finger at 100, the
				// reference goes to 50, then 75.
				if(_wasTouching)
					_referencePoint = (t.position+_referencePoint)*0.5f;
				else
					_referencePoint = t.position;
			}
			
			if(t.tapCount >= 2 && !_doubleTapDown) doubleTapDown();

			// The swipe threshold grows with DPI and shrinks as the user factor rises: 0.5 × 160 ×
			// 1 = 80 pixels at factor 1.
			_swipeDetector.Update(t, swipeDistance*_dpi*_invUserSensFactor, swipeTime, swipeDelay);
		}
		else{
			_axisTouch = false;
			
			if(_doubleTapDown) doubleTapUp();
		}
		
		_wasTouching = _axisTouch;

		return toReturn;
	}

	public override void ProcessInputs (InputMapper inputMapper)
	{
		_shipMotor = inputMapper.motor;
	}

	protected void OnSwipe(Vector2 dir)
	{
		if(_shipMotor != null){
			_shipMotor.BarrelRoll(dir);
			NotificationManager.Instance.SendNotification(NotificationType.OnBarrelRoll);
		}
	}

	protected void doubleTapDown()
	{
		_doubleTapDown = true;
	}
	
	protected void doubleTapUp()
	{
		_doubleTapDown = false;
	}

	protected void ReadUserSens()
	{
		_userSensFactor = PersistentManager<OptionsManager>.Instance.GetFloat(OptionsManager.Option.F_SENSITIVTY);
		// The stored option acts as the Lerp parameter, which Mathf.Lerp clamps to 0–1; with the
		// defaults, 0.5 gives 1.25 and the inverse 0.8.
		_userSensFactor = Mathf.Lerp(minUserSensFactor,maxUserSesnFactor, _userSensFactor);
		_invUserSensFactor = 1f/_userSensFactor;
	}
}
