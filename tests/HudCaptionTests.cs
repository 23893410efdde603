/*
 * Tests of the HUD timeline events. Each test builds the HUD and a WASD-steered ship inside a
 * level, then advances the engine with Engine.Run or Engine.Frame and checks alpha, active state
 * and ship position. The long test schedules a cutscene through Timeline, where each entry is a
 * component, a start time in seconds and an action number, so every check after a run depends on
 * which entries have fired by then. The other tests call StartEvent directly or send
 * notifications, then check the HUD, the fire button and the ship.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static ScenePieces;
using A = TEHUDVisibility.Action;

public class HudCaptionTests
{
	/// <summary>
	/// These fields are set by Build and read by the tests afterwards, so Build must run through
	/// Level before any assertion uses them.
	/// </summary>
	TEHUDVisibility hud;
	TEControlsSwitch controls;
	Transform ship;
	WeaponButton button;
	UISprite fire;

	/// <summary>The HUD (gauges, a fire button, a fade-in animation, the black screen) and the
	/// player's ship steered with WASD under its camera wagon.</summary>
	void Build()
	{
		// The ship is created under the Wagon object, so its local y measures movement relative to
		// the wagon.
		ship = Go("Ship", Go("Wagon"), "Player").transform;
		ship.gameObject.AddComponent<InputMapper>().motor = ship.gameObject.AddComponent<ShipMotor>();
		var keys = Add<AxisController>("Keys", ship.gameObject);
		keys.forceWASD = true;
		// An empty slot array gives the axis controller no weapon bindings, so it only steers.
		keys.weaponButtons = new AxisController.ButtonSlot[0];
		controls = ship.gameObject.AddComponent<TEControlsSwitch>();
		hud = Add<TEHUDVisibility>("HUD");
		hud.hudPanel = hud.gameObject.AddComponent<UIPanel>();
		hud.hudContainers = new List<GameObject> { Go("Gauges", hud.gameObject) };
		hud.buttonContainer = Go("Buttons", hud.gameObject);
		fire = Add<UISprite>("Fire", hud.buttonContainer);
		fire.gameObject.AddComponent<UISpriteColorWrapper>();
		// Fire sits at x 300, and the second test checks that left-hand steering mirrors it to
		// -300.
		fire.transform.localPosition = new Vector3(300f, -200f, 0f);
		button = fire.gameObject.AddComponent<WeaponButton>();
		hud.fadeInAnimations = new List<Animation> { Add<Animation>("Anim", hud.gameObject) };
		hud.fadeInAnimations[0].AddClip("show", 1f);
		hud.darkScreenSprite = Add<UISprite>("Dark");
		hud.standaloneSteerSwitch = Add<ButtonsSteerSwitch>("Steer");
		// Only fire is listed, so it is the only button whose side the steer switch changes.
		hud.standaloneSteerSwitch.buttons = new[] { fire.transform };
	}

	[Fact]
	public void TheCutsceneHidesHudAndControlsCaptionsRunAndTheHudFadesBackFromBlack()
	{
		Fresh.Start();
		// These are captured inside the level callback so the assertions can reach objects created
		// there.
		UILabel name = null, end = null, text = null;
		InterstitialRequester ads = null;
		SimpleAimController aim = null;
		UISprite gauge = null;
		Level(() =>
		{
			Texts(("LV1_NAME", new[] { "Level One" }), ("END_GAME", new[] { "The End" }));
			Build();
			text = Messages();
			var te = (name = Add<UILabel>("Name")).gameObject.AddComponent<TEShowLevelName>();
			te.fadeTime = 0.5f; te.solidTime = 1f;
			var inter = Add<TEShowInterstitial>("Ad");
			inter.playHavenContentRequester = (ads = Add<InterstitialRequester>("Ads")).gameObject;
			Add<PlayMakerFSM>("Fsm").AddState("Fade", new FadeWidget { widget = gauge = Add<UISprite>("Gauge"), duration = 1f, waitForComplete = true })
				.AddState("Done").AddTransition("Fade", "FINISHED", "Done");
			var noFire = Add<TEDisableShooting>("NoFire");
			noFire.aimControllersToDisable = new AimController[] { aim = Add<SimpleAimController>("Turret") };
			// At 0.2 s the screen goes black and controls are disabled, and at 0.5 s the fade from
			// black starts. At 1 s the level name and message show. At 2 s the interstitial is
			// requested and shooting is disabled. At 6 s controls return and the end label shows.
			Timeline((hud, 0.2f, (int)A.BLACK_SCREEN), (controls, 0.2f, (int)TEControlsSwitch.Action.DISABLE),
				(hud, 0.5f, (int)A.FADE_FROM_BLACK), (te, 1f, 0), (Message("a", "Incoming"), 1f, 1), (inter, 2f, 0), (noFire, 2f, 0),
				(controls, 6f, (int)TEControlsSwitch.Action.ENABLE), ((end = Add<UILabel>("End")).gameObject.AddComponent<TEShowEndGameLabel>(), 6f, 0));
		});
		// At 0.4 s only the 0.2 s entries have fired, so the screen is fully black and the gauges
		// and buttons are hidden.
		Engine.Run(0.4f);
		Assert.Equal(1f, hud.darkScreenSprite.alpha);
		Assert.False(hud.hudContainers[0].activeSelf || hud.buttonContainer.activeSelf);
		// W is held through the disabled window, and y staying 0 after the next second shows that
		// disabled controls ignore it.
		Input.SetKey(KeyCode.W, true);
		Engine.Run(1f);
		Assert.Equal(0f, ship.localPosition.y);
		Assert.Equal("Level One", name.text);
		Assert.InRange(name.alpha, 0.5f, 1f);
		Assert.Equal("Incoming", text.text);
		Assert.Equal("Done", Object.FindObjectOfType<PlayMakerFSM>().ActiveStateName);
		// The FadeWidget lasts 1 s with waitForComplete, so by 1.4 s the FSM has reached Done and
		// the gauge alpha is 0.
		Assert.Equal(0f, gauge.alpha, 3);
		Engine.Run(1f);
		Assert.Equal(1, ads.requestCount);
		Assert.False(aim.enabled);
		// At 2.4 s the fade from black that began at 0.5 s is still partway.
		Assert.InRange(hud.darkScreenSprite.alpha, 0.1f, 0.9f);
		// At 6.4 s the 6 s entries have fired, so the still-held W moves the ship up again. The
		// black screen is inactive, and the name label, shown at 1 s with 0.5 s fades and 1 s
		// solid, is disabled.
		Engine.Run(4f);
		Assert.False(hud.darkScreenSprite.gameObject.activeSelf || name.enabled);
		Assert.True(hud.hudContainers[0].activeSelf && hud.buttonContainer.activeSelf && hud.fadeInAnimations[0].isPlaying);
		Assert.True(ship.localPosition.y > 0f);
		Assert.Equal("The End", end.text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ButtonsFadeOutDisabledAndBackInOnTheSteeringHandsSide()
	{
		Fresh.Start();
		Level(Build);
		Engine.Frame();
		hud.StartEvent(A.FADE_OUT_BUTTONS);
		// FADE_OUT_BUTTONS disables the weapon button and clears ButtonsActive at once, before any
		// time passes. The alpha reaches 0 within 0.6 s.
		Assert.False(button.enabled || hud.ButtonsActive);
		Engine.Run(0.6f);
		Assert.Equal(0f, fire.alpha, 3);
		// Left-hand steering is set before FADE_IN_BUTTONS, so the fade-in moves fire from 300 to
		// -300 immediately. The button stays disabled until the fade has finished.
		PersistentManager<OptionsManager>.Instance.SetBool(OptionsManager.Option.B_LEFT_HAND_STEER, true);
		hud.StartEvent(A.FADE_IN_BUTTONS);
		Assert.Equal(-300f, fire.transform.localPosition.x);
		Assert.False(button.enabled);
		Engine.Run(0.6f);
		Assert.Equal(1f, fire.alpha, 3);
		Assert.True(button.enabled && hud.ButtonsActive);
	}

	[Fact]
	public void PauseWaitsThreeSecondsAfterTheHudFadesIn()
	{
		Fresh.Start();
		Level(Build);
		Engine.Frame();
		hud.StartEvent(A.FADE_IN_ALL);
		// Pause is still blocked 2.9 s after FADE_IN_ALL but allowed by 3.1 s, so the wait lies
		// between the two.
		Engine.Run(2.9f);
		Assert.False(hud.PauseAllowed);
		Engine.Run(0.2f);
		Assert.True(hud.PauseAllowed);
	}

	[Fact]
	public void DeathFreezesTheShipARestoreFreesItAndResetBringsItBack()
	{
		Fresh.Start();
		Level(Build);
		// W is held for 0.2 s so the ship has moved up before it dies.
		Input.SetKey(KeyCode.W, true);
		Engine.Run(0.2f);
		NotificationManager.Instance.SendNotification(NotificationType.OnPlayerDeath);
		float y = ship.localPosition.y;
		Engine.Run(0.2f);
		// After OnPlayerDeath the y stays unchanged over 0.2 s even though W is still held.
		Assert.True(y > 0f && y == ship.localPosition.y);
		// RESET_POSITION puts y back to 0 at once, and only OnCheckpointRestored lets W move the
		// ship again.
		controls.StartEvent(TEControlsSwitch.Action.RESET_POSITION);
		Assert.Equal(0f, ship.localPosition.y);
		NotificationManager.Instance.SendNotification(NotificationType.OnCheckpointRestored);
		Engine.Run(0.2f);
		Assert.True(ship.localPosition.y > 0f);
	}
}
