/*
 * Input mapping tests. Scene builds the managers and a player ship under a wagon with a left
 * missile launcher. Its axis controller has one button slot that fires the left slot from mouse
 * left, the swarm action or the left trigger, and a touch controller steers from the left half of
 * the screen. Tests set joystick names, axes, keys and touches, then read the motor's position or
 * movementDirection, the barrel-roll count and the number of live GuidedMissle objects.
 */
using UnityEngine;
using Xunit;
using A = InputAction.Action;

public class InputTests
{
	/// <summary>
	/// This counts OnBarrelRoll notifications, and Scene resets it to 0 before adding the listener,
	/// so each test counts from zero.
	/// </summary>
	static int rolls;

	// Input maps, a ship with a left launcher, axis controls (trigger, mouse, swarm fire it), touch.
	static ShipMotor Scene(out InputMapper mapper)
	{
		Arena.Managers();
		ShipMotor motor = null; InputMapper map = null;
		Engine.BuildScene(() =>
		{
			Arena.Go("Input").Add<InputAction>().gameObject.Add<InputRecorder>();
			var ship = Arena.Player();
			ship.Add<SimpleAimController>();
			ship.transform.parent = Arena.Go("Wagon").transform;
			motor = ship.Add<ShipMotor>();
			Arena.Slot(ship, Arena.Launcher(), WeaponSlot.SlotType.LEFT);
			var controls = Arena.Go("Controls");
			Arena.Go("Axis", parent: controls).Add<AxisController>().weaponButtons = new[] { new AxisController.ButtonSlot {
				mouseAction = A.MOUSE_LEFT, joysticAction = A.SWARM, axes = new[] { A.LEFT_TRIGGER_AXIS }, weaponSlot = WeaponSlot.SlotType.LEFT } };
			// The zone is a normalized rect over the left half of the screen; a touch outside it,
			// like the one at x 900 in the touch test, must not steer.
			Arena.Go("Touch", parent: controls).Add<TouchController>().axisZone = new Rect(0f, 0f, 0.5f, 1f);
			map = controls.Add<InputMapper>(m => m.motor = motor);
		});
		rolls = 0;
		NotificationManager.Instance.AddListener(n => rolls++, NotificationType.OnBarrelRoll);
		mapper = map;
		return motor;
	}

	/// <summary>
	/// Pull sets the trigger axis and runs 0.3 s. A pull to 1 and back to 0 makes one shot, so two
	/// such pairs leave two missiles.
	/// </summary>
	static void Pull(float trigger, float seconds = 0.3f)
	{
		Input.SetAxis("Joy1 Axis 9", trigger);
		Engine.Run(seconds);
	}

	[Fact]
	public void GamepadStickSteersShoulderRollsTriggerFiresAndFreezingStopsThem()
	{
		Fresh.Start();
		var motor = Scene(out var mapper);
		Input.SetJoystickNames("Microsoft X-Box 360 pad");
		Engine.Run(0.1f);
		// Axis 1 held at full for 0.5 s moves the ship between 3 and 5 units in x.
		Input.SetAxis("Joy1 Axis 1", 1f);
		Engine.Run(0.5f);
		Assert.InRange(motor.transform.localPosition.x, 3f, 5f);
		Input.SetKey(KeyCode.JoystickButton5, true);
		Engine.Run(0.1f);
		Assert.Equal(1, rolls);
		Pull(1f); Pull(0f); Pull(1f); Pull(0f);
		Assert.Equal(2, Arena.Live<GuidedMissle>());
		// While the left slot is frozen, a full pull fires nothing. After unfreezing it, freezing
		// the whole mapper stops both steering and firing, so movementDirection is zero and the
		// count stays at 2.
		mapper.FreezeSlot(WeaponSlot.SlotType.LEFT, true);
		Pull(1f); Pull(0f);
		mapper.FreezeSlot(WeaponSlot.SlotType.LEFT, false);
		mapper.Freeze(true);
		Pull(1f);
		Assert.Equal(Vector3.zero, motor.movementDirection);
		Assert.Equal(2, Arena.Live<GuidedMissle>());
		Assert.Empty(Engine.Errors);
	}

	static void Finger(float x, float dx, TouchPhase phase = TouchPhase.Moved)
	{
		Input.SetTouches(new Touch { position = new Vector2(x, 100f), deltaPosition = new Vector2(dx, 0f), phase = phase });
		Engine.Frame();
	}

	[Fact]
	public void TouchInTheZoneSteersByInchesOfTheScaledScreenAndALongSwipeRolls()
	{
		Fresh.Start();
		Screen.height = 1536; Screen.dpi = 160f;   // 2 x the reference height: 320 dpi
		var motor = Scene(out _);
		Engine.Frame();
		// This touch begins outside the axis zone and gives no movement, and clearing the touches
		// ends it before the next finger.
		Finger(900f, 50f, TouchPhase.Began);
		Assert.Equal(Vector3.zero, motor.movementDirection);
		Input.SetTouches();
		Engine.Frame();
		Finger(100f, 8f, TouchPhase.Began);
		// 8 px * sensitivity 10 / 320 dpi * 1.25 (middle user sensitivity)
		Assert.Equal(0.3125f, motor.movementDirection.x, 4);
		Finger(200f, 100f);
		Assert.Equal(0, rolls);   // under a 0.5 inch swipe: 0.5 * 320 / 1.25 = 128 px
		Input.SetTouches();
		Engine.Run(0.5f);
		// The second swipe starts from a fresh Began touch, and its 140 px move passes the 128 px
		// threshold, so it rolls once.
		Finger(100f, 0f, TouchPhase.Began);
		Finger(240f, 140f);
		Assert.Equal(1, rolls);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData("Sony Computer Entertainment Wireless Controller", KeyCode.JoystickButton13, true)]
	[InlineData("PLAYSTATION(R)3 Controller", KeyCode.JoystickButton1, true)]
	public void EachPadGetsItsMapAndUnpluggingGoesBackToTheDefault(string pad, KeyCode swarm, bool sony)
	{
		Fresh.Start();
		Scene(out _);
		// The second joystick name selects the map, and setting it to an empty string returns to
		// the default map and clears IsSonyController.
		Input.SetJoystickNames("Some Pad", pad);
		Engine.Frame();
		Assert.Equal(sony, InputAction.IsSonyController);
		Input.SetKey(swarm, true);
		Engine.Frame();
		Assert.Equal(1, Arena.Live<GuidedMissle>());
		Input.SetJoystickNames("Some Pad", "");
		Engine.Frame();
		Assert.False(InputAction.IsSonyController);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(4, true)]
	[InlineData(1, false)]
	public void AndroidTvIsToldByTheUiModeType(int uiMode, bool tv)
	{
		Fresh.Start();
		Arena.Managers();
		// Answers maps each Java member name the detector calls to the value it returns here, and
		// mode type 4 equals the television constant.
		var java = AndroidJavaObject.Answers;
		foreach (string o in new[] { "currentActivity", "UI_MODE_SERVICE", "getSystemService" }) java[o] = new AndroidJavaObject(o);
		java["getCurrentModeType"] = uiMode;
		java["UI_MODE_TYPE_TELEVISION"] = 4;
		var state = PersistentManager<PersistentGameStateManager>.Instance;
		// IsAndroidTV starts opposite to the expected result, so the assertion proves that the
		// detector wrote it.
		state.IsAndroidTV = !tv;
		Engine.BuildScene(() => Arena.Go("Tv").Add<AndroidTVDetector>());
		Engine.Frame();
		Assert.Equal(tv, state.IsAndroidTV);
		Assert.Empty(Engine.Errors);
	}
}
