/*
 * Timeline event that ends the level. It shows its own GameObject, disables controls through the
 * player's TEControlsSwitch, fills in the bonus label and tells the GameStateManager the level is
 * complete.
 */
using UnityEngine;

public class TEEndGame : TimelineEvent 
{
    /** Time to fade in */
    public float tweenTime;

    /** Bonus label */
    public UILabel bonusLabel;

    public override void StartEvent(int actionId)
    {
        gameObject.SetActive(true);
        var playerGo = GameObject.FindGameObjectWithTag("Player");
        playerGo.GetComponent<TEControlsSwitch>().StartEvent(TEControlsSwitch.Action.DISABLE);
        
        // Shows 0 when the current level is already recorded as completed, otherwise the level's
        // first-completion bonus.
        bonusLabel.text = PersistentManager<PersistentGameStateManager>.Instance.IsLevelCompleted(PersistentManager<LevelManager>.Instance.CurrentLevel) ? "0" 
            : PersistentManager<LevelManager>.Instance.CurrentLevelConfig.firstCompletitionBonus.ToString();

        PersistentManager<GameStateManager>.Instance.CompleteLevel();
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

    public override float GetDuration(int actionId) {
        return 0f;
    }
}
