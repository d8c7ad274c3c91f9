/*
 * Runs a staged tutorial that types a hint one letter at a time and then reveals the control the
 * hint describes. Each StartTutorial call starts one coroutine pass. The pass reads index to pick
 * the text and prepare the scene, shows the matching control, and then increments index. After the
 * pass that raises index to 3, plus a ten-second wait, the tutorial panel is hidden. The skip
 * button stops the running pass and hides the panel at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour {

    public Text objText, xpText, coinText;

    public GameObject tutorialData, swipeHand, zoomBarHand, tutorialBar;
    public Text tutorialText;
    public GameObject swipeScreen, fireButton, zoomSlider, crossHairObj, zoomBG;
    public Image crossHairImage;
    /// <summary>
    /// Step selector: 0 is zoom, 1 is swipe, 2 is fire. GetNextText and TaskCompleted both read it
    /// before it is incremented.
    /// </summary>
    public int index;
    public UIHandler uiHandlerScript;

    private string str;
    private Coroutine tutorialCo;

    private string zoomBarText = "Swipe for Zoom";
    private string swipeText = "Swipe for Rotation";
    private string fireText = "Tap to Shoot";

    private void Start()
    {
        objText.text = "Take Out The Man Standing";

        xpText.text = "100";
        coinText.text = "200";
    }

    public void StartTutorial()
    {
        tutorialData.SetActive(true);
        tutorialBar.SetActive(true);
        tutorialCo = StartCoroutine(StartTextAnimation());
    }

    IEnumerator StartTextAnimation()
    {
        uiHandlerScript.SetControls(false);
        tutorialText.text = string.Empty;
        str = GetNextText();
        yield return new WaitForSeconds(1.0f);
        // Characters are added every 0.08 s, so the 12-character "Tap to Shoot" takes about 0.96 s
        // after the 1 s pause.
        for (int i = 0; i < str.Length; i++)
        {
            tutorialText.text += str[i];
            yield return new WaitForSeconds(0.08f);
        }
        TaskCompleted();
        // Incrementing after TaskCompleted keeps that method on the same step GetNextText used.
        index++;
        yield return new WaitForSeconds(10.0f);
        // Only the third pass finishes the tutorial; earlier passes end with the panel still
        // shown.
        if (index == 3)
        {
            FinishTutorial();
        }
    }

   string GetNextText()
    {
        if (index == 0)
        {
            return zoomBarText;
        }
        if (index == 1)
        {
            crossHairObj.SetActive(true);
            crossHairImage.enabled = true;
            zoomBG.SetActive(true);
            return swipeText;
        }
        if (index == 2)
        {
            crossHairObj.SetActive(true);
            crossHairImage.enabled = true;
            zoomBG.SetActive(true);
            swipeScreen.SetActive(false);
            swipeHand.SetActive(false);
            return fireText;
        }
        // At index 3 or higher the text is empty, so the typing loop adds nothing.
        return string.Empty;
    }

    void TaskCompleted()
    {
        if (index == 0)
        {
            zoomBarHand.SetActive(true);
            zoomSlider.SetActive(true);
        }
        if (index == 1)
        {
            swipeScreen.SetActive(true);
            swipeHand.SetActive(true);
        }
        else if (index == 2)
        {
            fireButton.SetActive(true);
            fireButton.GetComponent<Animation>().Play();
        }    
    }

    void FinishTutorial()
    {
        tutorialData.SetActive(false);
        ArrangeScales();
    }

    void ArrangeScales()
    {
        fireButton.transform.localScale = Vector3.one;
    }

    public void SkipButtonTutorialClicked()
    {
        SoundManager.PlayFX(SoundManager.FX.ButtonClick);
        // Stopping the pass keeps it from revealing a later control or finishing a second time.
        StopCoroutine(tutorialCo);
        FinishTutorial();
    }
}
