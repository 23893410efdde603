/*
 * Binds every gameplay action to a named cInput input and picks a button layout for the attached
 * controller. On Start, Init registers each action name with no binding and builds its axes, then
 * HandleControllerStateChanged reads the last joystick name and applies one map method, and the
 * same handler runs again whenever GameStateManager reports a new controller. Each map method
 * begins from DefaultButtonMap and overrides some bindings, and the static IsSonyController flag
 * records which family the last applied map belonged to. Gameplay code reads input through the
 * static Get wrappers, which turn an Action into its name with ToString.
 */
using UnityEngine;
using System;
using System.Linq;

public class InputAction : MonoBehaviour
{
	#region Public enumerators
	/// <summary>
	/// Possible actions.
	/// </summary>
	public enum Action {
		NONE       = 0,
		LASERS     = 1,
		SWARM      = 2,
		PLASMA     = 3,
		ROLL       = 4,
		PAUSE      = 5,
		SKIP       = 6,
		LEFT       = 7,
		RIGHT      = 8,
		UP         = 9,
		DOWN       = 10,
		HORIZONTAL = 11,
		VERTICAL   = 12,
		JOYA       = 13,
		JOYB       = 14,
		JOYX       = 15,
		JOYY       = 16,
		MOUSE_LEFT = 17,
		MOUSE_RIGHT = 18,
		MOUSE_MIDDLE = 19,
		LEFT_TRIGGER_KEY = 20,
		RIGHT_TRIGGER_KEY = 21,
		LEFT_TRIGGER_AXIS = 22,
		RIGHT_TRIGGER_AXIS = 23,
		DPAD_UP=24,
		DPAD_DOWN=25,
		DPAD_LEFT=26,
		DPAD_RIGHT=27,
		DPAD_HORIZONTAL=28,
		DPAD_VERTICAL=29,
		L1=30,
		R1=31,
		LEFT_CHOICE=32,
		RIGHT_CHOICE=33,
		ACCEPT=34,
		NO_ACCEPT=35,
		BACK=36,
		SUBMIT=37,

		/// <summary>
		/// Takes the value 38, one past SUBMIT; because the values run without gaps from 0, it
		/// equals the count of real actions. ToString has no case for it.
		/// </summary>
		TOTAL_ACTIONS
	};
	#endregion
	/// <summary>
	/// Static, so every InputAction instance and every reader of IsSonyController shares one value;
	/// only the map methods write it, and it starts false.
	/// </summary>
	protected static bool _isSonyController=false;
	public static bool IsSonyController{get{return _isSonyController;}}

	/// <summary>
	/// Shared by the HORIZONTAL and VERTICAL axes in both Init and DefaultButtonMap, so the two
	/// definitions of those axes stay identical.
	/// </summary>
	const float JOY_SENSITIVITY = 10f;
	const float JOY_GRAVITY = 1000000f;
	const float JOY_DEADZONE = 0.1f;
	
	/// <summary>
	/// Init must run first so every action name exists before the first map changes its bindings,
	/// and the subscription comes last so the handler is not triggered before that setup.
	/// </summary>
	void Start()
	{
		Init();
		HandleControllerStateChanged();
		PersistentManager<GameStateManager>.Instance.NewControllerDetected+=HandleControllerStateChanged;
	}
	
	void OnDestroy()
	{
		// Matches the subscription in Start so the manager does not keep calling into a destroyed
		// component.
		PersistentManager<GameStateManager>.Instance.NewControllerDetected-=HandleControllerStateChanged;
	}
	
	#region Default map

