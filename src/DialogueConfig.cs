/*
 * Maps character ids to communicator icon names. The serialized list is the source, and a
 * dictionary built from it by Init serves the lookups.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DialogueConfig : ScriptableObject
{
    /// <summary>
    /// Because ScriptableObject does not like Dictionaries
    /// </summary>
    public List<Entry> communicatorIconConfig = new List<Entry>();
    public Dictionary<string,Entry> communicatorIconDictionary = new Dictionary<string, Entry>();

    public void Init()
    {
        communicatorIconDictionary.Clear();
        foreach(Entry e in communicatorIconConfig)
        {
            // When a characterId repeats, the first entry is kept.
            if(!communicatorIconDictionary.ContainsKey(e.characterId))
            {
                communicatorIconDictionary.Add(e.characterId, e);
            }
        }
    }

    public string GetIconName(string characterId)
    {
        // The dictionary is rebuilt whenever its count differs from the list's, as on first use
        // after loading; an unknown id throws KeyNotFoundException.
        if(communicatorIconDictionary.Count != communicatorIconConfig.Count)
        {
            Init();
        }
        return communicatorIconDictionary[characterId].iconName;
    }

    [Serializable]
    public class Entry
    {
        public string characterId;
        public string iconName;
    }
}
