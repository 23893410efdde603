/*
 * Once level loading ends, this makes its widget blink endlessly and swaps in localized text if
 * the widget is a label.
 */
using UnityEngine;
using Holoville.HOTween;

public class LevelLoaderLabel : MonoBehaviour {
    public string loadedTextCode;
    public string standaloneTextCode;

    private bool _wasLoading;

    private UIWidget _widget;

    void Awake() {
        _widget = GetComponent<UIWidget>();
    }

    void Start() {
        // This flag starts true, so the first frame that sees loading finished runs the block
        // below. That happens only once.
        _wasLoading = true;
    }

    void Update() {
        if (_wasLoading && !PersistentManager<LevelManager>.Instance.IsLevelLoading) {
            _widget.alpha = 1f;
            // The widget fades between 1 and 0 every 0.5 s, forever. It runs on
            // time-scale-independent updates, so it keeps blinking with time scale at zero.
            HOTween.To(_widget, 0.5f, new TweenParms().Prop("alpha", 0f).Loops(-1, LoopType.Yoyo).UpdateType(UpdateType.TimeScaleIndependentUpdate));
            UILabel label = _widget as UILabel;
            if (label) {
                label.text = PersistentManager<LocalizationManager>.Instance.GetLocalizedText(loadedTextCode);
            }
            _wasLoading = false;
        }
    }
}
