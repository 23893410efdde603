using UnityEngine;
using System.Collections.Generic;

// Config data with the achievements and their ids on each platform
public class AchievementConfig : ScriptableObject
{

	[System.Serializable]
	public class Definition
	{
		/// <summary>
		/// The game's own id (an AchievementId name), used for the saved state.
		/// </summary>
		public string id;
		public string gameCenterId;
		public string googlePlayId;
	}

	public List<Definition> achievementConfig;

	/// <summary>
	/// The id the platform's social service knows: Game Center's on iOS, Google Play's on Android,
	/// the game's own elsewhere. The id must be in the list.
	/// </summary>
	public string GetPlatformDependentId(string id)
	{
		Definition def = achievementConfig.Find(d => d.id == id);
		switch (Application.platform)
		{
		case RuntimePlatform.IPhonePlayer:
			return def.gameCenterId;
		case RuntimePlatform.Android:
			return def.googlePlayId;
		default:
			return id;
		}
	}
}
