/*
 * Builds the whole gameplay scene in code and turns text lines into simulated touches and events.
 * The constructor first resets SessionManager's static run state. It then builds every object
 * under one root that stays inactive, so no component's Awake or OnEnable runs until all
 * cross-references are set. Level and Character fill in each level's characters, and Add and
 * Hidden create the objects. Command then reads each input line and calls UI handlers, drag and
 * slider methods, or events on the current level's living characters, then calls Host.Run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ELLERIXCustomeSlider;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The gameplay scene, laid out in code as the editor would save it (README.md tells where each
/// character stands), and the commands that stand in for touches and the waypoints' events.
/// </summary>
public class Scene {

    /// <summary>
    /// Zero-based index of the level that gets a FreeMode component, which is Level6. In free mode,
    /// its scripted criminal starts inactive and no extra criminals are built.
    /// </summary>
    public const int FreeModeLevel = 5;

    public GameObject root, player, mainCamera;
    public Transform levels;
    public UIHandler ui;
    public Tutorial tutorial;
    public HeaderFooter header;
    public SliderController slider;

    private GSFPSTouchesHandler swipeArea;
    /// <summary>
    /// Keys are the first two words of a command joined by one space.
    /// </summary>
    private Dictionary<string, Action> commands;

    public Scene(int level, int gun, bool isTutorial, bool isFreeMode) {
        // The level is zero-based here, because Program passes level - 1. It indexes levels, the
        // per-level arrays and Living's level lookup.
        SessionManager.currentLevel = level;
        SessionManager.gunNo = gun;
        SessionManager.isTutorial = isTutorial;
        SessionManager.isFreeMode = isFreeMode;
        SessionManager.isLevelFailed = SessionManager.isLevelComplete = SessionManager.isLevelPaused = false;
        SessionManager.enemyDeathCount = SessionManager.deathByEnemyCount = 0;
        // Bullet.Start lowers Time.timeScale, so this restores normal speed for the new scene.
        Time.timeScale = 1;

        root = new GameObject("Scene");
        root.SetActive(false);
        Transform r = root.transform;

        SoundManager sound = Add<SoundManager>("Sound", r);
        // Array order must match SoundManager.FX, with ButtonClick at 0 and BulletSlowMo at 1,
        // because SoundManager indexes by the enum value.
        sound.fx = new[] { Add<AudioSource>("Click", r), Add<AudioSource>("BulletSlowMo", r) };
        sound.music = new[] { Add<AudioSource>("GamePlay", r) };
        sound.ambiance = new[] { Add<AudioSource>("Timer", r) };

        header = Add<HeaderFooter>("Header", r);
        header.coinsText = Add<Text>("Coins", header.transform);
        header.objectiveText = Add<Text>("Objective", header.transform);
        header.successRewardText = Add<Text>("Reward", header.transform);
        header.settings = Hidden("Settings", header.transform);
        header.coinDialog = Hidden("CoinDialog", header.transform);

        ui = Add<UIHandler>("UI", r);
        Transform u = ui.transform;
        ui.controls = Add("Controls", u);
        ui.objectiveDialogue = Hidden("ObjectiveDialogue", u);
        ui.levelCompleteDialogue = Hidden("LevelCompleteDialogue", u);
        ui.levelFailDialogue = Hidden("LevelFailDialogue", u);
        ui.zoomSlider = Hidden("ZoomSlider", u, typeof(SliderController));
        ui.scopeBG = Hidden("ScopeBG", u);
        ui.swipeScreen = Hidden("SwipeScreen", u);
        ui.headShotImage = Hidden("HeadShot", u);
        ui.bodyShotImage = Hidden("BodyShot", u);
        GameObject crossHairs = Add("CrossHairs", u);
        // One crosshair per gun index from 0 to 3. The tutorial indexes this with gun, so gun
        // outside that range throws.
        ui.crossHairImages = Enumerable.Range(0, 4).Select(i => Hidden("CrossHair" + i, crossHairs.transform, typeof(Image)).GetComponent<Image>()).ToArray();
        ui.stateImages = new[] { Hidden("StateStanding", u), Hidden("StateCrouching", u) };
        ui.bulletsText = Add<Text>("Bullets", u);
        ui.healthText = Add<Text>("Health", u);
        ui.criminalCountText = Add<Text>("Criminals", u);
        ui.escapeCountText = Add<Text>("Escaped", u);
        ui.xFactorText = Add<Text>("XFactor", u);
        ui.timerText = Add<Text>("Timer", u);
        ui.failReasonText = Add<Text>("FailReason", u);
        // Objective i comes from enemyDeathCounts[i - 1]. For example, the fourth objective reads
        // "Take Out 3 Criminals", and its reward is 400.
        ui.objectives = Enumerable.Range(1, 10).Select(i => "Take Out " + SessionManager.enemyDeathCounts[i - 1] + " Criminals").ToArray();
        ui.rewards = Enumerable.Range(1, 10).Select(i => 100 * i).ToArray();
        swipeArea = Add<GSFPSTouchesHandler>("SwipeArea", u);
        slider = ui.zoomSlider.GetComponent<SliderController>();

        tutorial = Hidden("Tutorial", r, typeof(Tutorial)).GetComponent<Tutorial>();
        Transform t = tutorial.transform;
        tutorial.objText = Add<Text>("TutorialObjective", t);
        tutorial.xpText = Add<Text>("TutorialXP", t);
        tutorial.coinText = Add<Text>("TutorialCoins", t);
        tutorial.tutorialText = Add<Text>("TutorialText", t);
        tutorial.tutorialData = Hidden("TutorialData", t);
        tutorial.tutorialBar = Hidden("TutorialBar", t);
        tutorial.swipeHand = Hidden("SwipeHand", t);
        tutorial.zoomBarHand = Hidden("ZoomBarHand", t);
        tutorial.fireButton = Hidden("FireButton", t, typeof(Animation));
        tutorial.swipeScreen = ui.swipeScreen;
        tutorial.zoomSlider = ui.zoomSlider;
        tutorial.zoomBG = ui.scopeBG;
        tutorial.crossHairObj = crossHairs;
        tutorial.crossHairImage = ui.crossHairImages[gun];
        tutorial.uiHandlerScript = ui;

        // Prefabs stays inactive, so the bullet and fade objects act only as templates or until
        // enabled.
        GameObject prefabs = Hidden("Prefabs", r);
        Bullet bullet = Hidden("Bullet", prefabs.transform, typeof(Bullet)).GetComponent<Bullet>();
        bullet.bulletCamera = Add<Camera>("BulletCamera", bullet.transform);

        GameObject firstPerson = Hidden("FirstPerson", r);
        player = Add("Player", firstPerson.transform, typeof(FPSPlayer), typeof(InputControl), typeof(PlayerWeapons));
        // Four guns are created hidden. PlayerWeapons.Start later activates only
        // weapons[firstWeapon].
        WeaponBehavior[] guns = Enumerable.Range(0, 4).Select(i => Hidden("Gun" + i, player.transform, typeof(WeaponBehavior)).GetComponent<WeaponBehavior>()).ToArray();
        foreach (WeaponBehavior g in guns) {
            g.bulletPrefab = bullet.gameObject;
        }
        // Only gun 0 gets explicit values: burst and auto, 50 damage, and 20 rounds in the
        // magazine and in reserve.
        guns[0].burstAndAuto = true;
        guns[0].damage = 50;
        guns[0].bulletsPerMagzine = guns[0].bulletsInMagzine = guns[0].bulletsLeft = 20;
        player.GetComponent<PlayerWeapons>().weapons = guns;

        mainCamera = Add("MainCamera", firstPerson.transform, typeof(Camera), typeof(SmoothMouseLook), typeof(TouchScriptNavy), typeof(CameraControl), typeof(ChangeCrossHair));
        // The tag makes this Camera.main, which EnemyAI and SliderController rely on.
        // EnemyAI.Start also needs CameraControl.playerObj, which is set below.
        mainCamera.tag = "MainCamera";
        SmoothMouseLook look = mainCamera.GetComponent<SmoothMouseLook>();
        look.startAngleRotations = Enumerable.Range(0, 10).Select(i => new SmoothMouseLook.XYValues()).ToArray();
        // Ten entries, one for each level built below. The look is limited to -60 to 60 on x and
        // -30 to 40 on y.
        look.constraint = Enumerable.Range(0, 10).Select(i => new SmoothMouseLook.Constraint { minX = -60, maxX = 60, minY = -30, maxY = 40 }).ToArray();
        mainCamera.GetComponent<TouchScriptNavy>().inputControl = player.GetComponent<InputControl>();
        mainCamera.GetComponent<CameraControl>().playerObj = player;
        slider.touchScriptNavy = mainCamera.GetComponent<TouchScriptNavy>();

        Transform positions = Add("StartPositions", r).transform;
        levels = Add("Levels", r).transform;
        Transform objData = Add("ObjectiveData", r).transform;
        for (int i = 0; i < 10; i++) {
            // Start positions and levels share x = 100 * i. For example, Start3 is at (200, 2, 0)
            // and Level3 at (200, 0, 0).
            Add("Start" + (i + 1), positions).transform.localPosition = new Vector3(100 * i, 2, 0);
            Hidden("ObjectiveData" + (i + 1), objData);
            Level(i, isFreeMode);
        }
        Transform weather = Add("Weather", r).transform;

        GamePlayManager gamePlay = Add<GamePlayManager>("GamePlay", r);
        gamePlay.tutorialObj = tutorial.gameObject;
        gamePlay.firstPersonData = firstPerson;
        gamePlay.fpsPlayer = player;
        gamePlay.fpsCamera = gamePlay.mainCamera = mainCamera;
        gamePlay.firstPersonPositions = positions;
        gamePlay.levelObject = levels.gameObject;
        gamePlay.objData = objData;
        gamePlay.environmentEffects = weather;
        foreach (string effect in new[] { "Snow", "Leaves", "Rain" }) {
            Hidden(effect, weather);
        }
        gamePlay.dayMat = new Material { name = "Day" };
        gamePlay.rainAndSnowMat = new Material { name = "RainAndSnow" };
        // LevelLoadFade reads the Image on its own object, so both are added together.
        gamePlay.levelLoadFadeObj = Hidden("LevelLoadFade", prefabs.transform, typeof(LevelLoadFade), typeof(Image)).transform;
        gamePlay.uiHandlerScript = ui;
        gamePlay.gunHandler = player.GetComponent<PlayerWeapons>();
        gamePlay.inputControlsHandler = player.GetComponent<InputControl>();
        gamePlay.sliderController = slider;
        gamePlay.cameras = new[] { mainCamera.GetComponent<Camera>() };

        commands = new Dictionary<string, Action> {
            { "tap play", ui.PlayButtonClicked },
            { "tap zoom", ui.ZoomButtonClicked },
            { "tap fire", () => { ui.FireButtonPressed("down"); ui.FireButtonPressed("up"); } },
            { "tap skip", tutorial.SkipButtonTutorialClicked },
            { "tap settings", header.SettingsButtonClicked },
            { "tap cash", header.MoreCashButtonClicked },
            { "event levelfailed", () => Living<SplineMoveEvents>()?.LevelFailed() },
            { "event escaped", () => Living<SplineMoveEvents>()?.CriminalsEscaped() },
            { "event blast", () => Living<SplineMoveEvents>()?.Blast() },
            { "event freeescape", () => Living<SplineMoveEvents>()?.FreeModeEnemyEscaped() },
            { "event killedbyenemy", () => Living<EnemyManager>(m => m.isInnocent)?.KilledByEnemy() },
            { "event alerthostage", () => Living<EnemyManager>()?.AlertHostage() },
            { "event alertvillain", () => Living<EnemyManager>()?.AlertVillain() },
        };

        // Activating the root now lets every component wake and start with its references already
        // in place.
        root.SetActive(true);
        Host.Run(0.5f);
    }

    void Level(int index, bool isFreeMode) {
        // Level N sits at x = 100 * (N - 1), matching its start position.
        LevelController level = Add<LevelController>("Level" + (index + 1), levels);
        level.transform.localPosition = new Vector3(100 * index, 0, 0);
        // True only for the free-mode level in a free-mode run. In that case Criminal1 is inactive
        // and the loop bound is 0, so no extra criminals are built.
        bool waves = isFreeMode && index == FreeModeLevel;
        GameObject criminal = Character("Criminal1", level.transform, 0, false, false);
        criminal.AddComponent<SWS.splineMove>();
        criminal.AddComponent<SplineMoveEvents>().levelFailedReason = "The Criminal Got Away!";
        criminal.SetActive(!waves);
        // Criminal1 counts as the first kill, so extra criminals are numbered from 2. For example,
        // enemyDeathCounts[3] = 3 adds Criminal2 at yaw 10 and Criminal3 at yaw 20.
        for (int j = 1; j < (waves ? 0 : SessionManager.enemyDeathCounts[index]); j++) {
            Character("Criminal" + (j + 1), level.transform, 10 * j, true, false);
        }
        // At least one innocent is built so level.hostage is set. With ?? the first innocent stays
        // the hostage. For example, index 9 builds innocents at yaw -10 and -20.
        for (int k = 0; k < Math.Max(1, SessionManager.deathByEnemyCounts[index]); k++) {
            GameObject innocent = Character("Innocent" + (k + 1), level.transform, -10 * (k + 1), true, true);
            level.hostage = level.hostage ?? innocent.GetComponent<EnemyAI>();
        }
        level.hiddenEnemies = Hidden("Reinforcements", level.transform);
        // The reinforcement stays a child of the inactive Reinforcements object until
        // TurnOnEnemies activates it. It is still listed here, so AlertEnemies reaches it.
        level.enemies = new[] { criminal.GetComponent<EnemyAI>(), Character("Reinforcement", level.hiddenEnemies.transform, -40, false, false).GetComponent<EnemyAI>() };
        level.villain = criminal.GetComponent<EnemyAI>();
        level.blastEffect = Hidden("Blast", level.transform);
        // This depends only on the index, not on free mode, so the free-mode level always carries
        // FreeMode.
        if (index == FreeModeLevel) {
            FreeMode free = level.gameObject.AddComponent<FreeMode>();
            free.enemyPrefab = Character("FreeModeEnemy", level.transform, 0, true, false);
            free.enemyPrefab.AddComponent<SplineMoveEvents>();
            // The template is kept inactive. FreeMode.GenerateEnemies activates each instantiated
            // copy.
            free.enemyPrefab.SetActive(false);
            free.spawnPoints = new[] { Add("Spawn1", level.transform).transform, Add("Spawn2", level.transform).transform };
            free.spawnPoints[0].localPosition = Ahead(20);
            free.spawnPoints[1].localPosition = Ahead(30);
        }
    }

    GameObject Character(string name, Transform parent, float yaw, bool simple, bool innocent) {
        // A simple character gets EnemyManager and dies from one hit. Any other character gets
        // CharacterDamage and hit points.
        GameObject character = Add(name, parent, typeof(Animation), typeof(EnemyAI), simple ? typeof(EnemyManager) : typeof(CharacterDamage));
        character.transform.localPosition = Ahead(yaw);
        if (simple) {
            character.GetComponent<EnemyManager>().isInnocent = innocent;
        }
        foreach (bool head in new[] { true, false }) {
            GameObject part = Add(head ? "Head" : "Body", character.transform, typeof(BoxCollider), typeof(DamageManager));
            // The Flesh tag is what ChangeCrossHair checks to treat a ray hit as a target.
            part.tag = "Flesh";
            // The head is a unit box 2.5 above the character's origin. The body is a 2 by 3 by 2
            // box at the origin.
            part.transform.localPosition = new Vector3(0, head ? 2.5f : 0, 0);
            part.GetComponent<BoxCollider>().size = head ? Vector3.one : new Vector3(2, 3, 2);
            DamageManager damage = part.GetComponent<DamageManager>();
            damage.isHeadShot = head;
            damage.isBodyShot = !head;
            damage.isSimpleEnemy = simple;
            damage.parent_ = character.transform;
            // This is null for simple characters, since they have no CharacterDamage.
            damage.characterDamage = character.GetComponent<CharacterDamage>();
        }
        return character;
    }

    /// <summary>
    /// Rotates (0, 2, 50) about the up axis by yaw degrees, relative to the parent. Yaw 0 gives (0,
    /// 2, 50), and yaw 90 gives about (50, 2, 0).
    /// </summary>
    static Vector3 Ahead(float yaw) {
        return Quaternion.AngleAxis(yaw, Vector3.up) * new Vector3(0, 2, 50);
    }

    T Living<T>(Func<T, bool> which = null) where T : Component {
        // Searches only active objects under the current level. It skips characters whose EnemyAI
        // is disabled, which EnemyAI.Die does, and returns the first match or null.
        return levels.GetChild(SessionManager.currentLevel).GetComponentsInChildren<T>().FirstOrDefault(c => c.GetComponent<EnemyAI>().enabled && (which == null || which(c)));
    }

    static GameObject Add(string name, Transform parent, params Type[] components) {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent);
        foreach (Type type in components) {
            g.AddComponent(type);
        }
        return g;
    }

    static T Add<T>(string name, Transform parent) where T : Component {
        return Add(name, parent, typeof(T)).GetComponent<T>();
    }

    static GameObject Hidden(string name, Transform parent, params Type[] components) {
        GameObject g = Add(name, parent, components);
        g.SetActive(false);
        return g;
    }

    static float Number(string text) {
        // InvariantCulture makes "0.5" parse the same under any system locale. Text that is not a
        // number throws FormatException.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Runs one command line, then half a second of frames (a wait runs its own time instead).
    /// </summary>
    public void Command(string line) {
        // Removing empty entries lets repeated spaces pass, and a blank line does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) {
            return;
        }
        if (words[0] == "wait") {
            // A wait runs only its own time and skips the half second after other commands.
            Host.Run(Number(words[1]));
            return;
        }
        if (words[0] == "drag") {
            // Simulates a swipe from (400, 300) by the given offset. For example, "drag 50 -20"
            // ends at (450, 280).
            swipeArea.OnBeginDrag(new PointerEventData { position = new Vector2(400, 300) });
            PointerEventData end = new PointerEventData { position = new Vector2(400 + Number(words[1]), 300 + Number(words[2])) };
            swipeArea.OnDrag(end);
            swipeArea.OnEndDrag(end);
            ui.SwipeScreenDragged();
        } else if (words[0] == "slide") {
            slider.SliderValueChanged(Number(words[1]));
        } else if (commands.TryGetValue(words[0] + " " + words.ElementAtOrDefault(1), out Action action)) {
            action();
        } else {
            Console.WriteLine("unknown command: " + line);
            // Unknown commands return before any frames run.
            return;
        }
        Host.Run(0.5f);
        // The camera's angles are printed after the frames run, so the drag's effect shows.
        if (words[0] == "drag") {
            Console.WriteLine("camera " + mainCamera.transform.eulerAngles);
        }
    }
}
