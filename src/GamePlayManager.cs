/*
 * Runs one gameplay level: Awake reads the session to place the first-person player, pick the
 * weapon, roll the weather and show the objective, and the level's geometry is switched on only
 * when the objective panel is turned off. After that, everything is driven by static events from
 * weapons, damage, enemies, bullets, sliders, the UI and spline movers. Handlers either forward
 * data to the UIHandler or update SessionManager counters and flags. Win and loss both go through
 * guarded methods that set isGameOver, so only the first outcome ends the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ELLERIXCustomeSlider;

public class GamePlayManager : MonoBehaviour {

    public GameObject tutorialObj;
    public GameObject firstPersonData;
    public GameObject fpsPlayer, fpsCamera, mainCamera;
    public Transform firstPersonPositions;

    public GameObject levelObject;
    public Transform objData;
    public Transform environmentEffects;

    public Material dayMat, rainAndSnowMat;

    public Transform levelLoadFadeObj;

    public UIHandler uiHandlerScript;
    public PlayerWeapons gunHandler;
    public InputControl inputControlsHandler;
    public SliderController sliderController;

    /// <summary>
    /// Handlers rebroadcast UIHandler's header/footer and loading events under this class's own
    /// static events, so listeners can subscribe here without referencing UIHandler.
    /// </summary>
    public static event SetHeaderFooter OnSetHeaderFooter;
    public static event ShowLoading OnShowLoading;
   
    public Camera[] cameras;

    public int currentLevel;

    private bool isGameOver = false;

    /// <summary>
    /// Cached lazily from the current level's object the first time enemies are generated;
    /// free-mode handlers below use this cached reference.
    /// </summary>
    private FreeMode freeModeHandler = null;

    private int count;

    private GameObject bulletCamera;

    public delegate void SetHeaderFooter(bool val);
    public delegate void ShowLoading();

    /// <summary>
    /// Every event is static, so each subscription here is undone one-for-one in OnDisable;
    /// otherwise a disabled or destroyed manager would keep receiving callbacks.
    /// </summary>
    void OnEnable() {

        WeaponBehavior.OnFirstShot += WeaponBehavior_FirstShot;
        WeaponBehavior.OnUpdateBulletsInMagzine += WeaponBehavior_UpdateBulletsInMagzine;
        WeaponBehavior.OnMeleeHit += WeaponBehavior_MeleeHit;
        WeaponBehavior.BulletTimeEffect += WeaponBehavior_BulletTimeEffect;
        WeaponBehavior.OnOneShotMissed += WeaponBehavior_OneShotMissed;


        FPSPlayer.OnUpdateHealthBar += FPSPlayer_UpdateHealthBar;
        FPSPlayer.OnPlayerDeath += FPSPlayer_PlayerDeath;

        InputControl.OnSetZoomSlider += InputControl_SetZoomSlider;
        InputControl.OnSetStateImage += InputControl_SetStateImage;

        CharacterDamage.ShowBodyShot += ShowBodyShotImage;
        CharacterDamage.ShowHeadShot += ShowHeadShotImage;
        CharacterDamage.OnEnemyDeath += CharacterDamage_EnemyDeath;
        CharacterDamage.OnFriendDeath += CharacterDamage_FriendDeath;

        EnemyManager.ShowBodyShot += ShowBodyShotImage;
        EnemyManager.ShowHeadShot += ShowHeadShotImage;
        EnemyManager.OnEnemyDeath += CharacterDamage_EnemyDeath;
        EnemyManager.OnPublicDeath += EnemyManager_PublicDeath;
        EnemyManager.OnEnemyDeathByEnemy += EnemyManager_EnemyDeathByEnemy;
        EnemyManager.OnAlertHostage += EnemyManager_OnAlertHostage;
        EnemyManager.OnAlertHostageVillan += EnemyManager_OnAlertHostageVillan;

        Bullet.OnTimeScaleNormal += Bullet_TimeScaleNormal;
        Bullet.OnEnableGamePlay += Bullet_EnableGamePlay;

        ChangeCrossHair.OnChangeCrossHair += ChangeCrossHair_CrossHairImage;

        SliderController.OnSetZoomBG += SliderController_OnSetZoomBG;
        SliderController.OnUpdateXFactor += SliderController_UpdateXFactor;
        SliderController.OnTutorialSliderDelegate += NextTutorialItem;

        UIHandler.OnLevelFail += LevelFail;
        UIHandler.OnZoomPressed += UIHandler_ZoomWeapon;
        UIHandler.OnFirePressed += UIHandler_FireWeapon;
        UIHandler.OnTutorialNextItem += NextTutorialItem;
        UIHandler.OnTurnObjectiveDataOff += SetObjectiveData;
        UIHandler.OnSetHeaderFooter += UIHandler_OnSetHeaderFooter;
        UIHandler.OnGenerateEnemies += UIHandler_OnGenerateEnemies;
        UIHandler.OnShowLoading += UIHandler_OnShowLoading;

        SplineMoveEvents.OnLevelFailed += LevelFail;
        SplineMoveEvents.OnCriminalsEscaped += SplineMoveEvents_CriminalsEscaped;
        SplineMoveEvents.OnBlast += SplineMoveEvents_Blast;
        SplineMoveEvents.OnPhoneCall += SplineMoveEvents_OnPhoneCall;
        SplineMoveEvents.OnFreeModeEnemyEscaped += SplineMoveEvents_OnFreeModeEnemyEscaped;

    }
    void OnDisable() {

        WeaponBehavior.OnFirstShot -= WeaponBehavior_FirstShot;
        WeaponBehavior.OnUpdateBulletsInMagzine -= WeaponBehavior_UpdateBulletsInMagzine;
        WeaponBehavior.OnMeleeHit -= WeaponBehavior_MeleeHit;
        WeaponBehavior.BulletTimeEffect -= WeaponBehavior_BulletTimeEffect;
        WeaponBehavior.OnOneShotMissed -= WeaponBehavior_OneShotMissed;

        FPSPlayer.OnUpdateHealthBar -= FPSPlayer_UpdateHealthBar;
        FPSPlayer.OnPlayerDeath -= FPSPlayer_PlayerDeath;

        InputControl.OnSetZoomSlider -= InputControl_SetZoomSlider;
        InputControl.OnSetStateImage -= InputControl_SetStateImage;

        CharacterDamage.ShowBodyShot -= ShowBodyShotImage;
        CharacterDamage.ShowHeadShot -= ShowHeadShotImage;
        CharacterDamage.OnEnemyDeath -= CharacterDamage_EnemyDeath;
        CharacterDamage.OnFriendDeath -= CharacterDamage_FriendDeath;

        EnemyManager.ShowBodyShot -= ShowBodyShotImage;
        EnemyManager.ShowHeadShot -= ShowHeadShotImage;
        EnemyManager.OnEnemyDeath -= CharacterDamage_EnemyDeath;
        EnemyManager.OnPublicDeath -= EnemyManager_PublicDeath;
        EnemyManager.OnEnemyDeathByEnemy -= EnemyManager_EnemyDeathByEnemy;
        EnemyManager.OnAlertHostage -= EnemyManager_OnAlertHostage;
        EnemyManager.OnAlertHostageVillan -= EnemyManager_OnAlertHostageVillan;

        Bullet.OnTimeScaleNormal -= Bullet_TimeScaleNormal;
        Bullet.OnEnableGamePlay -= Bullet_EnableGamePlay;

        ChangeCrossHair.OnChangeCrossHair -= ChangeCrossHair_CrossHairImage;

        SliderController.OnSetZoomBG -= SliderController_OnSetZoomBG;
        SliderController.OnUpdateXFactor -= SliderController_UpdateXFactor;
        SliderController.OnTutorialSliderDelegate -= NextTutorialItem;

        UIHandler.OnLevelFail -= LevelFail;
        UIHandler.OnZoomPressed -= UIHandler_ZoomWeapon;
        UIHandler.OnFirePressed -= UIHandler_FireWeapon;
        UIHandler.OnTutorialNextItem -= NextTutorialItem;
        UIHandler.OnTurnObjectiveDataOff -= SetObjectiveData;
        UIHandler.OnSetHeaderFooter -= UIHandler_OnSetHeaderFooter;
        UIHandler.OnGenerateEnemies -= UIHandler_OnGenerateEnemies;
        UIHandler.OnShowLoading -= UIHandler_OnShowLoading;

        SplineMoveEvents.OnLevelFailed -= LevelFail;
        SplineMoveEvents.OnCriminalsEscaped -= SplineMoveEvents_CriminalsEscaped;
        SplineMoveEvents.OnBlast -= SplineMoveEvents_Blast;
        SplineMoveEvents.OnPhoneCall -= SplineMoveEvents_OnPhoneCall;
        SplineMoveEvents.OnFreeModeEnemyEscaped -= SplineMoveEvents_OnFreeModeEnemyEscaped;

    }

    void Awake() {

        // Copied once here and then used as a child index into firstPersonPositions, objData and
        // levelObject, so each of those needs at least currentLevel + 1 children.
        currentLevel = SessionManager.currentLevel;
        ConsoliGSSUtills.logScreen("Level " + (SessionManager.currentLevel + 1) + " Started");

        if (SessionManager.Is3rdPerson()) {
            Select3rdPersonController();
        } else {
            Select1stPersonController();
        }

        if (SessionManager.isTutorial) {
            tutorialObj.SetActive(true);
        }

        SetEnvironmentEffects();
        // The objective panel is shown first; the level geometry stays inactive until the UI turns
        // the panel off through SetObjectiveData(false).
        SetObjectiveData(true);
    }
    // Use this for initialization
    void Start(){ 
       
        SetXFactor();
        SoundManager.SetMusic(SoundManager.Music.GamePlay, SoundManager.MusicState.Play);
        // In the tutorial the objective dialogue is skipped, and the Tutorial object drives the
        // flow instead.
        if (SessionManager.isTutorial) {
            return;
        }
		 uiHandlerScript.ShowObjectiveDialogue();
    }  

    private void ShowLevelLoadFade(float time) {
        Transform fade = Instantiate(levelLoadFadeObj);
        fade.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, time, true);

    }

    private void Select3rdPersonController() {
      
    }

    private void spawnAtStartPosition3rdPerson() {
        
    }

    private void Select1stPersonController() {
        SpawnAtStartPosition1stPerson();
        firstPersonData.SetActive(true);
        SetWeapon();
    }

    private void SpawnAtStartPosition1stPerson() {

        // The player and the first-person camera both take the local position of the spawn child
        // matching the level index.
        fpsPlayer.transform.localPosition = firstPersonPositions.GetChild(currentLevel).localPosition;
        fpsCamera.transform.localPosition = firstPersonPositions.GetChild(currentLevel).localPosition;
    }

    private void SetWeapon() {
        // The session's gun number seeds both the weapon handler and the input controller so they
        // start on the same weapon.
        gunHandler.firstWeapon = SessionManager.gunNo;

        inputControlsHandler.currentWeapon = gunHandler.firstWeapon;
    }


    /// <summary>
    /// Walks the first totalLevels children of levelObject and activates only the one at
    /// currentLevel; for example, currentLevel 2 leaves children 0, 1 and 3 onward inactive.
    /// </summary>
    private void SetLevel() {

        for (int i = 0; i < SessionManager.totalLevels; i++) {
            if (currentLevel == i) {
                levelObject.transform.GetChild(i).gameObject.SetActive(true);
            } else {
                levelObject.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// true shows the objective for the current level. false hides it, activates that level's
    /// geometry, and starts the tutorial when the session is the tutorial on level 0.
    /// </summary>
    private void SetObjectiveData(bool val) {

        objData.GetChild(currentLevel).gameObject.SetActive(val);

        if (currentLevel == 0 && SessionManager.isTutorial && val == false) {
            tutorialObj.GetComponent<Tutorial>().StartTutorial();
        }

        if (val == false) {
            SetLevel();
        }
    }

    private void UIHandler_OnSetHeaderFooter(bool val) {
        if (OnSetHeaderFooter != null) {
            OnSetHeaderFooter(val);
        }
    }

    private void UIHandler_OnGenerateEnemies() {

        // The FreeMode component is looked up only once; later calls reuse the cached handler.
        if (freeModeHandler == null) {
            freeModeHandler = levelObject.transform.GetChild(currentLevel).GetComponent<FreeMode>();
        }

        freeModeHandler.GenerateEnemies();

        // Pushes the handler's current and maximum escape counts to the UI right after generation.
        uiHandlerScript.UpdateEscapeCount(freeModeHandler.escapeEnemies, freeModeHandler.maxEscapeEnemies);
    }

    private void UIHandler_OnShowLoading() {
        if (OnShowLoading != null) {
            OnShowLoading();
        }
    }

    void SetEnvironmentEffects() {

        // Random.Range with ints excludes the upper bound, so weather is 0..8. 0/8 give snow, 2/6
        // leaves, 1/7 rain, and 3, 4, 5 give no effect.
        int weather = Random.Range(0, 9);

        if (weather == 0 || weather == 8) {
            // snowing
            environmentEffects.GetChild(0).gameObject.SetActive(true);
        } else if (weather == 2 || weather == 6) {
            //leaves
            environmentEffects.GetChild(1).gameObject.SetActive(true);
        } else if (weather == 1 || weather == 7) {
            //rain
            environmentEffects.GetChild(2).gameObject.SetActive(true);
        }

        
        Color amb;
        // Snow and rain use the dark skybox and ambient light; leaves and clear weather keep the
        // day look.
        if (weather == 0 || weather == 8 || weather == 1 || weather == 7) {
            RenderSettings.skybox = rainAndSnowMat;
            amb = new Color(0.5058824f, 0.4705882f, 0.4078431f);
        } else {
            RenderSettings.skybox = dayMat;
            amb = new Color(0.8941177f, 0.8313726f, 0.7176471f);
        }

        RenderSettings.ambientLight = amb;
    }

    /// <summary>
    /// Gun 1 maps to 4, gun 2 to 5 and gun 3 to 6; any other gun number leaves the slider's
    /// existing value unchanged.
    /// </summary>
    void SetXFactor() {

        if (SessionManager.gunNo == 1) {
            sliderController.sliderXFactorValue = 4;
        } else if (SessionManager.gunNo == 2) {
            sliderController.sliderXFactorValue = 5;
        } else if (SessionManager.gunNo == 3) {
            sliderController.sliderXFactorValue = 6;
        }
    }

    void SliderController_OnSetZoomBG(bool val) {
        uiHandlerScript.SetZoomSlider(val);
    }

    /// <summary>
    /// Used by both the zoom button and the slider's tutorial event, and does nothing outside the
    /// tutorial.
    /// </summary>
    void NextTutorialItem() {

        if (SessionManager.isTutorial) {
            tutorialObj.GetComponent<Tutorial>().StartTutorial();
        }
    }

    void UIHandler_ZoomWeapon() {
        inputControlsHandler.zoomWeapon();
        NextTutorialItem();
    }

    void UIHandler_FireWeapon(string str) {
        inputControlsHandler.fireWeapon(str);
    }

    void ShowHeadShotImage() {
        uiHandlerScript.SetHeadShotImage(true);
    }

    void ShowBodyShotImage() {
        uiHandlerScript.SetBodyShotImage(true);
    }


    /// <summary>
    /// Runs only when the level is marked complete, not failed, and no outcome has been handled
    /// yet; isGameOver keeps a later fail or repeat call from showing a second dialogue.
    /// </summary>
    void LevelComplete() {

        if (SessionManager.isLevelFailed == false && SessionManager.isLevelComplete && !isGameOver) {
            // once he completes level
            isGameOver = true;
            // Stopping the player, the firing flags and the crosshair applies only to first-person
            // play.
            if (!SessionManager.Is3rdPerson()) {
                StopPlayer();
                StopFiring();
                StopCrossHair();
            }
            StartCoroutine(LevelCompleteHandlingRoutine());

        }


    }

    IEnumerator LevelCompleteHandlingRoutine() {
        uiHandlerScript.SetControls(false);
        uiHandlerScript.DisableCrossHairImages();
        // WaitForSeconds uses scaled time, so this delay stretches if time is still slowed;
        // timeScale is reset to 1 before the dialogue appears.
        yield return new WaitForSeconds(2f);
        Time.timeScale = 1f;
        uiHandlerScript.ShowLevelCompleteDialogue();
    }

    /// <summary>
    /// Callers must set SessionManager.isLevelFailed (and usually gameOverReason) before calling.
    /// The guard rejects the call if the level is already complete or an outcome was already
    /// handled.
    /// </summary>
    void LevelFail() {

        if (SessionManager.isLevelFailed && !SessionManager.isLevelComplete && !isGameOver) {

            isGameOver = true;
            if (!SessionManager.Is3rdPerson()) {
                StopPlayer();
                StopFiring();
                StopCrossHair();
            }
            uiHandlerScript.ShowLevelFailDialogue();
        }


    }

    void StopPlayer() {
        // Setting joystickUp on the player's InputControl is how movement is halted at game over.
        fpsPlayer.GetComponent<InputControl>().joystickValue.joystickUp = true;
    }
    void StopFiring() {
        fpsPlayer.GetComponent<InputControl>().fireWeapon_now = false;
        fpsPlayer.GetComponent<InputControl>().fireHold = false;
        fpsPlayer.GetComponent<InputControl>().meleePress = false;
    }

    void StopCrossHair() {
        mainCamera.GetComponent<ChangeCrossHair>().enabled = false;
    }

    void StopEnemyShooting() {
        if (!SessionManager.Is3rdPerson()) {
            levelObject.SetActive(false);
        }
    }


    /// Weapon actions

    void WeaponBehavior_FirstShot() {
        if (levelObject.transform.GetChild(currentLevel).GetComponent<LevelController>()) {
            levelObject.transform.GetChild(currentLevel).GetComponent<LevelController>().AlertEnemies();
        }
    }

    void WeaponBehavior_UpdateBulletsInMagzine(int bulletsLeft, int bulletsInMagzine) {
        uiHandlerScript.UpdateBulletsInMagzine(bulletsLeft, bulletsInMagzine);
    }

    void WeaponBehavior_MeleeHit() {

    }

    /// <summary>
    /// Returns false, with no side effects, unless the hit would give the final kill on a Flesh
    /// collider with a non-burst, non-automatic weapon. Otherwise it freezes the scene, spawns a
    /// slow-motion bullet carrying all the shot data, and returns true.
    /// </summary>
    bool WeaponBehavior_BulletTimeEffect(WeaponBehavior weaponBehavior, RaycastHit hit, GameObject bulletPrefab, Transform bulletInitPos, float damageAmt, Vector3 directionArg, Vector3 playerPos, Transform myTransform, bool isPlayer, bool isExplosion) {

        // The feature triggers only for the last required kill; for example, with
        // EnemyDeathCount() at 5 it proceeds only when enemyDeathCount is already 4.
        if ((SessionManager.EnemyDeathCount() - 1) != SessionManager.enemyDeathCount) {
            return false;
        }
        // enable feature only for single shot and semi auto
        if (fpsPlayer.GetComponent<FPSPlayer>().WeaponBehaviorComponent.burstAndAuto) {
            return false;
        }

        if (hit.collider.transform.tag != "Flesh") {
            return false;
        }

        // The target's spline movement is paused so it stays in place while the bullet travels to
        // it.
        if (hit.collider.GetComponentInParent<SWS.splineMove>()) {
            hit.collider.GetComponentInParent<SWS.splineMove>().Pause(0);
        }

        if (hit.collider.GetComponentInParent<Animation>() && hit.collider.GetComponentInParent<EnemyAI>()) {
            string animName = hit.collider.GetComponentInParent<EnemyAI>().GetCurrentAnimationName();
            // Animation names containing a space are not slowed; other clips on the target drop to
            // 0.1 speed.
            if (!animName.Contains(" ")) {
                hit.collider.GetComponentInParent<Animation>()[animName].speed = 0.1f;
            }
        }


        if (levelObject.transform.GetChild(currentLevel).GetComponent<LevelController>()) {
            // The level's other actors are slowed by the same 0.1 factor; ResumeGameEnvironment
            // restores them with SlowDown(1).
            levelObject.transform.GetChild(currentLevel).GetComponent<LevelController>().SlowDown(0.1f);
        }


        SoundManager.SetMusic(SoundManager.Music.GamePlay, SoundManager.MusicState.Pause);
        SoundManager.SetAmbiance(SoundManager.Ambiance.Timer, SoundManager.MusicState.Stop);
        SoundManager.PlayFX(SoundManager.FX.BulletSlowMo);

        HideRequiredObjects();
        // The bullet is spawned at the weapon's origin and handed every value it needs to apply
        // the hit itself, ending with setTargetObject.
        GameObject bullet = Instantiate(bulletPrefab, bulletInitPos.position, bulletInitPos.rotation);
        bullet.SetActive(true);
        Bullet bulletScript = bullet.GetComponent<Bullet>();
        bulletScript.damageAmt = damageAmt;
        bulletScript.directionArg = directionArg;
        bulletScript.playerPos = playerPos;
        bulletScript.myTransform = myTransform;
        bulletScript.isPlayer = isPlayer;
        bulletScript.isExplosion = isExplosion;
        bulletScript.setTargetObject(hit);

        return true;
    }

    /// <summary>
    /// Makes the player invulnerable, pauses the level, hides the crosshair and controls, stops the
    /// timer, and disables every listed gameplay camera while the bullet sequence plays.
    /// Bullet_EnableGamePlay turns the cameras back on.
    /// </summary>
    void HideRequiredObjects() {


        fpsPlayer.GetComponent<FPSPlayer>().invulnerable = true;

        SessionManager.isLevelPaused = true;
        uiHandlerScript.DisableCrossHairImages();
        uiHandlerScript.SetControls(false);
        uiHandlerScript.isTimerActive = false;
        for (int i = 0; i < cameras.Length; i++) {
            cameras[i].enabled = false;
        }
    }

    void WeaponBehavior_OneShotMissed() {
        // The reason and failed flag must be set before LevelFail, whose guard requires
        // isLevelFailed.
        SessionManager.gameOverReason = "You Reached Maximum No of Bullets!";
        SessionManager.isLevelFailed = true;
        LevelFail();
    }

    // weapon action over

    void FPSPlayer_UpdateHealthBar(float hitPoints) {
        uiHandlerScript.UpdateHealthBar(hitPoints);
    }

    void FPSPlayer_PlayerDeath() {
        Debug.Log("OnPlayerDeath ()");
        SessionManager.gameOverReason = "You ran out of Health! Come Back and Try again.";
        SessionManager.isLevelFailed = true;
        LevelFail();
    }


    void InputControl_SetZoomSlider(bool val) {
        uiHandlerScript.SetZoomSlider(val);
    }

    void InputControl_SetStateImage(int state) {
        uiHandlerScript.SetStateImage(state);
    }

    /// <summary>
    /// Counts the kill and refreshes the UI. In free mode it also informs the FreeMode handler, and
    /// the level completes when the count reaches the session's target.
    /// </summary>
    void CharacterDamage_EnemyDeath() {
        SessionManager.enemyDeathCount++;
        uiHandlerScript.UpdateCriminalCount();

        if (SessionManager.isFreeMode) {
            freeModeHandler.EnemyDied();
        }

        if (SessionManager.EnemyDeathCount() == SessionManager.enemyDeathCount) {
            SessionManager.isLevelComplete = true;
            LevelComplete();

        }
    }

    void CharacterDamage_FriendDeath() {
    }

    void EnemyManager_PublicDeath() {

        SessionManager.gameOverReason = "You Cannot Kill The Innocents!";
        SessionManager.isLevelFailed = true;
        // Failure is delayed by 1 second. LevelFail rechecks the flags when it runs, so a
        // completion recorded in that time prevents the fail dialogue.
        StartCoroutine(LevelFailCoroutine(1f));
    }

    void EnemyManager_EnemyDeathByEnemy() {
        // The level fails once enemy-caused deaths reach the session's limit.
        SessionManager.deathByEnemyCount++;
        if (SessionManager.deathByEnemyCount == SessionManager.DeathByEnemyCount()) {

            // A custom reason is written only for level indices 7 and 9; on other levels
            // gameOverReason keeps whatever value it already had.
            if (currentLevel == 7) {
                SessionManager.gameOverReason = "You Were Not Able To Save Him!";
            } else if (currentLevel == 9) {
                SessionManager.gameOverReason = "You Were Not Able To Save Them!";
            }
            SessionManager.isLevelFailed = true;
            StartCoroutine(LevelFailCoroutine(1f));

        }
    }

    /// <summary>
    /// Shared delayed-failure path; the delay is in scaled time.
    /// </summary>
    IEnumerator LevelFailCoroutine(float delay) {
        yield return new WaitForSeconds(delay);
        LevelFail();
    }

    void EnemyManager_OnAlertHostage() {
        if (levelObject.transform.GetChild(currentLevel).GetComponent<LevelController>()) {
            levelObject.transform.GetChild(currentLevel).GetComponent<LevelController>().AlertHostage();
        }
    }
    void EnemyManager_OnAlertHostageVillan() {

        if (levelObject.transform.GetChild(currentLevel).GetComponent<LevelController>()) {
            levelObject.transform.GetChild(currentLevel).GetComponent<LevelController>().AlertEnemy();
        }
    }

    /// <summary>
    /// Called by the bullet when its sequence ends. The short wait lets it finish before time and
    /// the environment return to normal.
    /// </summary>
    void Bullet_TimeScaleNormal() {
        StartCoroutine(SetTimeScaleTo1Coroutine());
    }

    IEnumerator SetTimeScaleTo1Coroutine() {
        // WaitForSeconds counts scaled time, so while timeScale is low this 0.1 second wait lasts
        // longer in real time.
        yield return new WaitForSeconds(0.1f);
        Time.timeScale = 1;
        SoundManager.Instance.bulletSlowMo.Stop();
        ResumeGameEnvironment();
    }

    /// <summary>
    /// Undoes the bullet-time slowdown on the level and the player invulnerability set by
    /// HideRequiredObjects.
    /// </summary>
    void ResumeGameEnvironment() {
        if (levelObject.transform.GetChild(currentLevel).GetComponent<LevelController>()) {
            levelObject.transform.GetChild(currentLevel).GetComponent<LevelController>().SlowDown(1);
        }
        fpsPlayer.GetComponent<FPSPlayer>().invulnerable = false;
    }

    /// <summary>
    /// Restores the cameras disabled in HideRequiredObjects and keeps the camera handed over by the
    /// bullet, which is destroyed 2 seconds later.
    /// </summary>
    void Bullet_EnableGamePlay(GameObject cam) {

        for (int i = 0; i < cameras.Length; i++) {
            cameras[i].enabled = true;
        }
        bulletCamera = cam;
        StartCoroutine(DestroyBulletCamera());
    }

    IEnumerator DestroyBulletCamera() {
        yield return new WaitForSeconds(2);
        // The check skips the Destroy call if the camera object has already been destroyed
        // elsewhere.
        if (bulletCamera) {
            Destroy(bulletCamera);
        }
    }

    void ChangeCrossHair_CrossHairImage(int val, bool isTarget) {
        uiHandlerScript.SetCrossHairImage(val, isTarget);
    }

    void SliderController_UpdateXFactor(string str) {
        uiHandlerScript.UpdateXFactor(str);
    }

    void SplineMoveEvents_CriminalsEscaped() {
        if (levelObject.transform.GetChild(currentLevel).GetComponent<LevelController>()) {
            levelObject.transform.GetChild(currentLevel).GetComponent<LevelController>().TurnOnEnemies();
        }
    }

    /// <summary>
    /// Triggers the level's blast effect, then fails the level after the standard 1-second delay.
    /// </summary>
    void SplineMoveEvents_Blast() {
        if (levelObject.transform.GetChild(currentLevel).GetComponent<LevelController>()) {
            levelObject.transform.GetChild(currentLevel).GetComponent<LevelController>().Blast();
        }
        SessionManager.gameOverReason = "You Were Failed To Saved The Innocents!";
        SessionManager.isLevelFailed = true;
        StartCoroutine(LevelFailCoroutine(1f));
    }

    void SplineMoveEvents_OnPhoneCall(MonoBehaviour obj) {
    }

    void SplineMoveEvents_OnFreeModeEnemyEscaped() {
        // An escaped enemy is first recorded as removed; isGameFail then decides whether the
        // escape only adds to the escape counter and UI or ends the level.
        freeModeHandler.EnemyDied();

        if (!freeModeHandler.isGameFail()) {
            freeModeHandler.IncrementEscapeEnemies();
            uiHandlerScript.UpdateEscapeCount(freeModeHandler.escapeEnemies, freeModeHandler.maxEscapeEnemies);
        } else {
            SessionManager.gameOverReason = "You Were Failed To Stop Them From Escaping!";
            SessionManager.isLevelFailed = true;
            StartCoroutine(LevelFailCoroutine(1f));
        }
    }
}
