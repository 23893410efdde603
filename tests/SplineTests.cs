/*
 * Builds spline paths from linked SplineNode parts and drives SplinePathFollower objects along
 * them, checking position, heading, end messages and restarts. It also covers custom paths run by
 * TEFollowSpline from the timeline, including late starts, and the PlayMaker actions that
 * interpolate into a path, follow one and jump to its end. Path gives each node one second, so a
 * path of n points lasts n − 1 seconds.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

public class SplineTests
{
    /// <summary>
    /// A point on the y = 0 plane.
    /// </summary>
    static Vector3 X(float x, float z = 0f) { return new Vector3(x, 0, z); }

    // A path through the points: nodes linked in order under a root, one second a segment.
    static SplinePath Path(params Vector3[] points)
    {
        var root = new GameObject("Nodes");
        SplineNode prev = null;
        foreach (Vector3 p in points)
        {
            var node = CutsceneParts.Add<SplineNode>("Node");
            node.transform.parent = root.transform;
            node.transform.position = p;
            node.duration = 1f;
            // The assignment sets previous, and when prev is a live node the old node is linked
            // forward too; the first node gets no previous and links nothing.
            if (node.previous = prev) prev.next = node;
            prev = node;
        }
        var path = CutsceneParts.Add<SplinePath>("Path");
        path.splineRoot = root;
        return path;
    }

    static SplinePathFollower Follower(SplinePath path)
    {
        var f = CutsceneParts.Add<SplinePathFollower>("Ship");
        // The end message names EndCatcher's method, so each end of the path increments its
        // counter.
        f.gameObject.AddComponent<EndCatcher>();
        (f.splinePath, f.onEndMessage) = (path, "OnPathEnd");
        return f;
    }

    static int Ends(Component c) { return c.GetComponent<EndCatcher>().ends; }

    static void Near(Vector3 expected, Component c, float within) { Assert.InRange(Vector3.Distance(expected, c.transform.position), 0f, within); }

    [Fact]
    public void TheFollowerRunsThePathBuiltFromItsNodesAndSendsItsEndMessage()
    {
        Fresh.Start();
        SplinePath path = null;
        SplinePathFollower ship = null;
        // Three points and two one-second segments: TotalTime 2, ending at (20, 0, 10).
        Engine.BuildScene(() => (ship = Follower(path = Path(X(0), X(10), X(20, 10)))).autoStart = true);
        Assert.True(path.Initialized && path.TotalTime == 2f && path.FirstNode == path.Nodes[0]);

        Engine.Run(0.5f);
        Near(path.GetPosition(0.5f), ship, 0.5f);
        // Half-way along the first segment the ship faces along +x.
        Assert.True(ship.transform.forward.x > 0.9f);
        Engine.Run(0.5f);
        Near(X(10), ship, 0.5f);
        // Waits for the end message, giving up after 90.
        Assert.True(Engine.RunUntil(() => Ends(ship) > 0, 90));
        Assert.Equal(X(20, 10), ship.transform.position);
        Assert.False(ship.IsRunning);

        // With both handlers on the end event each lap restarts itself; the check at half a second
        // after the second end shows a new lap under way.
        ship.OnEndEvent += ship.Reset;   // sent round again from its end
        ship.OnEndEvent += ship.FollowSpline;
        ship.Reset();
        ship.FollowSpline();
        Assert.True(Engine.RunUntil(() => Ends(ship) > 1, 150));
        Engine.Run(0.5f);
        Near(path.GetPosition(0.5f), ship, 0.5f);
        Assert.Empty(Engine.Errors);
    }

    // A custom path's duration is its own, read when asked; an empty path takes its first node at the root.
    [Fact]
    public void CustomPathsGiveTheirOwnDurationAndAnEmptyPathTakesANode()
    {
        Fresh.Start();
        TEFollowSpline te = null;
        SplinePath empty = null;
        Engine.BuildScene(() =>
        {
            (te = Follower(null).gameObject.AddComponent<TEFollowSpline>()).splinePaths = new List<SplinePath> { Path(X(0), X(10), X(20)) };
            (empty = Path()).splineRoot.transform.position = X(7);
        });
        te.splinePaths.Add(Path(X(0), X(10)));   // made outside the scene: nodes not read yet
        // Action 2 maps to the first custom path (3 nodes, 2 s) and action 3 to the one added
        // after the build (2 nodes, 1 s).
        Assert.Equal(2f, te.GetDuration(2));
        Assert.Equal(1f, te.GetDuration(3));
        // A path with no nodes is still initialized but has no first node.
        Assert.True(empty.Initialized && !empty.FirstNode);
        // Inserting after null creates the first node, placed at the root's position (7, 0, 0).
        SplineNode first = empty.InsertEmptyNodeAfter(null);
        Assert.True(empty.FirstNode == first && first.Position == X(7));
        Assert.Empty(Engine.Errors);
    }

    // Started later, the follower is put where it would be then.
    [Theory, InlineData(0f, 0f), InlineData(1.5f, 10f), InlineData(4f, 20f)]
    public void TheTimelineSendsTheFollowerAlongItsCustomPath(float startTime, float x)
    {
        Fresh.Start();
        SplinePathFollower ship = null;
        Engine.BuildScene(() =>
        {
            // The follower's own path runs from (0, 0, 5) to (0, 0, 10); the custom path, action 2
            // at 0.5 s, runs 0 → 10 → 20 in 2 s, ending at 2.5 s.
            var te = (ship = Follower(Path(X(0, 5), X(0, 10)))).gameObject.AddComponent<TEFollowSpline>();
            te.splinePaths = new List<SplinePath> { Path(X(0), X(10), X(20)) };
            TimelineManager tm = CutsceneParts.Timeline((te, 0.5f, 2));
            (tm.forceStartTime, tm.startTime) = (startTime > 0f, startTime);
        });
        Engine.Frame();
        // Start 0: the ship still sits at its own path's start. Start 1.5: 1 s into the custom
        // path, at x = 10 and running. Start 4: past its end, at x = 20 and stopped.
        Near(X(x, startTime > 0f ? 0f : 5f), ship, 0.5f);
        Assert.Equal(startTime == 1.5f, ship.IsRunning);
        Engine.Run(2.6f);
        Assert.Equal(X(20), ship.transform.position);
        Assert.False(ship.IsRunning);
        // Started at 4 s the path's end has already passed, so no end count is checked.
        if (startTime < 4f) Assert.Equal(1, Ends(ship));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FsmActionsInterpolateIntoAPathFollowItAndMoveToItsEnd()
    {
        Fresh.Start();
        SplinePath a = null, b = null;
        SplinePathFollower ship = null;
        PlayMakerFSM fsm = null;
        Engine.BuildScene(() =>
        {
            // Path a runs along x from 0 to 10; path b runs along z from 0 to 20.
            ship = Follower(a = Path(X(0), X(10)));
            b = Path(X(0), X(0, 10), X(0, 20));
            (fsm = CutsceneParts.Add<PlayMakerFSM>("Fsm")).AddState("Idle")
               .AddState("Into", new InterpolateIntoSpline { splinePath = b, follower = ship })
               .AddState("Follow", new FollowSplineAction { splinePathFollower = ship, splinePath = a })
               .AddState("End", new MoveSplineToEndAction { splinePathFollowerToMove = ship })
               .AddState("Done")
               .AddTransition("Idle", "GO", "Into").AddTransition("Into", "FINISHED", "Follow")
               .AddTransition("Follow", "SKIP", "End").AddTransition("End", "FINISHED", "Done");
        });
        Engine.Frame();
        ship.transform.position = new Vector3(5, 5, 5);
        fsm.SendEvent("GO");
        // Entering Into makes b's first node the ship's position at that moment.
        Assert.Equal(new Vector3(5, 5, 5), b.FirstNode.Position);
        Engine.Run(1f);
        Near(X(0, 10), ship, 1f);
        // Follow is entered only once b has been run to its end.
        Assert.True(Engine.RunUntil(() => fsm.ActiveStateName == "Follow", 70));
        Engine.Run(0.3f);
        // 0.3 s into the one-second path a the ship is near x = 3.
        Near(X(3), ship, 1f);
        // SKIP leads to End, whose action finishes at once, so Done is reached within the call.
        fsm.SendEvent("SKIP");
        Assert.Equal("Done", fsm.ActiveStateName);
        Engine.Frame();
        Assert.True(!ship.IsRunning && ship.transform.position == X(10));
        // The end event is a private field, read by reflection to count its handlers.
        var ends = (System.Delegate)typeof(SplinePathFollower).GetField("OnEndEvent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(ship);
        Assert.Single(ends.GetInvocationList());   // only the default: the states left took their handlers
        Assert.Empty(Engine.Errors);
    }
}

/// <summary>
/// Counts the OnPathEnd messages a follower sends when it reaches the end of its path.
/// </summary>
public class EndCatcher : MonoBehaviour
{
    public int ends;
    void OnPathEnd() { ends++; }
}
