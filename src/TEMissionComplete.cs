/*
 * Ends a level when fired. It activates its own object, disables player controls through the
 * player's TEControlsSwitch, fills in the bonus label, marks the level complete and updates the
 * new-upgrades message. Seeking and editor preview do nothing.
 */
using UnityEngine;

public class TEMissionComplete : TimelineEvent
{   
    public UILabel bonusLabel;
    public NewUpgradesMessage newUpgradesMessage;

		public override void StartEvent (int actionId)
		{
		    gameObject.SetActive( true );
			GameObject.FindGameObjectWithTag("Player").GetComponent<TEControlsSwitch>().StartEvent(TEControlsSwitch.Action.DISABLE);
		    // The bonus shows "0" when the level was already completed, so this check has to run
		    // before CompleteLevel below.
		    bonusLabel.text = PersistentManager<PersistentGameStateManager>.Instance.IsLevelCompleted(PersistentManager<LevelManager>.Instance.CurrentLevel)
                ? "0"
                : PersistentManager<LevelManager>.Instance.CurrentLevelConfig.firstCompletitionBonus.ToString();
		    PersistentManager<GameStateManager>.Instance.CompleteLevel();
            newUpgradesMessage.ApplyVisibility();
		}
		
		public override void EditorStartEvent (int actionId)
		{
				
		}
		
		public override void EditorUpdate (int actionId, float localTime)
		{
				
		}
		
		public override void UpdateTo (int actionId, float localTime)
		{
				
		}
		
		public override float GetDuration (int actionId)
		{
				return 0f;
		}

}
