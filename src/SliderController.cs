/*
 * Turns the slider value into zoom by narrowing Camera.main's field of view, reporting the
 * magnification and passing the value to TouchScriptNavy. OnSetZoomBG fires only when zoom moves
 * between zero and above zero. In the tutorial, the first change raises OnTutorialSliderDelegate
 * once.
 */
using UnityEngine;

namespace ELLERIXCustomeSlider {

    /// <summary>
    /// The zoom slider: its value, 0 to 1, sets the scope's magnification up to sliderXFactorValue.
    /// </summary>
    public class SliderController : MonoBehaviour {

        public delegate void SetZoomBG(bool val);
        public delegate void UpdateXFactor(string str);
        public delegate void TutorialSliderDelegate();
        public static event SetZoomBG OnSetZoomBG;
        public static event UpdateXFactor OnUpdateXFactor;
        public static event TutorialSliderDelegate OnTutorialSliderDelegate;

        public float sliderXFactorValue = 4;
        public float defaultFieldOfView = 60;
        public TouchScriptNavy touchScriptNavy;

        private bool zoomBG;
        private bool tutorialSliderUsed;

        public void SliderValueChanged(float value) {
            // With the default factor of 4, value 0 gives 1x at 60 degrees, 0.5 gives 2.5x at 24
            // degrees with the text "2.5x", and 1 gives 4x at 15 degrees.
            float xFactor = 1 + value * (sliderXFactorValue - 1);
            Camera.main.fieldOfView = defaultFieldOfView / xFactor;
            if (OnUpdateXFactor != null) {
                OnUpdateXFactor(xFactor.ToString("0.#") + "x");
            }
            touchScriptNavy.updateTouchDragWithSlider(value);
            if (zoomBG != value > 0) {
                zoomBG = value > 0;
                if (OnSetZoomBG != null) {
                    OnSetZoomBG(zoomBG);
                }
            }
            if (SessionManager.isTutorial && !tutorialSliderUsed) {
                tutorialSliderUsed = true;
                if (OnTutorialSliderDelegate != null) {
                    OnTutorialSliderDelegate();
                }
            }
        }
    }
}
