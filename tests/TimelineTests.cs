/*
 * TimelineParts builds managers, timelines, sub-timelines, timeline entries and linear PlayMaker
 * chains used by several test classes. StartRecorder and UpdateRecorder are timeline events that
 * only record what the timeline calls on them. The facts check that main timeline entries fire in
 * time order even when listed out of order, that sub-timelines can be fired, paused, played again
 * and reset, that the whole timeline can be paused, and that FireTimelineEvent repeats on its
 * delay and loop.
 */
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;
using Conf = TimelineManager.TimelineConf;

/// <summary>Scene parts shared by the objective, checkpoint and timeline tests.</summary>
public static class TimelineParts
{
    /// <summary>
    /// Adds the managers the timeline tests need on one object, with an empty level config list.
    /// </summary>
    public static GameObject Managers()
    {
        var m = new GameObject("Managers");
        m.AddComponent<NotificationManager>();
        m.AddComponent<CheckpointManager>();
        m.AddComponent<AnalyticsManager>();
        m.AddComponent<LevelManager>().levelConfig = new LevelManager.LevelConfig[0];
        return m;
    }

    /// <summary>
    /// The entries are kept in the order given, with no sub-timelines yet.
    /// </summary>
    public static TimelineManager Timeline(params Conf[] main)
    {
        var tm = new GameObject("Timeline").AddComponent<TimelineManager>();
        tm.timelineConf = main.ToList();
        tm.subTimelines = new List<TimelineManager.Timeline>();
        return tm;
    }

    public static TimelineManager.Timeline Sub(string name, params Conf[] confs)
    {
        return new TimelineManager.Timeline { name = name, confs = confs.ToList() };
    }

    public static Conf At(TimelineEvent e, float t, int id = 0) { return new Conf(e, t, id, 0); }

    /// <summary>An FSM walking states s0, s1, ... on the events e1, e2, ... (sn -en+1-> sn+1).</summary>
    public static PlayMakerFSM Chain(string name, int states)
    {
        var fsm = new GameObject(name).AddComponent<PlayMakerFSM>();
        for (int i = 0; i < states; i++) fsm.AddState("s" + i);
        for (int i = 1; i < states; i++) fsm.AddTransition("s" + (i - 1), "e" + i, "s" + i);
        return fsm;
    }

    /// <summary>
    /// A timeline event that sends ev to the given FSM when it starts.
    /// </summary>
    public static TEFSMEvent Send(PlayMakerFSM fsm, string ev)
    {
        var te = new GameObject("send " + ev).AddComponent<TEFSMEvent>();
        te.fsm = fsm;
        te.fsmEvent = ev;
        return te;
    }
}

/// <summary>Records each start as "name:id" (a timeline entry that only reports).</summary>
public class StartRecorder : TimelineEvent
{
    /// <summary>
    /// Static and shared by every test, so tests that read it clear it first.
    /// </summary>
    public static readonly List<string> Log = new List<string>();
    public override void StartEvent(int actionId) { Log.Add(name + ":" + actionId); }
}

/// <summary>Defaults to action 2 and keeps its last UpdateTo.</summary>
public class UpdateRecorder : TimelineEvent
{
    /// <summary>
    /// Stays (-1, -1) until UpdateTo is called.
    /// </summary>
    public (int, float) last = (-1, -1f);
    public override int DefaultAction { get { return 2; } }
    public override void StartEvent(int actionId) { }
    public override void UpdateTo(int actionId, float localTime) { last = (actionId, localTime); }
}

public class TimelineTests
{
    /// <summary>An FSM idle until the event "a{i}" enters the state of actions[i]; back to idle when
    /// it finishes.</summary>
    static PlayMakerFSM Driver(params FsmStateAction[] actions)
    {
        var fsm = new GameObject("Driver").AddComponent<PlayMakerFSM>().AddState("idle");
        for (int i = 0; i < actions.Length; i++)
            fsm.AddState("a" + i, actions[i]).AddGlobalTransition("a" + i, "a" + i).AddTransition("a" + i, "FINISHED", "idle");
        return fsm;
    }

    static StartRecorder P(string name) { return new GameObject(name).AddComponent<StartRecorder>(); }

