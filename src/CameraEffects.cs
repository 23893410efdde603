/*
 * Applies per-level bloom and color-correction settings to every camera that carries FastBloom or
 * MobileCC components. SetupParams runs on each enable and on each level-start notification. It
 * rebuilds the component lists from all loaded cameras, picks the Params entry whose level equals
 * LevelManager's current level, and copies that entry's values onto those components.
 * CurrentParams exposes the entry that was chosen last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class CameraEffects : MonoBehaviour 
{
    [Serializable]
    public class Params
    {
        public string level;
        public AnimationCurve colorCorrectionCurve;
        [Range(0,1.5f)]
        public float threshhold = 0.25f;
        [Range(0,2.5f)]
        public float intensity = 0.75f;
        [Range(1f/4f,5.5f)]
        public float blurSize = 1.0f;
        [Range(1,4)]
        public int blurIterations = 2;
    }

    public Params[] effectsConfig;

    GameObject _wagon = null;

    Camera[] _sceneCameras;
    Params _currentParams;

    List<FastBloom> _blooms;
    List<MobileCC> _colorCorections;

    public Params CurrentParams { get { return _currentParams; } }


    void Awake()
    {
        NotificationManager.Instance.AddListener(new OnNotificationDelegate(OnLevelStart), NotificationType.OnLevelStart);
    }

    void OnDestroy()
    {
        if(NotificationManager.HasInstance)
        {
            NotificationManager.Instance.RemoveListener(new OnNotificationDelegate(OnLevelStart));
        }
    }

    void OnEnable()
    {
        SetupParams();
    }

    void OnLevelStart(Notification note)
    {
        SetupParams();
    }

    protected void SetupParams()
    {
        _blooms = new List<FastBloom>();
        _colorCorections = new List<MobileCC>();

        // FindObjectsOfTypeAll also returns cameras on inactive objects, so those cameras are
        // configured before they are switched on.
        _sceneCameras = Resources.FindObjectsOfTypeAll(typeof(Camera)) as Camera[];

        foreach(Camera c in _sceneCameras)
        {
            if(c.GetComponent<FastBloom>() != null)
            {
                _blooms.Add(c.GetComponent<FastBloom>());
            }

            if(c.GetComponent<MobileCC>() != null)
            {
                _colorCorections.Add(c.GetComponent<MobileCC>());
            }
        }


        //choose params
        _currentParams = null;
        // The first entry with a matching level wins, so later entries with the same level name
        // are ignored.
        foreach(Params p in effectsConfig)
        {
            if(p.level == PersistentManager<LevelManager>.Instance.CurrentLevel)
            {
                _currentParams = p;
                break;
            }
        }

        if(_currentParams == null)
        {
            // With no match the first entry is used, so effectsConfig needs at least one element.
            _currentParams = effectsConfig[0];
            if(Debug.isDebugBuild)
            {
            }
        }

        foreach(MobileCC mcc in _colorCorections)
        {
            mcc.colorCurve = _currentParams.colorCorrectionCurve;
        }

        foreach(FastBloom fb in _blooms)
        {
            fb.threshhold = _currentParams.threshhold;
            fb.intensity = _currentParams.intensity;
            fb.blurSize = _currentParams.blurSize;
            fb.blurIterations = _currentParams.blurIterations;
        }
    }
}
