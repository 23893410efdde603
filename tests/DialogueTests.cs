using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static ScenePieces;

public class DialogueTests
{
	TEShowDialogue te;
	TimelineManager tm;
	AudioSource voice;

	static Dialogue.DialogueElement Line(string who, string pl, string wav, float duration, float delay)
	{
		Resources.Register("VO/" + wav, AudioClip.Create(wav, duration));
		return new Dialogue.DialogueElement { characterId = who, dialogueTextEN = "?", dialogueTextPL = pl, wavFile = wav, duration = duration, delay = delay };
	}

	/// <summary>LV1 with a dialogue of two speakers at 0.5 s; the player picked Polish.</summary>
	void Scene()
	{
		Level(() =>
		{
			State.dialogueConfig.communicatorIconConfig.Add(new DialogueConfig.Entry { characterId = "boss", iconName = "boss_icon" });
			Texts(("pilot", new[] { "Pilot", "Pilotka" }), ("boss", new[] { "Boss", "Szef" }));
			Saved.ManualChosenLanguageIndex = (int)LocalizationManager.Language.PL;
			var dialogue = ScriptableObject.CreateInstance<Dialogue>();
			dialogue.plDialogues.Add(Line("pilot", "Naprzod", "v1", 2f, 0.5f));
			dialogue.plDialogues.Add(Line("boss", "Stoj", "v2", 1.5f, 0f));
			tm = Timeline((te = Dialogue(dialogue), 0.5f, 0));
		});
		voice = GameObject.FindGameObjectWithTag("VoiceSource").GetComponent<AudioSource>();
	}

	[Fact]
	public void EachLineShowsWithItsSpeakerIconVoiceAndDurationInThePickedLanguage()
	{
		Fresh.Start();
		Scene();
		var icon = te.communicatorIcon.GetComponent<UISprite>();
		Assert.Equal(4.5f, te.GetDuration(0), 3);
		Engine.Run(1f);
		Assert.Equal("Pilotka : Naprzod", te.dialogueLabel.text);
		Assert.True(te.dialogueLabel.enabled);
		Assert.Equal("pilot_icon", icon.spriteName);
		Assert.True(voice.isPlaying && voice.clip.name == "v1");
		Engine.Run(1.8f);
		Assert.Equal("", te.dialogueLabel.text);
		Engine.Run(1f);
		Assert.Equal("Szef : Stoj", te.dialogueLabel.text);
		Assert.Equal("boss_icon", icon.spriteName);
		Assert.True(voice.isPlaying && voice.clip.name == "v2");
		Engine.Run(2.2f);
		Assert.False(te.dialogueLabel.enabled);
		Assert.Equal(0f, icon.alpha, 3);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>Subtitles off only hide the label; the player's death cuts the dialogue.</summary>
	[Fact]
	public void SubtitlesOffHideTheLabelAndThePlayersDeathCutsTheDialogue()
	{
		Fresh.Start();
		Scene();
		PersistentManager<OptionsManager>.Instance.SetBool(OptionsManager.Option.B_DIALOGUES, false);
		Engine.Run(1f);
		Assert.Equal(0f, te.dialogueLabel.alpha);
		Assert.Equal("Pilotka : Naprzod", te.dialogueLabel.text);
		NotificationManager.Instance.SendNotification(NotificationType.OnPlayerDeath);
		Assert.False(te.dialogueLabel.enabled || voice.isPlaying);
		Engine.Run(4f);
		Assert.Equal("", te.dialogueLabel.text);
	}

	/// <summary>A dialogue stopped and started again at 1 s keeps its first line until 3 s.</summary>
	[Fact]
	public void ADialogueStartedAgainKeepsItsLineForItsDuration()
	{
		Fresh.Start();
		Scene();
		Engine.Run(1f);
		te.Stop();
		te.StartEvent(0);
		Engine.Run(1.7f);
		Assert.Equal("Pilotka : Naprzod", te.dialogueLabel.text);
	}

	/// <summary>A jump into the dialogue (as a checkpoint restore makes) starts at the line playing
	/// then: the first until 2 s after the start, the second until 4.5 s.</summary>
	[Theory]
	[InlineData(1.8f, "Pilotka : Naprzod")]
	[InlineData(3.6f, "Szef : Stoj")]
	public void AJumpIntoTheDialogueStartsAtTheLinePlayingThen(float time, string text)
	{
		Fresh.Start();
		Scene();
		Engine.Frame();
		tm.MainTimeline_Ref.SetTime(time);
		Assert.Equal(text, te.dialogueLabel.text);
	}
}
