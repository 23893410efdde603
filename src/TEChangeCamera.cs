/*
 * Timeline event that switches the active camera among cameraList, where each action id is an
 * index into that list. Start records Camera.main as current, disables every other listed camera
 * and its AudioListener, registers with the checkpoint manager, and caches the auto-start TELookAt
 * components. StartEvent disables the current camera and listener, enables the chosen ones,
 * updates the aiming dot, restarts the new camera's look-at and posts a camera-change
 * notification. Save stores the current camera's index, and Restore replays it through StartEvent.
 */
using System.Collections.Generic;
using UnityEngine;

public class TEChangeCamera : TimelineEvent, ISavable {
    /** List of camara objects to be activated */
    public List<Camera> cameraList;
    /** Dictionary of copies to enable/disable lookat functions */
    public Dictionary<Camera, TELookAt> _lookAtDict;

    /** The Main Camera at start time */
    protected Camera _currentCamera;

    public Camera CurrentCamera {
        get { return _currentCamera; }
    }

    protected override void Start() {
        base.Start();
        _currentCamera = Camera.main;

        foreach (var cam in cameraList) {
            if (cam != _currentCamera) {
                cam.enabled = false;
                var listener = cam.GetComponent<AudioListener>();
                if (listener)
                    listener.enabled = false;
            }
        }

        // The dot is on only while the current camera is named Main Camera. This call passes true
        // for the last two flags, while StartEvent passes false.
        Manager<AimingDot>.Instance.TurnDot(_currentCamera.name == "Main Camera", true, true);

        PersistentManager<CheckpointManager>.Instance.Register(this);

        CacheLookAt();
    }

    public override void StartEvent(int actionId) {
        // If Start has not run yet, running it here sets _currentCamera and _lookAtDict before
        // they are used below.
        if (!_currentCamera) {
            Start();
        }

        // Choosing the camera already in use switches nothing. It only starts that camera's
        // auto-start look-at if the look-at is not already started.
        if (_currentCamera == cameraList[actionId]) {
            if (_lookAtDict.ContainsKey(_currentCamera) && !_lookAtDict[_currentCamera].IsStarted && _lookAtDict[_currentCamera].autoStart) {
                _lookAtDict[_currentCamera].Reset();
                _lookAtDict[_currentCamera].StartEvent(0);
            }
            return;
        }
        _currentCamera.enabled = false;
        var oListener = _currentCamera.gameObject.GetComponent<AudioListener>();
        if (oListener) {
            oListener.enabled = false;
        }

        cameraList[actionId].enabled = true;
        var listener = cameraList[actionId].GetComponent<AudioListener>();
        if (listener) {
            listener.enabled = true;
        }

        _currentCamera = cameraList[actionId];

        Manager<AimingDot>.Instance.TurnDot(_currentCamera.name == "Main Camera", false, false);

        // The look-at is reset before it starts, so each switch to this camera plays it from the
        // beginning.
        if (_lookAtDict.ContainsKey(_currentCamera) && _lookAtDict[_currentCamera].autoStart) {
            _lookAtDict[_currentCamera].Reset();
            _lookAtDict[_currentCamera].StartEvent(0);
        }

        NotificationManager.Instance.SendNotification(NotificationType.OnCameraChange, _currentCamera.gameObject);
    }

    public override void EditorStartEvent(int actionId) {
        if (!_currentCamera) {
            // Sets the current camera itself, so the StartEvent call below does not run Start and
            // register with the checkpoint manager.
            _currentCamera = Camera.main;
        }
        CacheLookAt();
        StartEvent(actionId);
    }



    public override void UpdateTo(int actionId, float localTime) {
        
    }

    public override void EditorUpdate(int actionId, float localTime) {
        // Rebuilt on every editor update, so look-ats added or changed in the inspector are picked
        // up.
        CacheLookAt();
        if (_lookAtDict.ContainsKey(_currentCamera)) {
            _lookAtDict[_currentCamera].EditorUpdate(actionId, localTime);
        }
    }

    public override float GetDuration(int actionId) {
        return 0;
    }

    public override Dictionary<int, string> Actions {
        get {
            var retVal = new Dictionary<int, string>();

            // Keys are list indices and null entries are skipped, so keys can have gaps: [camA,
            // null, camB] gives keys 0 and 2.
            for (int i = 0; i < cameraList.Count; i++) {
                if (cameraList[i] != null)
                    retVal[i] = cameraList[i].name;
            }

            return retVal;
        }
    }

    public override string GetName(int actionid) {
        return "Camera: " + cameraList[actionid].name;
    }

    protected void CacheLookAt() {
        _lookAtDict = new Dictionary<Camera, TELookAt>();
        foreach (var cam in cameraList) {
            var lookAt = cam.GetComponent<TELookAt>();
            if (lookAt && lookAt.autoStart) {
                _lookAtDict[cam] = lookAt;
                // Every cached look-at gets its duration set to zero.
                lookAt.duration = 0f;
            }
        }
    }

    public void Save(ISaveManager context)
    {
        // Saves nothing when the current camera is not in the list.
        int idx = cameraList.FindIndex(cam => cam == _currentCamera);

        if (idx >= 0)
            context.SetValue(Guid(), idx);
    }

    public void Restore(ISaveManager context)
    {
        if (context.HasKey(Guid())) {
            // The stored value is a list index. It is cast back to int and applied through
            // StartEvent, so the listeners, look-at and notification behave as in a normal switch.
            StartEvent((int)context.GetValue(Guid()));
        }
    }

    public string Guid()
    {
        // The key is a fixed string, so every instance of this event shares one saved slot.
        return "TEChagneCamera";
    }
}
