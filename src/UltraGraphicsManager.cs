/*
 * Gives a level an enhanced look when the stored quality reaches minQuality or forceUltra is set.
 * On each level load in a scene with a CameraWagon-tagged object, it swaps listed materials for
 * versions loaded from Resources and enables or disables every FastBloom and MobileCC found on
 * cameras. Awake reads the quality threshold and subscribes to quality changes, and Start
 * subscribes to level loads and runs the level handler once for the current scene. A later quality
 * change only updates the flag and the texture filtering limits, leaving swapped materials and
 * camera effects as they are until the next level load.
 */
using System.Collections.Generic;
using UnityEngine;

public class UltraGraphicsManager : MonoBehaviour 
{

    public QualityManager.QualityLevel minQuality;

    public bool forceUltra = false;

    public MaterialSwitcherConfig config;

    List<FastBloom> _blooms;
    List<MobileCC> _colorCorections;
    Camera[] _sceneCameras;
    bool _isUltraQuality;
        
    private bool _isPlayable = false;
    private GameObject _wagon;

    private const string ULTRA_MATERIALS_FOLDER= "Materials/UltraMaterials/";

    public bool IsUltra {
    	get {
            return _isUltraQuality;
        }
    }
    
    void Start() {   	
        NotificationManager.Instance.AddListener(OnLevelLoad,NotificationType.OnLevelLoad);
        // Calls the handler directly so that the scene already loaded is handled as well.
        OnLevelLoad(new Notification());
    }
    
    protected void Awake() {              
        // HasLevel compares enum order, so with minQuality HIGH a stored MED gives false, and HIGH
        // or ULTRA give true.
        if (!QualityManager.HasLevel(minQuality)) {
            _isUltraQuality = false;
        } else {
            _isUltraQuality = true;
        }
        
        NotificationManager.Instance.AddListener(OnQualityChange, NotificationType.OnQualityChange);
    }

    void OnDestroy() {
        // Both handlers are removed so the notification manager does not call into a destroyed
        // object.
        NotificationManager.Instance.RemoveListeners(OnQualityChange, OnLevelLoad);
    }

    private bool IsUltraGraphics() {
        return forceUltra || _isUltraQuality;
    }
    
    private void OnQualityChange(Notification note) {   
        _isUltraQuality = QualityManager.HasLevel(minQuality);
        if (_isUltraQuality) {
            // On a quality change, ultra sets the first filtering limit to 6, while
            // ManageUltraFeatures uses 9 on level load.
            Texture.SetGlobalAnisotropicFilteringLimits(6, -1);
        } else {
            Texture.SetGlobalAnisotropicFilteringLimits(-1, -1);
        }
    }
    
    private void EnableBloom(bool isEnabled) {
        foreach (FastBloom b in _blooms) {
            b.enabled = isEnabled;
        }
    }
    
    private void EnableCC(bool isEnabled) {
        foreach (MobileCC cc in _colorCorections) {
            cc.enabled = isEnabled;
        }
    }
    
    private void Setup() {                                   
        _blooms = new List<FastBloom>();
        _colorCorections = new List<MobileCC>();
        // FindObjectsOfTypeAll also returns inactive cameras and ones outside the scene, so
        // effects on disabled cameras are toggled too.
        _sceneCameras = Resources.FindObjectsOfTypeAll(typeof(Camera)) as Camera[];
        
        foreach (Camera cam in _sceneCameras) {
            if (cam.GetComponent<FastBloom>() != null) {
                _blooms.Add(cam.GetComponent<FastBloom>());
            }
            if (cam.GetComponent<MobileCC>() != null) {
                _colorCorections.Add(cam.GetComponent<MobileCC>());
            }
        }          
    }

    private bool Playable()
    {            
        if ((_wagon = GameObject.FindGameObjectWithTag("CameraWagon")) != null) {   
            if (_wagon != null) {
                return true;
            } else {
                return false; 
            } 
        } else {  
            return false;
        }          
    }
   
    private void OnLevelLoad(Notification note) {
        // forceUltra passes this check even at a low stored quality. ManageUltraFeatures still
        // uses _isUltraQuality alone, so in forced mode materials are swapped while bloom and
        // color correction are disabled.
        if (!IsUltraGraphics()) return;
        if (!Playable()) return;
        
        Setup(); 
        ChangeMaterials();
        ManageUltraFeatures();
    }
    
    private void ChangeMaterials() {
        MeshRenderer[] renderers = Resources.FindObjectsOfTypeAll(typeof(MeshRenderer)) as MeshRenderer[];
                        
        foreach (MeshRenderer r in renderers) {
            // Each listed material name needs a material of the same name under
            // Resources/Materials/UltraMaterials. Otherwise Resources.Load returns null, and that
            // null is assigned.
            if (r.sharedMaterial != null && r.sharedMaterials.Length > 0) {
                if (r.sharedMaterials.Length == 1) {
                    if (config.IsOnList(r.sharedMaterial.name)) {
                        Material m = Resources.Load<Material>(ULTRA_MATERIALS_FOLDER + r.sharedMaterial.name);
                        r.sharedMaterial = m;
                    }
                } else {
                    // When a renderer has several materials, a new array is built in order, with
                    // listed entries replaced and the rest kept. It is then assigned in one step,
                    // since sharedMaterials returns a copy.
                    List<Material> materialList = new List<Material>();
                    
                    for (int i = 0; i < r.sharedMaterials.Length; i++) {
                        if (config.IsOnList(r.sharedMaterials[i].name)) {
                            Material m = Resources.Load<Material>(ULTRA_MATERIALS_FOLDER + r.sharedMaterials[i].name);
                            r.sharedMaterial = m;
                            materialList.Add(m);
                        } else {
                            materialList.Add(r.sharedMaterials[i]);
                        }
                    }
                    r.sharedMaterials = materialList.ToArray();
                }
            }
        }
    }

    private void ManageUltraFeatures() {
        EnableBloom(_isUltraQuality);
        EnableCC(_isUltraQuality);
        Texture.SetGlobalAnisotropicFilteringLimits((_isUltraQuality) ? 9 : -1, -1);
    }
}
