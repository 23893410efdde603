/*
 * Builds a menu scene with two option check boxes and a sensitivity slider bound to OptionsManager
 * options, then checks that the controls show the stored values, that clicks and SetBool calls
 * reach OptionChanged listeners, and that the values survive a quit, reset and reboot. Options is
 * handed to MenuScene.Boot, so the controls are made inside the boot scene and the static fields
 * are reassigned on every boot. A second test checks that StandaloneControls swaps its keyboard
 * and gamepad help as joystick names come and go, and that the help pages flip on Next.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Option = OptionsManager.Option;

public class OptionsTests
{
	/// <summary>
	/// Static because the static Options method fills them; after the second Boot they refer to the
	/// newly built controls, not the first ones.
	/// </summary>
	static UIToggle dialogues, leftHand;
	static UISlider sensitivity;

	/// <summary>
	/// The toggle's GameObject is named after the enum value's text, so Option.B_DIALOGUES gives an
	/// object named "B_DIALOGUES".
	/// </summary>
	static UIToggle Box(Option option)
	{
		var box = MenuScene.Add<UIToggle>(option.ToString());
		box.gameObject.AddComponent<OptionCheckBox>().option = option;
		return box;
	}

	static void Options()
	{
		dialogues = Box(Option.B_DIALOGUES);
		leftHand = Box(Option.B_LEFT_HAND_STEER);
		sensitivity = MenuScene.Add<UISlider>("Sensitivity");
		sensitivity.thumb = MenuScene.Go("Thumb", sensitivity.transform).transform;
		sensitivity.gameObject.AddComponent<OptionSlider>().option = Option.F_SENSITIVTY;
	}

	[Fact]
	public void CheckBoxesAndSlidersStoreTheirOptionsAndListenersHearTheChange()
	{
		Fresh.Start();
		MenuScene.Boot(Options);
		Assert.True(dialogues.value && !leftHand.value);
		Assert.Equal(.5f, sensitivity.value);
		var heard = new List<string>();
		// Bool options are recorded as "NAME=True" or "NAME=False"; other values, such as the
		// slider's float, are recorded by name alone, which is why sensitivity shows up as plain
		// "F_SENSITIVTY".
		MenuScene.Options.OptionChanged += (opt, val) => heard.Add(opt + (val is bool ? "=" + val : ""));

		// The thumb starts at a fractional position so the next assert can show it snapped after
		// the value changes: 12.7 becomes 12 and -3.2 becomes -3, so fractions are dropped toward
		// zero.
		sensitivity.thumb.localPosition = new Vector3(12.7f, -3.2f, 0f);
		sensitivity.value = .8f;
		Assert.Equal(new Vector3(12f, -3f, 0f), sensitivity.thumb.localPosition);
		MenuScene.Options.SetBool(Option.B_LEFT_HAND_STEER, true);
		Assert.True(leftHand.value);
		dialogues.gameObject.SendMessage("OnClick");
		leftHand.gameObject.SendMessage("OnClick");
		// Entries ending in True are filtered out, which drops the SetBool(true) event. What
		// remains must arrive in this order: the slider change, then dialogues clicked off, then
		// left hand clicked off.
		Assert.Equal(new[] { "F_SENSITIVTY", "B_DIALOGUES=False", "B_LEFT_HAND_STEER=False" }, heard.FindAll(h => !h.EndsWith("True")));
		Assert.Contains("BUTTON_HAND", PersistentManager<AnalyticsManager>.Instance.LoggedEvents);
		// The default of 1 means a 0 here proves a 0 was actually written.
		Assert.Equal(0, PlayerPrefs.GetInt("B_DIALOGUES", 1));

		Engine.Quit();
		Engine.Reset();
		MenuScene.Boot(Options);
		Assert.False(dialogues.value || leftHand.value);
		// Compared to 4 decimal places because the slider value is read back after the restart.
		Assert.Equal(.8f, sensitivity.value, 4);
		dialogues.gameObject.SendMessage("OnClick");
		Assert.Equal(1, PlayerPrefs.GetInt("B_DIALOGUES", 0));
		// The dialogues toggle is destroyed before SetBool, so the option change must not reach it
		// or log errors, and its last value stays true.
		Object.Destroy(dialogues.gameObject);
		Engine.Frame();
		MenuScene.Options.SetBool(Option.B_DIALOGUES, false);
		Assert.True(dialogues.value);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheControlsHelpFollowsTheControllerState()
	{
		Fresh.Start();
		StandaloneControls controls = null;
		SlideButton next = null;
		MenuScene.Boot(() => {
			controls = MenuScene.Add<StandaloneControls>("Controls");
			controls.keyboard = MenuScene.Go("Keyboard", controls.transform);
			controls.gamepad = MenuScene.Go("Gamepad", controls.transform);
			var help = MenuScene.Add<ShowControlsCOntroller>("Help");
			help.buttonNext = next = MenuScene.Add<SlideButton>("Next", help.transform);
			next.pageToHide = MenuScene.Go("Page1", help.transform);
			next.pageToShow = MenuScene.Go("Page2", help.transform, false);
		});
		Assert.True(controls.keyboard.activeSelf && !controls.gamepad.activeSelf);
		// Press with the default down=false sends a single release, which is expected to show
		// Page2 and hide Page1.
		MenuScene.Press(next);
		Assert.True(next.pageToShow.activeSelf && !next.pageToHide.activeSelf);

		Input.SetJoystickNames("Gamepad");
		Engine.Frame();
		Assert.True(controls.gamepad.activeSelf && !controls.keyboard.activeSelf);
		// The joystick is removed while the controls are inactive, so the keyboard help can only
		// come back when the object is re-enabled and checks the state again.
		controls.gameObject.SetActive(false);
		Input.SetJoystickNames("");
		Engine.Frame();
		controls.gameObject.SetActive(true);
		Assert.True(controls.keyboard.activeSelf && !controls.gamepad.activeSelf);

		// After the controls are destroyed, a later joystick change must log no errors.
		Object.Destroy(controls.gameObject);
		Engine.Frame();
		Input.SetJoystickNames("Gamepad");
		Engine.Frame();
		Assert.Empty(Engine.Errors);
	}
}