	/// <summary>
	/// Every name that a map method later changes is first registered here with the binding "None".
	/// Axes are declared after the keys they are built from.
	/// </summary>
	protected void Init()
	{
		cInput.SetKey(ToString(Action.LASERS), "None");
		cInput.SetKey(ToString(Action.PLASMA), "None");
		cInput.SetKey(ToString(Action.SWARM), "None");
		cInput.SetKey(ToString(Action.SKIP), "None");
		cInput.SetKey(ToString(Action.ROLL), "None");
		cInput.SetKey(ToString(Action.PAUSE), "None");

		cInput.SetKey(ToString(Action.LEFT), "None");
		cInput.SetKey(ToString(Action.RIGHT), "None");
		cInput.SetKey(ToString(Action.UP), "None");
		cInput.SetKey(ToString(Action.DOWN), "None");
		cInput.SetKey(ToString(Action.SUBMIT), "None");

		// Each axis is built from the names of two keys registered just above, LEFT with RIGHT and
		// DOWN with UP.
		cInput.SetAxis(ToString(Action.HORIZONTAL), ToString(Action.LEFT), ToString(Action.RIGHT), JOY_SENSITIVITY, JOY_GRAVITY, JOY_DEADZONE);
		cInput.SetAxis(ToString(Action.VERTICAL), ToString(Action.DOWN), ToString(Action.UP), JOY_SENSITIVITY, JOY_GRAVITY, JOY_DEADZONE);

		cInput.SetKey(ToString(Action.JOYA), "None");
		cInput.SetKey(ToString(Action.JOYB), "None");
		cInput.SetKey(ToString(Action.JOYX), "None");
		cInput.SetKey(ToString(Action.JOYY), "None");

		cInput.SetKey(ToString(Action.MOUSE_LEFT), "None");
		cInput.SetKey(ToString(Action.MOUSE_RIGHT), "None");
		cInput.SetKey(ToString(Action.MOUSE_MIDDLE), "None");

		cInput.SetKey(ToString(Action.LEFT_TRIGGER_KEY), "None");
		cInput.SetKey(ToString(Action.RIGHT_TRIGGER_KEY), "None");

		// Each trigger axis is built from a single trigger key rather than from a pair.
		cInput.SetAxis(ToString(Action.LEFT_TRIGGER_AXIS), ToString(Action.LEFT_TRIGGER_KEY));
		cInput.SetAxis(ToString(Action.RIGHT_TRIGGER_AXIS), ToString(Action.RIGHT_TRIGGER_KEY));


		cInput.SetKey(ToString(Action.DPAD_DOWN), "None");
		cInput.SetKey(ToString(Action.DPAD_UP), "None");
		cInput.SetKey(ToString(Action.DPAD_LEFT), "None");
		cInput.SetKey(ToString(Action.DPAD_RIGHT), "None");

		// The D-pad axes pass 1000 for both tuning values and give no dead zone, unlike the stick
		// axes.
		cInput.SetAxis(ToString(Action.DPAD_HORIZONTAL), ToString(Action.DPAD_LEFT), ToString(Action.DPAD_RIGHT),1000f,1000f);
		cInput.SetAxis(ToString(Action.DPAD_VERTICAL), ToString(Action.DPAD_DOWN), ToString(Action.DPAD_UP),1000f,1000f);

		cInput.SetKey(ToString(Action.L1), "None");
		cInput.SetKey(ToString(Action.R1), "None");		
	}

	#endregion

	/// <summary>
	/// Chooses a layout from the last entry of the joystick name list and applies it. With no
	/// joysticks, an empty last name or an unrecognised name, it falls back to DefaultButtonMap.
	/// </summary>
	private void HandleControllerStateChanged()
	{
		if(Input.GetJoystickNames().Length > 0){
			if(Input.GetJoystickNames().Last().Equals(string.Empty)){
				DefaultButtonMap();
			}else{
				string jName = Input.GetJoystickNames().Last();
				// The order of these tests matters, since several names contain the substrings of
				// later tests and only the first match is applied.
				if(jName.Contains("PLAYSTATION(R)3")){
					MapPs3();
				}else if(jName.Contains("NVIDIA Corporation NVIDIA Controller")){
					MapNvidiaShield();
				}else if(jName.Contains("Sony Computer Entertainment Wireless Controller")){
					MapPs4();
				}else if(jName.Contains("Wireless Controller")){
					MapPs4Paired();
				}else if(jName.ToLower().Contains("sony") || jName.ToUpper().Contains("PLAYSTATION")){
					MapPs3();
				}else if(jName == "Bluetooth HID" && SystemInfo.deviceModel.ToLower().Contains("sony")){
					MapPs3();
				}else if(jName.Contains("Microsoft X-Box 360 pad")||jName.Contains("XBOX 360 For Windows")){
					MapX360();
				}else{
					DefaultButtonMap();
				}
			}
		}else{
			DefaultButtonMap();
		}
	}

	/// <summary>
	/// Starts from the default layout, then sets the SKIP and ROLL bindings.
	/// </summary>
	protected void MapX360()
	{
		DefaultButtonMap();

		cInput.ChangeKey(ToString(Action.SKIP), "JoystickButton3");
		cInput.ChangeKey(ToString(Action.ROLL), "JoystickButton4", "JoystickButton5");
		
	}

