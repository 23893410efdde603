using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static ScenePieces;
using Conf = TimelineManager.TimelineConf;

/// <summary>Shared scene pieces.</summary>
static class ScenePieces
{
	/// <summary>The first scene runs until the next level, then LV1 (built by build) is loaded.</summary>
	public static void Level(System.Action build)
	{
		FirstScene.Build();
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == FirstScene.NextLevel, 120));
		Engine.AddLevel("LV1", build);
		PersistentManager<LevelManager>.Instance.LoadLevel("LV1");
		Engine.Frame();
	}

	public static GameObject Go(string name, GameObject parent = null, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}

	public static T Add<T>(string name, GameObject parent = null) where T : Component { return Go(name, parent).AddComponent<T>(); }

	public static GameStateManager State { get { return PersistentManager<GameStateManager>.Instance; } }

	public static PersistentGameStateManager Saved { get { return PersistentManager<PersistentGameStateManager>.Instance; } }

	public static void Texts(params (string code, string[] texts)[] e)
	{
		PersistentManager<LocalizationManager>.Instance.entries.AddRange(System.Array.ConvertAll(e, x => new LocalizationManager.Entry { code = x.code, texts = x.texts }));
	}

	/// <summary>The main timeline of (event, start time, action id) entries.</summary>
	public static TimelineManager Timeline(params (TimelineEvent te, float t, int id)[] entries)
	{
		var tm = Add<TimelineManager>("Timeline");
		tm.timelineConf = new List<Conf>(System.Array.ConvertAll(entries, e => new Conf(e.te, e.t, e.id, 0)));
		tm.subTimelines = new List<TimelineManager.Timeline>();
		return tm;
	}

	/// <summary>A touch as UICamera gives it: only a widget whose collider is on gets OnPress.</summary>
	public static bool Press(Component c)
	{
		var col = c.GetComponent<Collider>();
		if (col != null && !col.enabled) return false;
		c.gameObject.SendMessage("OnPress", true);
		c.gameObject.SendMessage("OnPress", false);
		return true;
	}

	/// <summary>The dialogue HUD: label, communicator icon with its noise, the VoiceSource.</summary>
	public static TEShowDialogue Dialogue(params Dialogue[] dialogues)
	{
		Add<SoundPlayer>("Voice").gameObject.tag = "VoiceSource";
		var te = Add<TEShowDialogue>("Dialogue");
		te.communicatorIcon = Add<UISprite>("Icon").gameObject.AddComponent<CommunicatorIcon>();
		te.communicatorIcon.noise = Add<UISprite>("Noise");
		te.dialogueList = new List<Dialogue>(dialogues);
		te.dialogueLabel = Add<UILabel>("Label");
		return te;
	}

	public static UILabel Messages() { return Go("Messages", null, "MessagePanel").AddComponent<MessagePanel>().label = Add<UILabel>("Text"); }

	public static TEShowMessage Message(params string[] texts)
	{
		var te = Add<TEShowMessage>("Msg");
		te.messages = new List<TEShowMessage.Message>(System.Array.ConvertAll(texts, t => new TEShowMessage.Message { messageText = t }));
		return te;
	}
}

public class CutsceneSkipTests
{
	UISprite panel, sprite;
	SkipCutsceneButton skip;
	EnableSkippingButton enable;
	TimelineManager tm;
	PlayMakerFSM fsm;
	Transform wagon;
	UILabel text;

