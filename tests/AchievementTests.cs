/*
 * Tests achievements from start to finish. A timeline event completes one, and the completion is
 * stored in PlayerPrefs under a prefix and survives an engine restart. The reset button's press
 * and release then clear it and swap the menus. A second test puts a recording social manager into
 * the GameCenterController and checks when platform ids reach it. Scene builds level LV1 and only
 * then extends the persistent achievement config, so each test calls Fresh.Start before Scene.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AchievementTests
{
    /// <summary>
    /// These are assigned inside the level-building callback, so they hold the objects of the
    /// latest Scene call and are replaced on every call.
    /// </summary>
    GameObject _menu, _subMenu, _reset;

    /// <summary>
    /// achievement is the argument of the timeline event at 0.1 seconds. The first test passes
    /// AchievementId.GAME_COMPLETED and runs 0.2 seconds so that the event fires.
    /// </summary>
    void Scene(int achievement)
    {
        LoadedLevel.Level("LV1", () =>
        {
            var te = new GameObject("Achievement").AddComponent<TECompleteAchievement>();
            var timeline = new GameObject("Timeline").AddComponent<TimelineManager>();
            timeline.subTimelines = new List<TimelineManager.Timeline>();
            timeline.timelineConf = new List<TimelineManager.TimelineConf> { new TimelineManager.TimelineConf(te, 0.1f, achievement, 0) };
            _menu = new GameObject("Options");
            _subMenu = new GameObject("Main");
            _subMenu.SetActive(false);
            _reset = new GameObject("Reset");
            _reset.transform.SetParent(_menu.transform);
            var button = _reset.AddComponent<ResetAchievementsButton>();
            button.thisMenu = _menu;
            button.subMenu = _subMenu;
            new GameObject("Debug").AddComponent<TestAchievement>().achievementId = "BOSS_DESTROYED";
        });
        // This edits the config after the level has loaded. Entry 0 gets "gc.first", and
        // BOSS_DESTROYED and GAME_COMPLETED are appended with their own platform ids, which the
        // second test expects to see handed over.
        var config = PersistentManager<GameCenterController>.Instance.achievementConfig.achievementConfig;
        config[0].gameCenterId = "gc.first";
        config.Add(new AchievementConfig.Definition { id = "BOSS_DESTROYED", gameCenterId = "gc.boss" });
        config.Add(new AchievementConfig.Definition { id = "GAME_COMPLETED", gameCenterId = "gc.end" });
    }

    static bool Completed(string id) { return PersistentManager<PersistentGameStateManager>.Instance.IsAchievementCompleted(id); }

    [Fact]
    public void TimelineCompletesAnAchievementKeptAcrossRestartsTillReset()
    {
        Fresh.Start();
        Scene((int)AchievementId.GAME_COMPLETED);
        Engine.Run(0.2f);
        Assert.Equal(1, PlayerPrefs.GetInt(PersistentGameStateManager.ACHIEVEMENT_PREFIX + "GAME_COMPLETED"));

        // Quit followed by Reset acts as a restart. The check after Scene(0) expects the
        // completion to come back from stored data.
        Engine.Quit();
        Engine.Reset();
        Scene(0);
        Assert.True(Completed("GAME_COMPLETED"));

        // The button acts on release. After the press (true), the achievement and the menu are
        // unchanged. After the release (false), both achievements are cleared and the sub-menu
        // replaces the menu.
        _reset.SendMessage("OnPress", true);
        Assert.True(Completed("GAME_COMPLETED") && _menu.activeSelf);
        _reset.SendMessage("OnPress", false);
        Assert.False(Completed("GAME_COMPLETED") || Completed("FIRST_MISSION"));
        Assert.True(_subMenu.activeSelf && !_menu.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>A platform's social service, signed in while signedIn: records what it is handed.</summary>
    class Social : MonoBehaviour, ISocialManager
    {
        public bool signedIn;
        public List<string> handed = new List<string>();
        public int resets;
        public bool IsUserAuthenticated() { return signedIn; }
        public void CompleteAchievement(string id) { handed.Add(id); }
        public void ResetAchievements() { resets++; }
        /// <summary>
        /// Sync goes back to the controller's DefaultAchievementSync, and that is what hands over
        /// the ids already completed.
        /// </summary>
        public void SyncAchievements(GameCenterController c) { c.DefaultAchievementSync(); }
        public void ReportScore(long score, string id) { }
        public void Authenticate() { }
        public void ShowAchievementsWindow() { }
        public void ShowLeaderboardWindow() { }
        public void SyncLeaderBoards(GameCenterController c) { }
    }

    [Fact]
    public void SocialManagerGetsPlatformIdsAtOnceWhenSignedInElseAtSync()
    {
        Fresh.Start();
        Application.platform = RuntimePlatform.IPhonePlayer;
        Scene(0);
        var controller = PersistentManager<GameCenterController>.Instance;
        var social = controller.gameObject.AddComponent<Social>();
        controller.socialManager = social;

        // Completing an achievement while signed out records it locally but hands nothing to the
        // social manager yet.
        GUILayout.Click("test ach: BOSS_DESTROYED");
        Engine.Frame();
        Assert.True(Completed("BOSS_DESTROYED"));
        Assert.Empty(social.handed);

        social.signedIn = true;
        // A sync while signed in hands over the stored BOSS_DESTROYED at once. "gc.first" follows
        // only after the timeline event built with achievement 0 fires at 0.1 seconds.
        controller.SyncAchievements();
        Assert.Equal(new[] { "gc.boss" }, social.handed);
        Engine.Run(0.2f);
        Assert.Equal(new[] { "gc.boss", "gc.first" }, social.handed);

        // The Reset click is expected to clear both achievements and call ResetAchievements
        // exactly once.
        GUILayout.Click("Reset");
        Engine.Frame();
        Assert.False(Completed("BOSS_DESTROYED") || Completed("FIRST_MISSION"));
        Assert.Equal(1, social.resets);
        Assert.Empty(Engine.Errors);
    }
}
