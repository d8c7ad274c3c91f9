/*
 * Drives the gameplay screen: button handlers raise static events for other scripts, and public
 * setters called from elsewhere show dialogues, crosshairs, counters and hit images. The Play
 * button starts the level timer, which Update counts down; at zero, Update records a time-up
 * failure in SessionManager and raises OnLevelFail. Objectives and rewards are looked up by
 * SessionManager.currentLevel, so both arrays need an entry for every level index used.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gameplay screen: its buttons raise the events that GamePlayManager handles, and its dialogues,
/// images, texts and level timer show how the level stands.
/// </summary>
public class UIHandler : MonoBehaviour {

    public delegate void UIEvent();
    public delegate void FirePressed(string str);
    public delegate void ToggleEvent(bool val);
    public static event UIEvent OnLevelFail;
    public static event UIEvent OnZoomPressed;
    public static event UIEvent OnTutorialNextItem;
    public static event UIEvent OnGenerateEnemies;
    public static event UIEvent OnShowLoading;
    public static event FirePressed OnFirePressed;
    public static event ToggleEvent OnTurnObjectiveDataOff;
    public static event ToggleEvent OnSetHeaderFooter;

    public GameObject controls, objectiveDialogue, levelCompleteDialogue, levelFailDialogue;
    public GameObject zoomSlider, scopeBG, swipeScreen, headShotImage, bodyShotImage;
    public Image[] crossHairImages;
    public GameObject[] stateImages;
    public Text bulletsText, healthText, criminalCountText, escapeCountText, xFactorText, timerText, failReasonText;

    [Tooltip("Each level's objective, by level index.")]
    public string[] objectives;
    [Tooltip("Each level's coin reward, by level index.")]
    public int[] rewards;
    [Tooltip("Seconds the player has to complete the level.")]
    public float levelTime = 60;

    [HideInInspector] public bool isTimerActive;

    /// <summary>
    /// Seconds still left, set to levelTime only in Start, so stopping through SetTimer(false) and
    /// starting again carries on from the remaining time.
    /// </summary>
    private float timeLeft;

    void Start() {
        timeLeft = levelTime;
    }

    void Update() {
        if (!isTimerActive) {
            return;
        }
        timeLeft -= Time.deltaTime;
        // Rounds up and never shows a negative number: 12.3 seconds left shows 13, and -0.01 shows
        // 0.
        timerText.text = System.Math.Ceiling(System.Math.Max(timeLeft, 0)).ToString();
        if (timeLeft <= 0) {
            // Clearing the flag here makes the time-up failure fire once, since Update returns
            // early from the next frame on.
            isTimerActive = false;
            SessionManager.gameOverReason = "Time Up!";
            SessionManager.isLevelFailed = true;
            if (OnLevelFail != null) {
                OnLevelFail();
            }
        }
    }

    /// <summary>
    /// Switches the countdown and the timer ambiance sound together.
    /// </summary>
    void SetTimer(bool val) {
        isTimerActive = val;
        SoundManager.SetAmbiance(SoundManager.Ambiance.Timer, val ? SoundManager.MusicState.Play : SoundManager.MusicState.Stop);
    }

    public void PlayButtonClicked() {
        SoundManager.PlayFX(SoundManager.FX.ButtonClick);
        objectiveDialogue.SetActive(false);
        SetControls(true);
        SetTimer(true);
        // Both events get false, asking their handlers to hide the objective data and the header
        // and footer during play.
        if (OnTurnObjectiveDataOff != null) {
            OnTurnObjectiveDataOff(false);
        }
        if (OnSetHeaderFooter != null) {
            OnSetHeaderFooter(false);
        }
        // Enemies are generated on Play only in free mode.
        if (SessionManager.isFreeMode && OnGenerateEnemies != null) {
            OnGenerateEnemies();
        }
    }

    public void ZoomButtonClicked() {
        if (OnZoomPressed != null) {
            OnZoomPressed();
        }
    }

    // The fire button's pointer down passes "down", and its pointer up "up".
    public void FireButtonPressed(string str) {
        if (OnFirePressed != null) {
            OnFirePressed(str);
        }
    }

    public void SwipeScreenDragged() {
        // Drags advance the tutorial only while the swipe screen is shown.
        if (swipeScreen.activeSelf && OnTutorialNextItem != null) {
            OnTutorialNextItem();
        }
    }

    public void SetControls(bool val) {
        controls.SetActive(val);
    }

    public void ShowObjectiveDialogue() {
        objectiveDialogue.SetActive(true);
        HeaderFooter.SetObjectiveText(objectives[SessionManager.currentLevel]);
    }

    public void ShowLevelCompleteDialogue() {
        levelCompleteDialogue.SetActive(true);
        SetTimer(false);
        int reward = rewards[SessionManager.currentLevel];
        HeaderFooter.SetRewardText(reward);
        // Adds the reward each time it is called, so showing this dialogue twice pays twice.
        HeaderFooter.Instance.TotalCoins += reward;
    }

    public void ShowLevelFailDialogue() {
        levelFailDialogue.SetActive(true);
        // The reason is whatever was last stored in SessionManager.gameOverReason: the timer
        // writes "Time Up!", and SplineMoveEvents.LevelFailed writes a character's own reason.
        failReasonText.text = SessionManager.gameOverReason;
        SetTimer(false);
    }

    public void SetZoomSlider(bool val) {
        zoomSlider.SetActive(val);
        scopeBG.SetActive(val);
    }

    public void SetHeadShotImage(bool val) {
        ShowForASecond(headShotImage, val);
    }

    public void SetBodyShotImage(bool val) {
        ShowForASecond(bodyShotImage, val);
    }

    /// <summary>
    /// Showing starts a one-second hide; showing again within that second starts another, and the
    /// earlier one still hides the image at its own time.
    /// </summary>
    void ShowForASecond(GameObject image, bool val) {
        image.SetActive(val);
        if (val) {
            StartCoroutine(HideImage(image));
        }
    }

    IEnumerator HideImage(GameObject image) {
        yield return new WaitForSeconds(1);
        image.SetActive(false);
    }

    public void DisableCrossHairImages() {
        foreach (Image image in crossHairImages) {
            image.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows only the crosshair at index weapon, red over a target and white otherwise; weapon must
    /// be a valid index or the last line throws.
    /// </summary>
    public void SetCrossHairImage(int weapon, bool isTarget) {
        for (int i = 0; i < crossHairImages.Length; i++) {
            crossHairImages[i].gameObject.SetActive(i == weapon);
        }
        crossHairImages[weapon].color = isTarget ? Color.red : Color.white;
    }

    public void UpdateBulletsInMagzine(int bulletsLeft, int bulletsInMagzine) {
        // Magazine first: 3 in the magazine and 10 in reserve shows "3/10".
        bulletsText.text = bulletsInMagzine + "/" + bulletsLeft;
    }

    public void UpdateHealthBar(float hitPoints) {
        healthText.text = hitPoints.ToString();
    }

    public void SetStateImage(int state) {
        for (int i = 0; i < stateImages.Length; i++) {
            // A state outside the array's range hides every state image.
            stateImages[i].SetActive(i == state);
        }
    }

    public void UpdateCriminalCount() {
        criminalCountText.text = SessionManager.enemyDeathCount + "/" + SessionManager.EnemyDeathCount();
    }

    public void UpdateEscapeCount(int escapeEnemies, int maxEscapeEnemies) {
        escapeCountText.text = escapeEnemies + "/" + maxEscapeEnemies;
    }

    public void UpdateXFactor(string str) {
        xFactorText.text = str;
    }
}