	/// <summary>
	/// Keeps the default layout but moves the trigger keys to joystick axes 12 and 13, then
	/// rebuilds both trigger axes so they read the new keys.
	/// </summary>
	protected void MapNvidiaShield()
	{
		DefaultButtonMap();



		cInput.SetKey(ToString(Action.LEFT_TRIGGER_KEY), "Joy1 Axis 12+");
		cInput.SetKey(ToString(Action.RIGHT_TRIGGER_KEY), "Joy1 Axis 13+");
		
		cInput.SetAxis(ToString(Action.LEFT_TRIGGER_AXIS), ToString(Action.LEFT_TRIGGER_KEY));
		cInput.SetAxis(ToString(Action.RIGHT_TRIGGER_AXIS), ToString(Action.RIGHT_TRIGGER_KEY));

	}

	/// <summary>
	/// Ends with the same bindings and flag as MapPs3, because MapPs3 itself starts from the
	/// default layout.
	/// </summary>
	protected void MapPs4Paired()
	{
		DefaultButtonMap();
		MapPs3();
	}

	/// <summary>
	/// PAUSE gains joystick button 10 next to Escape, and the triggers become plain buttons 6 and
	/// 7. The flag is set after DefaultButtonMap, which clears it.
	/// </summary>
	protected void MapPs3()
	{
		DefaultButtonMap();
		cInput.ChangeKey(ToString(Action.PAUSE), "Escape", "JoystickButton10");

		cInput.ChangeKey(ToString(Action.LEFT_TRIGGER_KEY), "JoystickButton6");
		cInput.ChangeKey(ToString(Action.RIGHT_TRIGGER_KEY), "JoystickButton7");
		
		cInput.SetAxis(ToString(Action.LEFT_TRIGGER_AXIS), ToString(Action.LEFT_TRIGGER_KEY));
		cInput.SetAxis(ToString(Action.RIGHT_TRIGGER_AXIS), ToString(Action.RIGHT_TRIGGER_KEY));

		_isSonyController=true;
	
	}

	/// <summary>
	/// Rearranges the face buttons relative to the default: for example LASERS moves from button 0
	/// to button 1, and SUBMIT follows it to button 1 while keeping Return.
	/// </summary>
	protected void MapPs4()
	{
		DefaultButtonMap();
		cInput.ChangeKey(ToString(Action.LASERS), "JoystickButton1");
		cInput.ChangeKey(ToString(Action.PLASMA), "JoystickButton0");
		cInput.ChangeKey(ToString(Action.SWARM), "JoystickButton13");
		cInput.ChangeKey(ToString(Action.SKIP), "JoystickButton2");
		cInput.ChangeKey(ToString(Action.SUBMIT) ,"JoystickButton1","Return");

		// The letter actions stay on the same buttons as the gameplay actions, as in the default
		// map: JOYA with LASERS on 1, JOYB with SWARM on 13, JOYX with PLASMA on 0, JOYY with SKIP
		// on 2.
		cInput.ChangeKey(ToString(Action.JOYA), "JoystickButton1");
		cInput.ChangeKey(ToString(Action.JOYB), "JoystickButton13");
		cInput.ChangeKey(ToString(Action.JOYX), "JoystickButton0");
		cInput.ChangeKey(ToString(Action.JOYY), "JoystickButton2");
		
		cInput.ChangeKey(ToString(Action.PAUSE), "Escape", "JoystickButton7");
		// ROLL uses the same two buttons as L1 and R1, matching the default pattern where all
		// three share buttons 4 and 5.
		cInput.ChangeKey(ToString(Action.ROLL), "JoystickButton3", "JoystickButton14");


		cInput.ChangeKey(ToString(Action.L1), "JoystickButton3");
		cInput.ChangeKey(ToString(Action.R1), "JoystickButton14");
		
		cInput.ChangeKey(ToString(Action.LEFT_TRIGGER_KEY), "JoystickButton4");
		cInput.ChangeKey(ToString(Action.RIGHT_TRIGGER_KEY), "JoystickButton5");
		
		cInput.SetAxis(ToString(Action.LEFT_TRIGGER_AXIS), ToString(Action.LEFT_TRIGGER_KEY));
		cInput.SetAxis(ToString(Action.RIGHT_TRIGGER_AXIS), ToString(Action.RIGHT_TRIGGER_KEY));
		// Must follow the DefaultButtonMap call above, which sets the flag to false.
		_isSonyController=true;
	}

