/*
 * Holds references to the controls sprite, page sprites and slide buttons. OnEnable does nothing.
 */
using UnityEngine;

public class ShowControlsCOntroller : MonoBehaviour {

    public UISprite controlsSprite;
    public UISprite sliderPage1;
    public UISprite sliderPage2;
    public SlideButton buttonNext;
    public SlideButton buttonPrev;

    void OnEnable() {
    }
}
