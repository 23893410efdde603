using UnityEngine;
using System.Collections.Generic;
using System.Linq;

// Config data with the story choices, grouped by the choice step that offers them
public class ChoiceConfig : ScriptableObject
{

	[System.Serializable]
	public class Definition
	{
		public string choiceId;
		/// <summary>
		/// The choice step (a TEShowChoices action) that offers this choice.
		/// </summary>
		public string group;
		/// <summary>
		/// Completed when this choice is taken; empty for none.
		/// </summary>
		public string achievementId;
		/// <summary>
		/// Taken when the time runs out with nothing selected.
		/// </summary>
		public bool isDefault;
	}

	public List<Definition> choiceDefinition;

	/// <summary>
	/// Each group once, in the order of first appearance: TEShowChoices keys its actions by this
	/// position.
	/// </summary>
	public List<string> Groups
	{
		get
		{
			return choiceDefinition.Select(def => def.group).Distinct().ToList();
		}
	}

	public List<string> ChoiceIds
	{
		get
		{
			return choiceDefinition.ConvertAll(def => def.choiceId);
		}
	}

	// Get definitions of one group, in list order
	public List<Definition> GetDefinitionsByGroup(string group)
	{
		return choiceDefinition.FindAll(def => def.group == group);
	}
}