	/// <summary>
	/// Baseline layout that every map method applies first and then partly overrides. It only
	/// changes names registered in Init and rebuilds every axis whose keys it touches.
	/// </summary>
	protected void DefaultButtonMap()
	{
		//BUTTONS
		cInput.ChangeKey(ToString(Action.LASERS), "JoystickButton0");
		cInput.ChangeKey(ToString(Action.PLASMA), "JoystickButton2");
		cInput.ChangeKey(ToString(Action.SWARM), "JoystickButton1");
		cInput.ChangeKey(ToString(Action.SKIP), "JoystickButton3");
		cInput.ChangeKey(ToString(Action.ROLL), "JoystickButton4", "JoystickButton5");
		
		// With no controller-specific map, PAUSE is reachable only from the keyboard.
		cInput.ChangeKey(ToString(Action.PAUSE), "Escape", "Pause");
		
		//DIRECTIONS
		cInput.ChangeKey(ToString(Action.LEFT), "Joy1 Axis 1-");
		// LEFT and RIGHT are the negative and positive halves of joystick axis 1; UP is the
		// negative half of axis 2 and DOWN the positive half.
		cInput.ChangeKey(ToString(Action.RIGHT), "Joy1 Axis 1+");
		cInput.ChangeKey(ToString(Action.UP), "Joy1 Axis 2-");
		cInput.ChangeKey(ToString(Action.DOWN), "Joy1 Axis 2+");
		// SUBMIT shares button 0 with LASERS and JOYA, and it also answers to Return.
		cInput.ChangeKey(ToString(Action.SUBMIT) ,"JoystickButton0","Return");


		// Rebuilt after the direction keys change, with the same arguments as in Init.
		cInput.SetAxis(ToString(Action.HORIZONTAL), ToString(Action.LEFT), ToString(Action.RIGHT), JOY_SENSITIVITY, JOY_GRAVITY, JOY_DEADZONE);
		cInput.SetAxis(ToString(Action.VERTICAL), ToString(Action.DOWN), ToString(Action.UP), JOY_SENSITIVITY, JOY_GRAVITY, JOY_DEADZONE);

		cInput.ChangeKey(ToString(Action.JOYA), "JoystickButton0");
		cInput.ChangeKey(ToString(Action.JOYB), "JoystickButton1");
		cInput.ChangeKey(ToString(Action.JOYX), "JoystickButton2");
		cInput.ChangeKey(ToString(Action.JOYY), "JoystickButton3");

		cInput.ChangeKey(ToString(Action.MOUSE_LEFT), "Mouse0");
		cInput.ChangeKey(ToString(Action.MOUSE_RIGHT), "Mouse1");
		cInput.ChangeKey(ToString(Action.MOUSE_MIDDLE), "Mouse2");

		// Triggers are read as the positive halves of joystick axes 9 and 10.
		cInput.ChangeKey(ToString(Action.LEFT_TRIGGER_KEY), "Joy1 Axis 9+");
		cInput.ChangeKey(ToString(Action.RIGHT_TRIGGER_KEY), "Joy1 Axis 10+");
		
		cInput.SetAxis(ToString(Action.LEFT_TRIGGER_AXIS), ToString(Action.LEFT_TRIGGER_KEY));
		cInput.SetAxis(ToString(Action.RIGHT_TRIGGER_AXIS), ToString(Action.RIGHT_TRIGGER_KEY));


		// The D-pad is read from axes 5 (left negative, right positive) and 6 (up negative, down
		// positive).
		cInput.ChangeKey(ToString(Action.DPAD_DOWN), "Joy1 Axis 6+");
		cInput.ChangeKey(ToString(Action.DPAD_UP), "Joy1 Axis 6-");
		cInput.ChangeKey(ToString(Action.DPAD_LEFT), "Joy1 Axis 5-");
		cInput.ChangeKey(ToString(Action.DPAD_RIGHT), "Joy1 Axis 5+");
		
		cInput.SetAxis(ToString(Action.DPAD_HORIZONTAL), ToString(Action.DPAD_LEFT), ToString(Action.DPAD_RIGHT),1000f,1000f);
		cInput.SetAxis(ToString(Action.DPAD_VERTICAL), ToString(Action.DPAD_DOWN), ToString(Action.DPAD_UP),1000f,1000f);

		cInput.ChangeKey(ToString(Action.L1), "JoystickButton4");
		cInput.ChangeKey(ToString(Action.R1), "JoystickButton5");
		// Cleared here, so a map that starts from this method and does not set the flag again
		// reports a non-Sony controller.
		_isSonyController=false;
		
	}

