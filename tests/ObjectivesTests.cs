/*
 * Objective tests. Scene builds the objective panel, a ProtectObjective over three convoy ships
 * with Health, and a player. Begin runs Scene under the managers and can kill ships first. Enter
 * places FSM actions in an entry state whose yes, no and none events lead to states of those
 * names. Each test then kills ships or the player and reads the panel labels or the FSM's active
 * state.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class ObjectivesTests
{
    /// <summary>
    /// These statics are rebuilt by Scene in every test, so no objects carry over between tests.
    /// </summary>
    static ProtectObjective protect;
    static ObjectivePanel panel;
    static GameObject convoy;
    static Health player;

    /// <summary>The objective panel, a convoy of three ships to protect (maxLost may be lost) and the
    /// player.</summary>
    static void Scene(int maxLost)
    {
        var hud = new GameObject("Panel") { tag = "ObjectivePanel" };
        panel = hud.AddComponent<ObjectivePanel>();
        panel.descriptionLabel = hud.AddComponent<UILabel>();
        panel.countLabel = new GameObject("Count").AddComponent<UILabel>();
        protect = new GameObject("Protect").AddComponent<ProtectObjective>();
        protect.targetTag = "Convoy";
        protect.maxDestroyedAllowed = maxLost;
        // {0} is filled with the loss limit, which gives "Keep 1" and "Lost over 1" for a limit of
        // 1.
        protect.description = "Keep {0}";
        protect.failureDescription = "Lost over {0}";
        convoy = new GameObject("Convoy");
        for (int i = 0; i < 3; i++)
        {
            var ship = new GameObject("Ship" + i) { tag = "Convoy" };
            ship.transform.SetParent(convoy.transform);
            ship.AddComponent<Health>();
        }
        player = new GameObject("Player") { tag = "Player" }.AddComponent<Health>();
    }

    static Health Ship(int i) { return convoy.transform.GetChild(i).GetComponent<Health>(); }

    /// <summary>
    /// Kill deals 1000 bullet damage, which the tests rely on being lethal for a default Health.
    /// </summary>
    static void Kill(Health h) { h.ApplyDamage(new Health.DamageInfo(1000f, Health.DamageType.BULLET)); }

    [Fact]
    public void MissionFsmStartsTheObjectiveCountsLossesFailsItAndLogsThePlayersDeath()
    {
        Fresh.Start();
        PlayMakerFSM fsm = null;
        Engine.BuildScene(() => TimelineParts.Managers());
        Engine.AddLevel("LV1", () =>
        {
            Scene(1);
            fsm = new GameObject("Mission").AddComponent<PlayMakerFSM>();
            // start initializes the objective and watch waits for two convoy deaths. The FSM then
            // checks that the player is alive and records a checkpoint.
            fsm.AddState("start", new InitObjective { objective = protect })
                .AddState("watch", new WaitForMultipleDeaths { parents = new FsmGameObject[] { convoy }, minCount = 2, all = false, onDeathEvent = "lost" })
                .AddState("alive?", new IsPlayerAlive { onTrue = "yes", onFalse = "no" })
                .AddState("checkpoint", new HutongGames.PlayMaker.Actions.CheckpointObjective())
                .AddState("end");
            fsm.AddTransition("start", "FINISHED", "watch").AddTransition("watch", "lost", "alive?")
                .AddTransition("alive?", "yes", "checkpoint").AddTransition("checkpoint", "FINISHED", "end");
            new GameObject("Log").AddComponent<LogStateOnPlayerDeath>().fsm = fsm;
        });
        Application.LoadLevel("LV1");
        Engine.Run(0.1f);
        Assert.Equal("watch", fsm.ActiveStateName);
        Assert.Equal("Keep 1", panel.descriptionLabel.text);
        // The count shows how many more losses are allowed: 1 at the start and 0 after one ship
        // dies.
        Assert.Equal("1", panel.countLabel.text);
        Assert.True(panel.countLabel.enabled);

        Kill(Ship(0));
        Engine.Frame();
        Assert.Equal("0", panel.countLabel.text);
        Assert.Equal("Keep 1", panel.descriptionLabel.text);
        Assert.Equal("watch", fsm.ActiveStateName);

        // The second loss goes past the limit, so the panel shows the failure text. watch sends
        // lost, and because the player is alive the FSM runs on to end.
        Kill(Ship(1));
        Engine.Frame();
        Assert.Equal("Lost over 1", panel.descriptionLabel.text);
        Assert.Equal("end", fsm.ActiveStateName);

        // The player's death logs the FSM's current state, which is end, under the loaded level's
        // name.
        Kill(player);
        Assert.Contains("PLAYER_DIED LV1_state=end", PersistentManager<AnalyticsManager>.Instance.LoggedEvents);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Managers and the scene; then an FSM entering the actions' state at once, where each
    /// event they may send ("yes", "no", "none") leads to a state of that name.</summary>
    static PlayMakerFSM Enter(params FsmStateAction[] actions)
    {
        var fsm = new GameObject("Fsm").AddComponent<PlayMakerFSM>().AddState("act", actions);
        foreach (string e in new[] { "yes", "no", "none" }) fsm.AddState(e).AddTransition("act", e, e);
        // One frame lets the FSM enter act and run its actions before the caller reads the state.
        Engine.Frame();
        return fsm;
    }

    static void Begin(int kills = 0)
    {
        Fresh.Start();
        Engine.BuildScene(() => { TimelineParts.Managers(); Scene(1); });
        for (int i = 0; i < kills; i++) Kill(Ship(i));
        Engine.Frame();
    }

    [Theory]
    [InlineData(false, 2, 2, "yes")]
    [InlineData(true, 2, 2, "act")]   // all: every found Health must die
    [InlineData(true, 2, 3, "yes")]
    [InlineData(false, 2, -1, "none")]  // nothing to watch
    public void WaitForMultipleDeathsSendsItsEventAtTheCount(bool all, int min, int kills, string state)
    {
        Begin();
        // When kills is below zero the parent is an empty object with no Health, so noneFoundEvent
        // is sent; otherwise the convoy is watched.
        var fsm = Enter(new WaitForMultipleDeaths { parents = new FsmGameObject[] { kills < 0 ? new GameObject("Empty") : convoy }, minCount = min, all = all, onDeathEvent = "yes", noneFoundEvent = "none" });
        for (int i = 0; i < kills; i++) Kill(Ship(i));
        Assert.Equal(state, fsm.ActiveStateName);
    }

    [Theory]
    [InlineData(0, false, "yes")]
    [InlineData(3, false, "no")]
    [InlineData(3, true, "none")]
    public void HealthCountCheckGoesToTheFirstContainerWithHealth(int kills, bool playerDead, string state)
    {
        Begin(kills);
        if (playerDead) Kill(player);
        Engine.Frame();
        // A living convoy goes to yes, and an all-dead convoy with a living player goes to no.
        // When both are dead the result is none.
        Assert.Equal(state, Enter(new HealthCountCheck { firstContainer = convoy, secondContainer = player.gameObject, goToFirst = "yes", goToSecond = "no", bothDead = "none" }).ActiveStateName);
    }

    [Theory]
    [InlineData(1, "no")]
    [InlineData(2, "yes")]
    public void GameObjectsAreNullCountsDestroyedObjects(int kills, string state)
    {
        // The ships are stored before any are killed, so the destroyed ones read as null later,
        // and two of the three are needed.
        var ships = new GameObject[3];
        Begin();
        for (int i = 0; i < 3; i++) ships[i] = Ship(i).gameObject;
        for (int i = 0; i < kills; i++) Kill(Ship(i));
        Engine.Frame();
        Assert.Equal(state, Enter(new GameObjectsAreNull { gameObjects = ships, minCount = 2, areNull = "yes", notEnoughAreNull = "no" }).ActiveStateName);
    }

    [Theory]
    [InlineData(0f, "yes")]
    [InlineData(5f, "no")]   // in agony: still there with no health
    [InlineData(-1f, "no")]  // destroyed
    public void IsPlayerAliveNeedsAPlayerWithHealth(float agony, string state)
    {
        Begin();
        player.agonyTime = agony;
        // Only the zero-agony case skips the kill, so it is the only case with a living player.
        if (agony != 0f) Kill(player);
        Engine.Frame();
        Assert.Equal(state, Enter(new IsPlayerAlive { onTrue = "yes", onFalse = "no" }).ActiveStateName);
    }

    [Theory]
    [InlineData(0, "Keep 1")]
    [InlineData(1, "Lost over 1")]   // a loss within the limit still fails the check
    public void TimelineChecksTheObjectiveItStarted(int kills, string text)
    {
        Begin();
        var te = new GameObject("Objectives").AddComponent<TEObjective>();
        te.objectives = new List<Objective> { protect };
        // The timeline starts the objective at 0.1 s with action 0 and checks it at 0.5 s with
        // action 1, and the kills fall between the two runs.
        Engine.BuildScene(() => TimelineParts.Timeline(TimelineParts.At(te, 0.1f, 0), TimelineParts.At(te, 0.5f, 1)));
        Engine.Run(0.3f);
        for (int i = 0; i < kills; i++) Kill(Ship(i));
        Engine.Run(0.3f);
        Assert.Equal(text, panel.descriptionLabel.text);
    }

    [Fact]
    public void FailObjectiveShowsTheFailureText()
    {
        Begin();
        // Both actions run in one state: init sets the count label to 1, then fail swaps in the
        // failure text and leaves the count as it was.
        Enter(new InitObjective { objective = protect }, new FailObjective { objective = protect });
        Assert.Equal("Lost over 1", panel.descriptionLabel.text);
        Assert.Equal("1", panel.countLabel.text);
    }
}
