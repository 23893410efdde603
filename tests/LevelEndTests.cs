/*
 * End-of-level tests. Level<T> loads a level whose timeline fires a TEMissionComplete or TEEndGame
 * on the End object at 0.1 s, then runs the engine until End becomes active. Each test then reads
 * the bonus label, the ship motor and the saved progress and money. Engine.Reset is used to check
 * what was stored in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelEndTests
{
    GameObject _end;
    UILabel _bonus, _upgrades;
    ShipMotor _motor;

    /// <summary>The level with the player and a timeline whose end-of-level event T comes at 0.1 s.</summary>
    void Level<T>(string level) where T : TimelineEvent
    {
        LoadedLevel.Level(level, () =>
        {
            var player = new GameObject("Player") { tag = "Player" };
            player.transform.SetParent(new GameObject("Wagon").transform);
            _motor = player.AddComponent<ShipMotor>();
            player.AddComponent<InputMapper>().motor = _motor;
            player.AddComponent<TEControlsSwitch>();
            _end = new GameObject("End");
            _bonus = new GameObject("Bonus").AddComponent<UILabel>();
            _upgrades = new GameObject("Upgrades").AddComponent<UILabel>();
            _bonus.transform.SetParent(_end.transform);
            _upgrades.transform.SetParent(_end.transform);
            T te = _end.AddComponent<T>();
            // Mission complete gets a bonus label and the new-upgrades message, while any other T
            // is treated as end game, which takes only a bonus label.
            if (te is TEMissionComplete mission)
            {
                mission.bonusLabel = _bonus;
                mission.newUpgradesMessage = _upgrades.gameObject.AddComponent<NewUpgradesMessage>();
            }
            else (te as TEEndGame).bonusLabel = _bonus;
            // End starts inactive, so its becoming active is the sign that the end event ran.
            _end.SetActive(false);
            var timeline = new GameObject("Timeline").AddComponent<TimelineManager>();
            timeline.subTimelines = new List<TimelineManager.Timeline>();
            timeline.timelineConf = new List<TimelineManager.TimelineConf> { new TimelineManager.TimelineConf(te, 0.1f, 0, 0) };
        });
        // The test fails here if End never becomes active within the limit given to RunUntil.
        Assert.True(Engine.RunUntil(() => _end.activeSelf, 60));
    }

    static PersistentGameStateManager State { get { return PersistentManager<PersistentGameStateManager>.Instance; } }

    [Fact]
    public void MissionCompletePaysTheBonusUnlocksTheNextLevelAndSaves()
    {
        Fresh.Start();
        Level<TEMissionComplete>("LV1");

        Assert.Equal("100", _bonus.text);
        Assert.False(_motor.enabled);
        Assert.False(_upgrades.enabled);
        Assert.True(State.IsLevelCompleted("LV1") && State.IsCompletedOnNormal("LV1"));
        Assert.Equal("LV2", State.NewestUnlockedLevelName);
        // The saved money rises by exactly the bonus of 100 over 999999999.
        Assert.Equal(999999999 + 100, PlayerPrefs.GetInt(PersistentGameStateManager.PLAYER_MONEY));

        // Reading PlayerPrefs after Engine.Reset checks that completion and the LV2 unlock were
        // stored, not only held in the state manager.
        Engine.Reset();
        Assert.Equal(1, PlayerPrefs.GetInt("LV1" + PersistentGameStateManager.COMPLETED_LEVEL_SUFFIX));
        Assert.Equal(1, PlayerPrefs.GetInt("LV2" + PersistentGameStateManager.UNLOCKED_LEVEL_SUFFIX));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EndGameOfACompletedLastLevelPaysNoBonusUnlocksNothing()
    {
        Fresh.Start();
        // LV2 is already completed, money is 5, LV2 is the newest unlocked level and difficulty is
        // hard. Ending LV2 again pays 0, leaves money at 5, marks it completed on hard but not on
        // normal, and unlocks nothing new.
        PlayerPrefs.SetInt("LV2" + PersistentGameStateManager.COMPLETED_LEVEL_SUFFIX, 1);
        PlayerPrefs.SetInt(PersistentGameStateManager.PLAYER_MONEY, 5);
        PlayerPrefs.SetString(PersistentGameStateManager.NEWEST_UNLOCKED_LEVEL_NAME, "LV2");
        PlayerPrefs.SetInt(PersistentGameStateManager.DIFFICUlTY_LEVEL, (int)Difficulty.HARD);
        Level<TEEndGame>("LV2");

        Assert.Equal("0", _bonus.text);
        Assert.False(_motor.enabled);
        Assert.Equal(5, PlayerPrefs.GetInt(PersistentGameStateManager.PLAYER_MONEY));
        Assert.True(State.IsCompletedOnHard("LV2") && !State.IsCompletedOnNormal("LV2"));
        Assert.Equal("LV2", State.NewestUnlockedLevelName);
        Assert.Empty(Engine.Errors);
    }
}
