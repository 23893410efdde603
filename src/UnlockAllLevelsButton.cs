/*
 * On press down rather than release, calls UnlockAllLevels on the persisted state, then
 * InitMenuState on the level list.
 */
using UnityEngine;

public class UnlockAllLevelsButton : MonoBehaviour
{
	public GameObject menuLevelList;

	private LevelListController _levelListController;

	private void Awake()
	{
		_levelListController = menuLevelList.GetComponent<LevelListController>();
	}

	private void OnPress(bool isDown)
	{
		if (isDown)
		{
			PersistentManager<PersistentGameStateManager>.Instance.UnlockAllLevels();
			_levelListController.InitMenuState();
		}
	}
}
