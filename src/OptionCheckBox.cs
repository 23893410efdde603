/*
 * Keeps a toggle and a boolean option in sync both ways. A user click writes the option, and
 * option changes made elsewhere update the toggle.
 */
using UnityEngine;

public class OptionCheckBox : MonoBehaviour {
    public OptionsManager.Option option;

    UIToggle _checkbox;

    void Awake() {
        _checkbox = GetComponent<UIToggle>();
        EventDelegate.Add(_checkbox.onChange, OnValueChange);
        // The stored value is applied after the onChange handler is added.
        _checkbox.isChecked = PersistentManager<OptionsManager>.Instance.GetBool(option);

        // Keeps the box in sync when the option changes elsewhere; removed again in OnDestroy.
        PersistentManager<OptionsManager>.Instance.OptionChanged += HandleOptionChanged;
    }

    void HandleOptionChanged(OptionsManager.Option opt, object val) {
        if (opt == option) {
            // Assumes the value sent for this option is a bool. The cast fails otherwise.
            _checkbox.isChecked = (bool)val;
        }
    }

    void OnValueChange() {
        PersistentManager<OptionsManager>.Instance.SetBool(option, UIToggle.current.value);
        
        // Only the left-hand steering option logs an analytics event.
        if (option == OptionsManager.Option.B_LEFT_HAND_STEER) {
            PersistentManager<AnalyticsManager>.Instance.LogEvent(AnalyticsManager.AnalyticsEvent.BUTTON_HAND);
        }
    }

    void OnDestroy() {
        EventDelegate.Remove(_checkbox.onChange, OnValueChange);
        // The OptionChanged handler is removed only when the options manager still has an
        // instance.
        if (PersistentManager<OptionsManager>.HasInstance) {
            PersistentManager<OptionsManager>.Instance.OptionChanged -= HandleOptionChanged;
        }
    }
}