    [Fact]
    public void MainTimelineFiresSortedEventsAndSubTimelinesPlayAndPause()
    {
        Fresh.Start();
        PlayMakerFSM story = null, sub = null, driver = null;
        TimelineManager tm = null;
        Engine.BuildScene(() =>
        {
            TimelineParts.Managers();
            story = TimelineParts.Chain("Story", 4);
            sub = TimelineParts.Chain("Sub", 3).AddGlobalTransition("back", "s0");
            var fire = new GameObject("fire").AddComponent<TEFireSubTimeline>();
            // Listed out of order at 3, 1, 1.5 and 2 s; the story must still move s0 → s1 → s2 →
            // s3 in time order.
            tm = TimelineParts.Timeline(TimelineParts.At(TimelineParts.Send(story, "e3"), 3f), TimelineParts.At(TimelineParts.Send(story, "e1"), 1f), TimelineParts.At(fire, 1.5f), TimelineParts.At(TimelineParts.Send(story, "e2"), 2f));
            foreach (string name in new[] { "Ambush", "Escort" })
                tm.subTimelines.Add(TimelineParts.Sub(name, TimelineParts.At(TimelineParts.Send(sub, "e2"), 1f), TimelineParts.At(TimelineParts.Send(sub, "e1"), 0.5f)));
            driver = Driver(new PauseSubtimeline { subTimelineName = "Ambush" }, new PlaySubTimelineAction { subTimelineName = "Escort" },
                new PauseTimeline(), new FireTimelineEvent { timelineEvent = TimelineParts.Send(sub, "back"), actionId = 0, repeat = false, delayRepetition = 0f });
        });

        Engine.Run(1.2f);
        Assert.Equal("s1", story.ActiveStateName);
        Engine.Run(0.9f);   // 2.1: the sub-timeline fired at 1.5 has passed its 0.5 entry
        Assert.Equal("s2", story.ActiveStateName);
        Assert.Equal("s1", sub.ActiveStateName);
        // Pausing Ambush keeps Sub at s1: its 1 s entry, due at 2.5 s, never fires while the main
        // timeline goes on.
        driver.SendEvent("a0");
        Engine.Run(1.5f);   // 3.6: main goes on, the paused sub-timeline does not
        Assert.Equal("s3", story.ActiveStateName);
        Assert.Equal("s1", sub.ActiveStateName);

        // Firing "back" takes Sub to s0 straight away through its global transition.
        driver.SendEvent("a3");
        Assert.Equal("s0", sub.ActiveStateName);
        // Playing Escort again brings e1 at 0.5 s and e2 at 1 s; the driver stays in a1 until
        // Escort has fired its entries, then returns to idle.
        driver.SendEvent("a1");
        Engine.Run(0.6f);
        Assert.Equal("s1", sub.ActiveStateName);
        Assert.Equal("a1", driver.ActiveStateName);
        Engine.Run(0.5f);
        Assert.Equal("s2", sub.ActiveStateName);
        Assert.Equal("idle", driver.ActiveStateName);

        // Once the main timeline is paused, its CurrentTime does not move.
        driver.SendEvent("a2");
        float at = tm.CurrentTime;
        Engine.Run(0.5f);
        Assert.Equal(at, tm.CurrentTime);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ASubTimelinePlayedAgainOrResetFiresItsEntriesFromTheStartAgain()
    {
        Fresh.Start();
        StartRecorder.Log.Clear();
        PlayMakerFSM play = null, reset = null;
        UpdateRecorder later = null;
        Engine.BuildScene(() =>
        {
            TimelineParts.Managers();
            // The main timeline has only the recorder at 5 s; Escort lists b at 0.5 s before a at
            // 0 s.
            TimelineParts.Timeline(TimelineParts.At(later = new GameObject("later").AddComponent<UpdateRecorder>(), 5f)).subTimelines.Add(TimelineParts.Sub("Escort", TimelineParts.At(P("b"), 0.5f), TimelineParts.At(P("a"), 0f)));
            play = Driver(new PlaySubTimelineAction { subTimelineName = "Escort" });
            reset = Driver(new ResetSubtimeline { subTimelineName = "Escort" });
        });
        Engine.Frame();
        play.SendEvent("a0");
        Engine.Run(0.6f);
        Assert.Equal("idle", play.ActiveStateName);
        // The second play fires only a before the reset; the reset restarts Escort, which fires a
        // and b again, giving a, b, a, a, b.
        play.SendEvent("a0");
        Engine.Run(0.3f);
        reset.SendEvent("a0");
        Engine.Run(0.6f);
        Assert.Equal(new[] { "a:0", "b:0", "a:0", "a:0", "b:0" }, StartRecorder.Log);
        Assert.Equal("idle", play.ActiveStateName);
        // The run never reaches 5 s, yet the recorder expects an UpdateTo with its default action
        // 2 at local time 0.
        Assert.Equal((2, 0f), later.last);
    }

    [Fact]
    public void FireTimelineEventRepeatsAfterTheDelayThenEveryLoop()
    {
        Fresh.Start();
        StartRecorder.Log.Clear();
        PlayMakerFSM driver = null;
        // The first fire is immediate; the next comes after delay 0.5 + loop 1 = 1.5 s, then one
        // every 1 s, while the state stays in a0.
        Engine.BuildScene(() => driver = Driver(new FireTimelineEvent { timelineEvent = P("f"), actionId = 2, repeat = true, loopTime = 1f, delayRepetition = 0.5f }));
        Engine.Frame();
        driver.SendEvent("a0");
        Assert.Equal(new[] { "f:2" }, StartRecorder.Log);
        Engine.Run(1.45f);
        Assert.Single(StartRecorder.Log);
        Engine.Run(0.1f);
        Assert.Equal(2, StartRecorder.Log.Count);
        Engine.Run(1.05f);
        Assert.Equal(3, StartRecorder.Log.Count);
        Assert.Equal("a0", driver.ActiveStateName);
    }
}
