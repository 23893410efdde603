/*
 * Timeline event that sends one PlayMaker event, by name, to a chosen FSM. If no FSM is set, Start
 * uses the one on the same GameObject.
 */
using HutongGames.PlayMaker;

public class TEFSMEvent : TimelineEvent 
{
    /** FSM to send events to */
    public PlayMakerFSM fsm;
    public FsmEvent fsmEvent;

    protected override void Start()
    {
        base.Start();

        // The fallback runs only in Start, so an event fired before Start needs fsm set in the
        // inspector.
        if (!fsm) {
            fsm = GetComponent<PlayMakerFSM>();
        }
    }

    public override void StartEvent(int actionId)
    {
        fsm.SendEvent(fsmEvent.Name);
    }

    public override void UpdateTo(int actionId, float localTime)
    {
        
    }

    public override float GetDuration(int actionId)
    {
        return 0;
    }
}
