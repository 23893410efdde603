/*
 * Binds a slider to a float option. Each change is stored and saved at once.
 */
using UnityEngine;

public class OptionSlider : MonoBehaviour {
    public OptionsManager.Option option;

    UISlider _slider;

    void Awake() {
        _slider = GetComponent<UISlider>();
        EventDelegate.Add(_slider.onChange, OnValueChange);
        // The handler is added before this assignment, so any change event the assignment raises
        // also goes through OnValueChange.
        _slider.value = PersistentManager<OptionsManager>.Instance.GetFloat(option);
    }

    void OnValueChange() {
        PersistentManager<OptionsManager>.Instance.SetFloat(option, _slider.value);
        PersistentManager<OptionsManager>.Instance.Save();
        Vector3 pos = _slider.thumb.localPosition;
        // Truncates the thumb's local position toward zero, for example 12.7 to 12 and -3.4 to -3.
        _slider.thumb.localPosition = new Vector3((int)pos.x, (int)pos.y, (int)pos.z);
    }

    void OnDestroy() {
        EventDelegate.Remove(_slider.onChange, OnValueChange);
    }
}
