using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by code in the current language (GameStateManager.CurrentLanguage).
/// </summary>
public class LocalizationManager : PersistentManager<LocalizationManager> {

	/// <summary>
	/// PersistentGameStateManager.ManualChosenLanguageIndex counts in this order.
	/// </summary>
	public enum Language {
		en_US,
		PL,
		DE,
		FR,
		ES,
		PTBR,
		RU,
		JA,
		ZHT,
		KO
	}

	[Serializable]
	public class Entry {
		public string code;
		/// <summary>
		/// One text per language, in Language order.
		/// </summary>
		public string[] texts;
	}

	/// <summary>
	/// The language until the player picks one.
	/// </summary>
	public Language defaultLanguage = Language.en_US;

	public List<Entry> entries = new List<Entry>();

	/// <summary>
	/// An unknown code, or one with no text for the language, returns the code itself.
	/// </summary>
	public string GetLocalizedText(string code) {
		Entry entry = entries.Find(e => e.code == code);
		int language = (int)PersistentManager<GameStateManager>.Instance.CurrentLanguage;
		return entry != null && language < entry.texts.Length ? entry.texts[language] : code;
	}
}
