/*
 * Tests checkpoints. Level LV1 is built with a timeline, a sub-timeline, two cameras, a saved
 * active state and a protect objective, then reloaded to check what the checkpoint at 1 second
 * brings back. Start resets the engine, stores clearAction for BuildLevel, adds managers and the
 * level, and loads it. BuildLevel runs on every load and replaces the static level, so fields read
 * after a reload refer to the new objects. A theory checks which checkpoint actions and events
 * decide whether the checkpoint is still restored.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CheckpointTests
{
    class Level
    {
        public TimelineManager tm;
        public Camera main, cut;
        public GameObject gate, player;
        public ProtectObjective protect;
        public ObjectivePanel panel;
        public PlayMakerFSM patrol;
        public List<Health> convoy = new List<Health>();
    }

    static Level level;
    /// <summary>
    /// BuildLevel reads this on every load. Any value above 0 adds a second action for the
    /// checkpoint.
    /// </summary>
    static int clearAction;

    /// <summary>Level "LV1": an objective started at 0.2, a sub-timeline at 0.3 (its events at 0.4 and
    /// 1.5), the cut-scene camera at 0.5, a checkpoint at 1, the main camera back at 2 and, when
    /// clearAction is set, that checkpoint action at 1.5.</summary>
    static void BuildLevel()
    {
        var l = level = new Level();
        l.player = new GameObject("Player") { tag = "Player" };
        l.player.AddComponent<Health>();
        l.main = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        l.cut = new GameObject("Cut Camera").AddComponent<Camera>();
        var dot = new GameObject("Dot");
        dot.AddComponent<AimingDot>().dot = dot.AddComponent<UIWidget>();
        var cams = new GameObject("Cams").AddComponent<TEChangeCamera>();
        cams.cameraList = new List<Camera> { l.main, l.cut };
        l.gate = new GameObject("Gate");
        // The gate's active state is saved with the checkpoint. The first test turns it off before
        // 1 second and expects it to come back off.
        l.gate.AddComponent<ActiveStateSaveData>();
        var cp = new GameObject("Checkpoint");
        cp.AddComponent<UILabel>();
        var checkpoint = cp.AddComponent<TECheckpoint>();
        var hud = new GameObject("Panel") { tag = "ObjectivePanel" };
        l.panel = hud.AddComponent<ObjectivePanel>();
        l.panel.descriptionLabel = hud.AddComponent<UILabel>();
        l.panel.countLabel = new GameObject("Count").AddComponent<UILabel>();
        l.protect = new GameObject("Protect").AddComponent<ProtectObjective>();
        l.protect.targetTag = "Convoy";
        // Two losses are allowed. The count label shows 2 minus the ships destroyed, for example
        // "1" after one loss and "0" after two.
        l.protect.maxDestroyedAllowed = 2;
        l.protect.description = "Lose at most {0}";
        for (int i = 0; i < 3; i++)
        {
            var c = new GameObject("Ship" + i) { tag = "Convoy" };
            l.convoy.Add(c.AddComponent<Health>());
        }
        var goals = new GameObject("Objectives").AddComponent<TEObjective>();
        goals.objectives = new List<Objective> { l.protect };
        l.patrol = TimelineParts.Chain("Patrol", 3);
        var fire = new GameObject("Fire").AddComponent<TEFireSubTimeline>();
        // The third argument of the camera events picks from cameraList: 1 is the cut camera and 0
        // is the main camera.
        l.tm = TimelineParts.Timeline(TimelineParts.At(goals, 0.2f), TimelineParts.At(fire, 0.3f), TimelineParts.At(cams, 0.5f, 1), TimelineParts.At(checkpoint, 1f), TimelineParts.At(cams, 2f, 0));
        l.tm.subTimelines.Add(TimelineParts.Sub("Patrol", TimelineParts.At(TimelineParts.Send(l.patrol, "e1"), 0.4f), TimelineParts.At(TimelineParts.Send(l.patrol, "e2"), 1.5f)));
        // Appended after the others, so at 1.5 the checkpoint event runs again with clearAction as
        // its action.
        if (clearAction > 0) l.tm.timelineConf.Add(TimelineParts.At(checkpoint, 1.5f, clearAction));
    }

    /// <summary>
    /// Kills by dealing 1000 points of bullet damage.
    /// </summary>
    static void Kill(Health h) { h.ApplyDamage(new Health.DamageInfo(1000f, Health.DamageType.BULLET)); }

    /// <summary>
    /// Loads by name, then runs the given number of frames before the caller checks anything.
    /// </summary>
    static void Load(string name, int frames = 1)
    {
        Application.LoadLevel(name);
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    static void Start(int clear)
    {
        Fresh.Start();
        clearAction = clear;
        Engine.BuildScene(() => TimelineParts.Managers());
        Engine.AddLevel("LV1", BuildLevel);
        Load("LV1");
    }

    [Fact]
    public void ReloadRestoresTimelineCameraActiveStateAndObjectiveCount()
    {
        Start(0);
        // At 0.7 seconds the cut camera is on and e1 has moved the patrol to s1. One ship is lost
        // and the gate is switched off before the checkpoint at 1. By 2.2 seconds the main camera
        // is back, e2 (fired at 0.3 + 1.5) has reached s2, and a second loss leaves the count at
        // 0.
        Engine.Run(0.7f);
        Kill(level.convoy[0]);
        level.gate.SetActive(false);
        Engine.Run(1.5f);
        Kill(level.convoy[1]);
        level.gate.SetActive(true);
        Assert.True(level.main.enabled);
        Assert.Equal("s2", level.patrol.ActiveStateName);
        Assert.Equal("0", level.panel.countLabel.text);

        Load("LV1", 2);
        // Two frames after the reload, the timeline stands just past the checkpoint at 1, hence
        // the range of 1 to 1.05.
        Assert.InRange(level.tm.CurrentTime, 1f, 1.05f);
        Assert.True(level.cut.enabled);
        Assert.False(level.main.enabled);
        Assert.False(level.gate.activeSelf);
        Assert.Equal(1, level.protect.Destroyed);
        Assert.Equal("1", level.panel.countLabel.text);
        Assert.Equal("s1", level.patrol.ActiveStateName);
        Engine.Run(0.85f);   // the sub-timeline goes on from 0.7, where the checkpoint left it
        Assert.Equal("s2", level.patrol.ActiveStateName);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ACheckpointTakenOnACameraOutsideTheListKeepsThatCamera()
    {
        Fresh.Start();
        TEChangeCamera cams = null;
        Engine.BuildScene(() =>
        {
            TimelineParts.Managers();
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            var dot = new GameObject("Dot");
            dot.AddComponent<AimingDot>().dot = dot.AddComponent<UIWidget>();
            (cams = new GameObject("Cams").AddComponent<TEChangeCamera>()).cameraList = new List<Camera> { new GameObject("Cut").AddComponent<Camera>() };
        });
        Engine.Frame();
        // Registers and restores immediately while the active camera is the main camera, which is
        // not in cameraList. The restored CurrentCamera is expected to remain that camera.
        PersistentManager<CheckpointManager>.Instance.RegisterCheckpoint();
        PersistentManager<CheckpointManager>.Instance.Restore();
        Assert.Equal("Main Camera", cams.CurrentCamera.name);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(1, 0f, false, false)]     // CLEAR
    [InlineData(2, 0f, false, false)]     // CLEAR_IF_PLAYER_ALIVE
    [InlineData(2, 1.2f, false, true)]    // ... with the player dead: kept
    [InlineData(0, 0.7f, false, false)]   // SAVE with the player dead: nothing kept
    [InlineData(0, 0f, true, false)]      // another level loaded in between
    public void CheckpointIsRestoredOnlyWhileKept(int clear, float killPlayerAt, bool otherLevel, bool restored)
    {
        Start(clear);
        if (killPlayerAt > 0f)
        {
            Engine.Run(killPlayerAt);
            Kill(level.player.GetComponent<Health>());
        }
        // The total run is 1.7 seconds in every row, which passes the checkpoint at 1 and the
        // extra action at 1.5.
        Engine.Run(1.7f - killPlayerAt);
        if (otherLevel) Load("LV2");
        Load("LV1", 2);
        // A restored checkpoint puts the timeline past 1 second, while a plain start is still far
        // below it two frames after the load.
        Assert.Equal(restored, level.tm.CurrentTime > 1f);
    }
}
