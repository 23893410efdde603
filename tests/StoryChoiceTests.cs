/*
 * Plays the choice step of a level with two buttons, a shrinking slider and messages gated by the
 * choice taken, plus a path that branches on that choice. The facts press buttons at set times and
 * check when the choice is recorded, which button is shown selected, the achievement, the path's
 * length, the message shown, and that the choice survives a quit and reload. A theory drives the
 * PlayMaker actions that branch on a taken choice and pick between cannons by their Health.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;
using static ScenePieces;

public class StoryChoiceTests
{
	TEShowChoices te;
	SplinePath path;
	UILabel text;

	static bool Taken(string id) { return State.IsChoiceTaken(id); }

	/// <summary>
	/// Places the node under root at (x, y) with its previous set; passing link false leaves
	/// previous.next alone, so a branch does not replace the main chain's next node.
	/// </summary>
	static T Node<T>(GameObject root, float x, float y, SplineNode previous, bool link = true) where T : SplineNode
	{
		var node = Add<T>("N", root);
		node.transform.position = new Vector3(x, y, 0f);
		node.previous = previous;
		if (link) previous.next = node;
		return node;
	}

	/// <summary>LV1 with the "prisoner" step at 0.5 s for 3 s (spare is the default, execute
	/// completes FIRST_MISSION), a message at 5 s for either choice, and a path that branches at its
	/// second node once "execute" is taken.</summary>
	void Scene(ChoiceButton.State start = ChoiceButton.State.NORMAL)
	{
		Level(() =>
		{
			State.choiceConfiguration.choiceDefinition[1].achievementId = "FIRST_MISSION";
			path = Add<SplinePath>("Path");
			var root = path.splineRoot = path.gameObject;
			// Main chain: A → decision (10, 0) → (20, 0); the branch goes decision → (20, 10) →
			// (30, 10).
			var decision = Node<DecisionNode>(root, 10f, 0f, Add<SplineNode>("A", root));
			Node<SplineNode>(root, 20f, 0f, decision);
			decision.choiceIds = new[] { "execute" };
			// The branch node points back to the decision but is reached only through branches,
			// since link is false.
			decision.branches = new[] { Node<SplineNode>(root, 20f, 10f, decision, false) };
			Node<SplineNode>(root, 30f, 10f, decision.branches[0]);

			te = Add<TEShowChoices>("Choices");
			te.buttons = new List<ChoiceButton>();
			for (int i = 0; i < 2; i++)
			{
				// Button 0 is spare and button 1 is execute, as the first fact reads them.
				var b = Add<BoxCollider>("B" + i).gameObject.AddComponent<ChoiceButton>();
				b.background = Add<UISprite>("Bg", b.gameObject);
				b.label = Add<UILabel>("Text", b.gameObject);
				// Sprites and colors are indexed in the order locked, normal, selected, unlocked;
				// a press shows "selected", and the first press on a locked button shows
				// "unlocked".
				b.stateSprites = new[] { "locked", "normal", "selected", "unlocked" };
				b.labelColors = new[] { Color.gray, Color.white, Color.yellow, Color.green };
				b.startState = start;
				te.buttons.Add(b);
			}
			te.warningContainer = Go("Warning");
			(te.slider = Add<UISprite>("Slider")).width = 200;
			te.duration = 3f;
			text = Messages();
			var msg = Message("spared", "executed");
			// Entries 0, 1 and 2: the choices at 0.5 s and the message at 5 s as action 0 and as
			// action 1.
			var tm = Timeline((te, 0.5f, 0), (msg, 5f, 0), (msg, 5f, 1));
			// Each message entry plays only when its choice is taken, so exactly one of "spared"
			// and "executed" appears.
			tm.timelineConf[1].hasCondition = tm.timelineConf[2].hasCondition = true;
			tm.timelineConf[1].choiceCondition = "spare";
			tm.timelineConf[2].choiceCondition = "execute";
		});
	}

	[Fact]
	public void APressedChoiceIsTakenAtTheEndRememberedAndTheBranchAndAchievementFollow()
	{
		Fresh.Start();
		Scene();
		// Before any choice the path lasts 10 s; taking execute makes it 15 s.
		Assert.Equal(10f, path.TotalTime, 3);
		Engine.Run(1f);
		ChoiceButton spare = te.buttons[0], execute = te.buttons[1];
		Assert.Equal("execute", execute.ChoiceDefinition.choiceId);
		// At 1 s the window is open, so the press is accepted and the other button stays normal.
		Assert.True(Press(execute));
		Assert.Equal("selected", execute.background.spriteName);
		Assert.Equal(ChoiceButton.State.NORMAL, spare.ButtonState);
		Engine.Run(1f);
		// At 2 s, halfway through the 3 s window, the slider is near half of its width of 200.
		Assert.InRange(te.slider.width, 60, 110);
		// A pressed choice is only recorded when the window closes at 3.5 s.
		Assert.False(Taken("execute"));
		Engine.Run(2f);
		Assert.True(Taken("execute") && !Taken("spare"));
		Assert.True(Saved.IsAchievementCompleted("FIRST_MISSION"));
		Assert.False(te.slider.gameObject.activeSelf);
		Assert.Equal(15f, path.TotalTime, 3);
		// At 5.5 s the pressed button's label has faded to 0 and the 5 s message for execute
		// shows.
		Engine.Run(1.5f);
		Assert.Equal(0f, execute.label.alpha, 3);
		Assert.Equal("executed", text.text);
		Assert.Empty(Engine.Errors);
		// Quitting, resetting and loading a level again checks that the taken choice persists.
		Engine.Quit();
		Engine.Reset();
		Level(() => { });
		Assert.True(Taken("execute"));
	}

	[Fact]
	public void WithNothingPressedTheDefaultIsTaken()
	{
		Fresh.Start();
		Scene();
		// With no press, the window closes at 3.5 s on the default, spare, which is then shown
		// selected.
		Engine.Run(5.5f);
		Assert.True(Taken("spare") && !Taken("execute"));
		Assert.Equal(ChoiceButton.State.SELECTED, te.buttons[0].ButtonState);
		Assert.False(Saved.IsAchievementCompleted("FIRST_MISSION"));
		Assert.Equal(10f, path.TotalTime, 3);
		Assert.Equal("spared", text.text);
	}

	[Fact]
	public void ALockedButtonUnlocksOnItsFirstPressAndAWarningTellsOfATakenChoice()
	{
		Fresh.Start();
		Scene(ChoiceButton.State.LOCKED);
		// Execute is taken before the window opens, so the warning is shown at 1 s.
		State.TakeChoice("execute");
		Engine.Run(1f);
		Assert.True(te.warningContainer.activeSelf);
		Press(te.buttons[1]);
		Assert.Equal("unlocked", te.buttons[1].background.spriteName);
		// The second press on the unlocked button selects it and leaves the other normal.
		Press(te.buttons[1]);
		Assert.Equal(ChoiceButton.State.SELECTED, te.buttons[1].ButtonState);
		Assert.Equal(ChoiceButton.State.NORMAL, te.buttons[0].ButtonState);
	}

	[Theory]
	[InlineData(true, true, "Taken", "Left,Right,Left")]
	[InlineData(false, false, "NotTaken", "Right,Right,Right")]
	public void FsmActionsBranchOnTheChoiceAndOnTheCannonsAlive(bool taken, bool leftAlive, string state, string picks)
	{
		Fresh.Start();
		PlayMakerFSM choice = null, cannons = null;
		Level(() =>
		{
			// The choice is taken before the FSM starts, so Check sends T at once.
			if (taken) State.TakeChoice("execute");
			choice = Add<PlayMakerFSM>("Choice").AddState("Check", new IsChoiceTaken { choiceId = "execute", takenEvent = "T", notTakenEvent = "N" })
				.AddState("Taken").AddState("NotTaken").AddTransition("Check", "T", "Taken").AddTransition("Check", "N", "NotTaken");
			var pick = new Level3PickCannonAction { left = "L", right = "R", leftCannon = Go("L"), rightCannon = Go("R") };
			// The right cannon always has Health; the left has one only when leftAlive is true.
			Add<Health>("H", pick.rightCannon);
			if (leftAlive) Add<Health>("H", pick.leftCannon);
			cannons = Add<PlayMakerFSM>("Cannons").AddState("Pick", pick).AddState("Left").AddState("Right")
				.AddTransition("Pick", "L", "Left").AddTransition("Pick", "R", "Right").AddGlobalTransition("AGAIN", "Pick");
		});
		Engine.Frame();
		Assert.Equal(state, choice.ActiveStateName);
		var log = new List<string>();
		// Records the current state, then AGAIN, a global transition, sends it back to Pick; with
		// both cannons alive the picks alternate starting left, and with the left one missing it
		// always picks right.
		for (int i = 0; i < 3; i++) { log.Add(cannons.ActiveStateName); cannons.SendEvent("AGAIN"); }
		Assert.Equal(picks, string.Join(",", log));
		Assert.Empty(Engine.Errors);
	}
}
