/*
 * Checks that timeline entries send events to a PlayMaker chain: one without an FSM set uses the
 * FSM on its own object, and the other has its FSM given; each one moves the chain a state.
 */
using UnityEngine;
using Xunit;

public class TimelineFsmTests
{
    [Fact]
    public void TimelineEventsMoveTheFsmOnToItsNextStates()
    {
        Fresh.Start();
        PlayMakerFSM fsm = null;
        Engine.BuildScene(() =>
        {
            TimelineParts.Managers();
            fsm = TimelineParts.Chain("Boss", 3);
            var own = fsm.gameObject.AddComponent<TEFSMEvent>();   // no fsm set: the one on its object
            own.fsmEvent = "e1";
            var send = new GameObject("Send").AddComponent<TESendFSMEvent>();
            send.fsm = fsm;
            // The event on the Boss object fires at 0.5 s; the send with action 1 fires at 1 s.
            TimelineParts.Timeline(TimelineParts.At(send, 1f, 1), TimelineParts.At(own, 0.5f));
        });
        Engine.Run(0.4f);
        Assert.Equal("s0", fsm.ActiveStateName);
        // At 0.6 s, e1 has moved the chain from s0 to s1.
        Engine.Run(0.2f);
        Assert.Equal("s1", fsm.ActiveStateName);
        // At 1.1 s, the send at 1 s has moved it to s2.
        Engine.Run(0.5f);
        Assert.Equal("s2", fsm.ActiveStateName);
        Assert.Empty(Engine.Errors);
    }
}
