/*
 * Stores a dialogue as an ordered list of lines and manages their voice-over clips. Clips are
 * loaded from Resources under VO/ into a dictionary keyed by each line's wavFile. LoadVO loads
 * them all at once, LoadVOCoroutine loads one per frame, and UnloadVO releases them.
 * CacheAudioLength writes each clip's length into its line, and GetDuration then uses that length
 * to decide how long a line stays up. Each DialogueElement also keeps its text in several
 * languages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;


public class Dialogue : ScriptableObject
{
    private const string VO_PATH = "VO/";

    public List<DialogueElement> plDialogues = new List<DialogueElement>();

    /// <summary>
    /// _voiceOvers is null until a load starts and again after UnloadVO; lines that share a wavFile
    /// share one entry.
    /// </summary>
    protected Dictionary<string, AudioClip> _voiceOvers;
    protected bool _isVOLoaded;

    #region methods
    public List<Dialogue.DialogueElement> GetDialogueItems()
    {
        return plDialogues;
    }

    public void ClearDialogueItems()
    {
        plDialogues = new List<Dialogue.DialogueElement>();
    }

    /// <summary>
    /// Creates the dictionary before loading anything. Until loading finishes, GetVO returns null
    /// for clips not yet loaded, and LoadVO without force returns at once.
    /// </summary>
    public IEnumerator LoadVOCoroutine()
    {
        if(_voiceOvers == null)
        {
            _voiceOvers = new Dictionary<string, AudioClip>();
            foreach(DialogueElement d in GetDialogueItems())
            {
                // Stops early if UnloadVO cleared the dictionary while this coroutine was waiting
                // between frames.
                if(_voiceOvers == null) break;
                _voiceOvers[d.wavFile] = Resources.Load(VO_PATH + d.wavFile) as AudioClip;
                yield return null;
            }
        }
    }

    /// <param name="force">overwrites if already exists</param>
    public void LoadVO(bool force = false)
    {
        // Without force, an existing dictionary is kept as it is, even a partly filled one; force
        // discards it and reloads every clip.
        if(_voiceOvers == null || force)
        {
            _voiceOvers = new Dictionary<string, AudioClip>();
        }
        else
        {
            return;
        }

        foreach(DialogueElement d in GetDialogueItems())
        {
            _voiceOvers[d.wavFile] = Resources.Load(VO_PATH + d.wavFile) as AudioClip;
        }
    }

    public void UnloadVO()
    {
        if(_voiceOvers != null)
        {
            foreach(AudioClip clip in _voiceOvers.Values) 
                Resources.UnloadAsset(clip);
            _voiceOvers = null;
        }
    }
    
    public AudioClip GetVO(DialogueElement d)
    {
        if(_voiceOvers != null && _voiceOvers.ContainsKey(d.wavFile))
        {
            return _voiceOvers[d.wavFile];
        }
        return null;
    }

    /// <summary>
    /// With duration 2 and a 3.4 s clip the result is 3.4; with devIgnoreVoicesTimings 1 it is 2
    /// regardless; with no wavFile and empty text it is 0. AudioLength stays 0 until
    /// CacheAudioLength has run, so the authored duration wins before that.
    /// </summary>
    public float GetDuration(DialogueElement d)
    {
        if(d.devIgnoreVoicesTimings == 1)
        {
            return d.duration;
        }

        if(!string.IsNullOrEmpty(d.wavFile))
        {
            return Mathf.Max(d.AudioLength, d.duration);
        }

        return string.IsNullOrEmpty(d.dialogueText) ? 0 : d.duration;
    }

    /// <summary>
    /// Setups VOs audioclip cache.
    /// </summary>
    public void CacheAudioLength()
    {
        // LoadVO without force reuses clips already loaded; lines whose clip is missing get length
        // 0.
        LoadVO();
        foreach(DialogueElement d in GetDialogueItems())
        {
            d.AudioLength = _voiceOvers.ContainsKey(d.wavFile) ? 
                (_voiceOvers[d.wavFile] != null ? _voiceOvers[d.wavFile].length : 0) : 0;
        }
    }
    #endregion

    #region DialogueElement

    [Serializable]
    public class DialogueElement
    {
        /// <summary>
        /// constMinTime is added to every estimate, and it is the whole estimate when there is no
        /// text.
        /// </summary>
        static float textSpeed = 20; //letters/second
        static float constMinTime = 1.5f;

        public string characterId;
        public float delay;
        public float duration;

        /// <summary>
        /// dialogueText is the field that CalculateItemDuration measures and that GetDuration
        /// checks for emptiness; the per-language fields are read by GetDialogueText.
        /// </summary>
        [WordWrap]
        public string dialogueText;
        public string dialogueTextPL;
        public string dialogueTextEN;
        public string dialogueTextDE;
        public string dialogueTextES;
        public string dialogueTextFR;
        public string dialogueTextPTBR;
        public string dialogueTextRU;
        public string dialogueTextJA;
        public string dialogueTextZHT;
        public string dialogueTextKO;
        public string commentPL;
        public string commentEN;
        public string directionsPL;
        public string directionsEN;

        public int lineNumber;
        public string wavFile;

        //cache
        public float _audioLength;
        public float AudioLength
        {
            get {return _audioLength;}
            set {_audioLength = value;}
        }

        public int devIgnoreVoicesTimings = 0;

        public float CalculateItemDuration()
        {
            if(dialogueText == null) return constMinTime;
            // For example, 40 characters give 40 / 20 + 1.5 = 3.5 s; the Max keeps the divisor at
            // 0.5 or more.
            return dialogueText.Length / Mathf.Max(textSpeed, 0.5f) + constMinTime;
        }

        /// <summary>
        /// A language without its own case writes to the English field, the same fallback that
        /// GetDialogueText uses when reading.
        /// </summary>
        public void SetDialogueText(LocalizationManager.Language languageCode, string text)
        {
            switch(languageCode)
            {
                case LocalizationManager.Language.PL: dialogueTextPL = text; break;
                case LocalizationManager.Language.en_US: dialogueTextEN = text; break;
                case LocalizationManager.Language.DE: dialogueTextDE = text; break;
                case LocalizationManager.Language.FR: dialogueTextFR = text; break;
                case LocalizationManager.Language.ES: dialogueTextES = text; break;
                case LocalizationManager.Language.PTBR: dialogueTextPTBR = text; break;
                case LocalizationManager.Language.RU: dialogueTextRU = text; break;
                case LocalizationManager.Language.JA: dialogueTextJA = text; break;
                case LocalizationManager.Language.ZHT: dialogueTextZHT = text; break;
                case LocalizationManager.Language.KO: dialogueTextKO = text; break;
                default: dialogueTextEN = text; break;
            }
        }

        /// <summary>
        /// Reads the text in the language currently set in GameStateManager.
        /// </summary>
        public string GetDialogueText()
        {
            return GetDialogueText(PersistentManager<GameStateManager>.Instance.CurrentLanguage);
        }

        public string GetDialogueText(LocalizationManager.Language languageCode)
        {
            switch(languageCode)
            {
                case LocalizationManager.Language.PL: return dialogueTextPL;
                case LocalizationManager.Language.en_US: return dialogueTextEN;
                case LocalizationManager.Language.DE: return dialogueTextDE;
                case LocalizationManager.Language.FR: return dialogueTextFR;
                case LocalizationManager.Language.ES: return dialogueTextES;
                case LocalizationManager.Language.PTBR: return dialogueTextPTBR;
                case LocalizationManager.Language.RU: return dialogueTextRU;
                case LocalizationManager.Language.JA: return dialogueTextJA;
                case LocalizationManager.Language.ZHT: return dialogueTextZHT;
                case LocalizationManager.Language.KO: return dialogueTextKO;
                default: return dialogueTextEN;
            }
        }
    }
    #endregion
}