	/// <summary>LV1: the skip GUI (its first child holds the fade panel and both buttons), a
	/// dialogue HUD, a boss FSM, the player's wagon on a 100 m path of 5 s, a sub-timeline "intro",
	/// a message at 29 s and the skip event of type t at 1 s.</summary>
	TEShowSkipCutscene Scene(System.Type t, float moveTo = 30f)
	{
		TEShowSkipCutscene te = null;
		Level(() =>
		{
			var gui = Go("GUI", Go("SkipRoot", null, "SkipCutscenePanel"));
			gui.SetActive(false);
			panel = Add<UISprite>("Panel", gui);
			panel.alpha = 0f;
			panel.gameObject.AddComponent<UIWidgetColorWrapper>();
			panel.gameObject.AddComponent<SkipCutscenePanel>().tweenTime = 0.5f;
			sprite = Add<UISprite>("Skip", gui);
			sprite.gameObject.AddComponent<BoxCollider>();
			sprite.gameObject.AddComponent<UIWidgetColorWrapper>();
			skip = sprite.gameObject.AddComponent<SkipCutsceneButton>();
			enable = Add<BoxCollider>("Enable", gui).gameObject.AddComponent<EnableSkippingButton>();
			fsm = Add<PlayMakerFSM>("Boss").AddState("Cutscene").AddState("Fight").AddTransition("Cutscene", "SKIP", "Fight");
			var path = Add<SplinePath>("Path");
			SplineNode a = Add<SplineNode>("A", path.splineRoot = path.gameObject), b = Add<SplineNode>("B", path.gameObject);
			b.transform.position = new Vector3(0f, 0f, 100f);
			a.next = b; b.previous = a;
			var follower = Add<SplinePathFollower>("Wagon");
			follower.splinePath = path;
			wagon = follower.transform;
			Go("Ship", follower.gameObject, "Player");
			text = Messages();

			te = (TEShowSkipCutscene)Go("Skip").AddComponent(t);
			te.tEshowDialogue = Dialogue();
			var none = new SplinePathFollower[0];
			switch (te)
			{
				case TESkipCutsceneTimeline x: x.moveToTime = moveTo; x.pathFollowersToMoveInTime = none; break;
				case TESkipCutsceneFSM x: x.fsm = fsm; x.fsmEvent = "SKIP"; x.hideSkippingIn = 9f; x.pathFollowersToMoveInTime = new[] { follower }; x.globalTimeForPathFollowers = 4f; break;
				case TESkipCutsceneSubtimeline x: x.subtimelineName = "intro"; x.moveToTime = 4f; x.pathFollowersToMoveInTime = none; break;
				case TESkipCutsceneManual x: x.fsm = fsm; x.fsmEvent = "SKIP"; break;
			}
			tm = Timeline((te, 1f, 0), (Message("after the cutscene"), 29f, 0));
			tm.subTimelines.Add(new TimelineManager.Timeline(new List<Conf>(), "intro", 0f));
		});
		return te;
	}

	void Show()
	{
		Engine.Run(1.5f);
		Assert.True(Press(enable));
		Engine.Run(0.6f);
	}

	[Fact]
	public void PressingEnableThenSkipFadesThePanelAndJumpsTheTimeline()
	{
		Fresh.Start();
		Scene(typeof(TESkipCutsceneTimeline));
		Engine.Run(1.5f);
		Assert.False(sprite.enabled || Press(skip));
		Assert.True(Press(enable) && sprite.enabled);
		Assert.False(Press(skip));
		Engine.Run(0.6f);
		Assert.Equal(1f, sprite.alpha, 3);
		Assert.True(Press(skip));
		Assert.False(Press(skip));
		Engine.Run(0.3f);
		Assert.InRange(panel.alpha, 0.1f, 0.99f);
		Assert.InRange(tm.CurrentTime, 2f, 4f);
		Engine.Run(0.3f);
		Assert.InRange(tm.CurrentTime, 30f, 31f);
		Assert.Equal("after the cutscene", text.text);
		Engine.Run(1f);
		Assert.False(panel.alpha > 0f || sprite.enabled);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(typeof(TESkipCutsceneFSM), "Fight", 80f, 0f)]
	[InlineData(typeof(TESkipCutsceneSubtimeline), "Cutscene", 80f, 4f)]
	[InlineData(typeof(TESkipCutsceneManual), "Fight", 0f, 0f)]
	public void EachStrategySkipsItsWay(System.Type type, string state, float wagonZ, float introTime)
	{
		Fresh.Start();
		Scene(type);
		Show();
		Assert.True(Press(skip));
		Engine.Run(0.6f);
		Assert.Equal(state, fsm.ActiveStateName);
		Assert.Equal(wagonZ, wagon.position.z, 1);
		Assert.Equal(introTime, tm.GetSubTimeline("intro").CurrentTime);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>The timeline skip offered from 1 s to 6 s hides at 4 s; the manual one when asked.</summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void WithoutASkipTheButtonHidesTwoSecondsBeforeTheEndOrWhenAsked(bool manual)
	{
		Fresh.Start();
		var te = Scene(manual ? typeof(TESkipCutsceneManual) : typeof(TESkipCutsceneTimeline), 6f);
		Show();
		Engine.Run(1.8f);
		Assert.Equal(1f, sprite.alpha, 3);
		if (manual) ((TESkipCutsceneManual)te).StartDelayedFinish();
		Engine.Run(0.3f);
		Assert.True(sprite.alpha < 1f);
		Press(skip);
		Engine.Run(1f);
		Assert.False(sprite.enabled);
		Assert.InRange(tm.CurrentTime, 5f, 6f);
		Assert.Equal("Cutscene", fsm.ActiveStateName);
	}
}
