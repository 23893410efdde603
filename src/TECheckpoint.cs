/*
 * Timeline event that saves or clears the checkpoint held by the persistent CheckpointManager.
 * Awake finds the player's Health by tag and builds a paused, reusable HOTween sequence on this
 * object's UILabel. The sequence fades the label in over one second, starts fading it out at two
 * seconds, and then disables it. A save happens only while the player is alive, and each save
 * replays that sequence.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class TECheckpoint : TimelineEvent 
{
    public enum Action
    {
        SAVE,
        CLEAR,
        CLEAR_IF_PLAYER_ALIVE
    }

    /** GUI Label to be displayed after checkpoint is saved*/
    private UILabel _label;

    /** Tween for showing the label*/
    private Sequence _tween;

    private Health _playerHealth;

    protected override void Awake()
    {
        base.Awake();
        _label = GetComponent<UILabel>();
        _label.alpha = 0;
        _label.enabled = false;

        _tween = new Sequence();
        _tween.Insert(0f, HOTween.To(_label, 1f, new TweenParms().AutoKill(false).Prop("alpha", 1f)));
        // The label is disabled only when the fade-out finishes at three seconds, so it stays
        // enabled from 0 to 3.
        _tween.Insert(2f, HOTween.To(_label, 1f, new TweenParms().AutoKill(false).Prop("alpha", 0f).OnComplete(() => { _label.enabled = false; } )));
        _tween.Pause();
        // With auto-kill off, the sequence survives completion, so Restart can replay it for every
        // later save.
        _tween.autoKillOnComplete = false;

        var player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            _playerHealth = player.GetComponent<Health>();
        }
    }

    public override void StartEvent(int actionId)
    {
        if (actionId == (int)Action.SAVE) {
            if (_playerHealth != null && _playerHealth.IsAlive) {
                _label.enabled = true;
                PersistentManager<CheckpointManager>.Instance.RegisterCheckpoint();
                _tween.Restart();
            }
        } else if (actionId == (int)Action.CLEAR) {
            PersistentManager<CheckpointManager>.Instance.Clear();
        } else {
            // CLEAR_IF_PLAYER_ALIVE, and any other unlisted id, clears only when the player is
            // alive and its health is above zero.
            if (_playerHealth != null && _playerHealth.IsAlive && _playerHealth.CurrentHealth > 0) {
                PersistentManager<CheckpointManager>.Instance.Clear();
            }
        }
    }

    public override void EditorStartEvent(int actionId)
    {
        
    }

    public override void EditorUpdate(int actionId, float localTime)
    {
        
    }

    public override void UpdateTo(int actionId, float localTime)
    {
        
    }

    public override Dictionary<int, string> Actions
    {
        get { return new Dictionary<int, string> 
        {
            {(int)Action.SAVE, "Save Checkpoint"},
            {(int)Action.CLEAR, "Clear Checkpoint"},
            {(int)Action.CLEAR_IF_PLAYER_ALIVE, "Clear Checkpoint if plater is alive"},
        }; }
    }

    public override string GetName(int actionid)
    {
        // Unknown ids throw KeyNotFoundException, since the name is read straight from Actions.
        return Actions[actionid];
    }

    public override float GetDuration(int actionId)
    {
        return 0;
    }
}