	#region INPUT FUNCTIONS
	/// <summary>
	/// Gets the name from the action enumerator.
	/// </summary>
	/// <returns>The name.</returns>
	/// <param name="action">Action from enumerator.</param>
	public static string ToString(Action action)
	{
		// The returned strings are the cInput names used both when binding in the map methods and
		// when reading in the Get wrappers, so a name changed here changes both sides together.
		switch (action){
		case Action.LASERS: return "Lasers";	
		case Action.SWARM: return "Swarm";	
		case Action.PLASMA: return "Plasma";	
		case Action.ROLL: return "Roll";	
		case Action.PAUSE: return "Pause";
		case Action.SKIP: return "Skip";	
		case Action.LEFT: return "Left";	
		case Action.RIGHT: return "Right";	
		case Action.UP: return "Up";	
		case Action.DOWN: return "Down";	
		case Action.HORIZONTAL: return "Horizontal";	
		case Action.VERTICAL: return "Vertical";	
		case Action.JOYA: return "Joy A";	
		case Action.JOYB: return "Joy B";	
		case Action.JOYX: return "Joy X";	
		case Action.JOYY: return "Joy Y";	
		case Action.MOUSE_LEFT: return "Mouse left button";	
		case Action.MOUSE_RIGHT: return "Mouse right button";	
		case Action.MOUSE_MIDDLE: return "Mouse middle button";	
		case Action.LEFT_TRIGGER_KEY: return "Left Trigger Key";	
		case Action.RIGHT_TRIGGER_KEY: return "Right Trigger Key";	
		case Action.LEFT_TRIGGER_AXIS: return "Left Trigger Axis";	
		case Action.RIGHT_TRIGGER_AXIS: return "Right Trigger Axis";	
		case Action.DPAD_DOWN: return "Dpad down";	
		case Action.DPAD_UP: return "Dpad up";	
		case Action.DPAD_LEFT: return "Dpad left";	
		case Action.DPAD_RIGHT: return "Dpad right";	
		case Action.DPAD_HORIZONTAL: return "Dpad Horizontal Axis";	
		case Action.DPAD_VERTICAL: return "Dpad Vertical Axis";	
		case Action.L1: return "L1";	
		case Action.R1: return "R1";	
		case Action.LEFT_CHOICE: return "Left choice on standalone";	
		case Action.RIGHT_CHOICE: return "Right choice on standalone";	
		case Action.ACCEPT: return "Accept";	
		case Action.NO_ACCEPT: return "No Accept";
		case Action.BACK: return "Back";	
		case Action.NONE: return "None";	
		case Action.SUBMIT: return "Submit";	

		// TOTAL_ACTIONS or any cast value outside the enum returns null, and the wrappers pass
		// that null on to cInput.
		default: return null;
		}
	}
	
	
	/// <summary>
	/// Gets the button down.
	/// </summary>
	/// <returns><c>true</c>, if button down was gotten, <c>false</c> otherwise.</returns>
	/// <param name="action">Action from Enumerator</param>
	public static bool GetButtonDown(Action action)
	{
		// Each wrapper converts the action to its name with ToString and forwards it to the cInput
		// method of the same name.
		return cInput.GetButtonDown(ToString(action));
	}
	
	/// <summary>
	/// Gets the button up.
	/// </summary>
	/// <returns><c>true</c>, if button up was gotten, <c>false</c> otherwise.</returns>
	/// <param name="action">Action from Enumerator</param>
	public static bool GetButtonUp(Action action)
	{
		return cInput.GetButtonUp(ToString(action));
	}
	
	/// <summary>
	/// Gets the button.
	/// </summary>
	/// <returns><c>true</c>, if button was gotten, <c>false</c> otherwise.</returns>
	/// <param name="action">Action from Enumerator</param>
	public static bool GetButton(Action action)
	{
		return cInput.GetButton(ToString(action));
	}
	
	/// <summary>
	/// Gets the float value of an axis input. 
	/// </summary>
	/// <returns>The axis</returns>
	/// <param name="action">Action from Enumerator</param>
	public static float GetAxis(Action action)
	{
		// For the axis actions the value comes from the key pairs or single trigger key bound in
		// the map methods.
		return cInput.GetAxis(ToString(action));
	}
	
	/// <summary>
	/// Gets the nonsmoothed float value of an axis raw.
	/// 
	/// see Unity Reference Manual: http://docs.unity3d.com/Documentation/ScriptReference/Input.GetAxisRaw.html
	/// </summary>
	/// <returns>The axis raw</returns>
	/// <param name="action">Action from Enumerator</param>
	public static float GetAxisRaw(Action action)
	{
		return cInput.GetAxisRaw(ToString(action));
	}
	#endregion

};
