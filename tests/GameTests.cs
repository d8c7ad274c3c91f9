/*
 * Drives the game through scenes built per test and checks what it does by reading the console
 * output, which is redirected into an in-memory writer. Play builds a Scene and Do feeds it text
 * commands. The assertions search the captured output for show/hide lines and for the "text Name:
 * value" lines that a Text prints whenever its value changes, and they also inspect scene objects
 * directly. The constructor redirects output and gives PlayerPrefs a fresh temporary file, and
 * Dispose unloads the host. Parallel runs are disabled because Console output and static state
 * such as SessionManager and Time are shared by the whole process.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene with its commands and reads the screen's console lines.
public class GameTests : IDisposable {

    /// <summary>
    /// Holds everything written during the test and is not cleared between commands, so Shown and
    /// Printed search the whole history unless a test clears it itself.
    /// </summary>
    readonly StringWriter screen = new StringWriter();
    Scene scene;

    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own writer and an empty
    /// PlayerPrefs file, and no saved value such as Coins carries over.
    /// </summary>
    public GameTests() {
        Console.SetOut(screen);
        PlayerPrefs.path = Path.GetTempFileName();
    }

    /// <summary>
    /// Unloads the host after every test so the next scene starts without the previous one's
    /// objects.
    /// </summary>
    public void Dispose() {
        Host.Unload();
    }

    /// <summary>
    /// Levels are one-based here but Scene takes a zero-based index, so Play(3, …) passes 2. A mode
    /// of "tutorial" or "free" sets the matching flag, and any other string, such as "", sets
    /// neither.
    /// </summary>
    void Play(int level, int gun, string mode, params string[] commands) {
        scene = new Scene(level - 1, gun, mode == "tutorial", mode == "free");
        Do(commands);
    }

    /// <summary>
    /// Commands run in the given order, and each one is interpreted by Scene.Command.
    /// </summary>
    void Do(params string[] commands) {
        foreach (string command in commands) {
            scene.Command(command);
        }
    }

    /// <summary>
    /// A name counts as shown when its latest "show" line comes after its latest "hide" line. If
    /// neither line exists, both indexes are -1 and the result is false. The trailing newline stops
    /// a name from matching a longer name that starts with it.
    /// </summary>
    bool Shown(string name) { return screen.ToString().LastIndexOf("show " + name + "\n") > screen.ToString().LastIndexOf("hide " + name + "\n"); }
    /// <summary>
    /// The line must end exactly there, so "Bullets: 4/5" does not match "Bullets: 4/50".
    /// </summary>
    bool Printed(string line) { return screen.ToString().Contains(line + "\n"); }
    float Yaw() { return scene.mainCamera.transform.eulerAngles.y; }
    /// <summary>
    /// Searches only the current level's object and takes the first enemy with that name; First
    /// throws if there is none.
    /// </summary>
    string Clip(string name) { return scene.levels.GetChild(SessionManager.currentLevel).GetComponentsInChildren<EnemyAI>().First(e => e.name == name).GetCurrentAnimationName(); }
    /// <summary>
    /// The tests treat an enabled EnemyAI with the name as an enemy still alive.
    /// </summary>
    int Living(string name) { return scene.levels.GetChild(SessionManager.currentLevel).GetComponentsInChildren<EnemyAI>().Count(e => e.name == name && e.enabled); }
    /// <summary>
    /// A failure needs both the fail dialogue showing and the exact reason text printed.
    /// </summary>
    void Failed(string reason) { Assert.True(Shown("LevelFailDialogue")); Assert.True(Printed("text FailReason: " + reason)); }

    [Fact]
    public void LevelStarts() {
        Play(3, 2, "");
        Assert.True(Printed("Level 3 Started"));
        Assert.Equal("(200.0, 2.0, 0.0)", scene.player.transform.position.ToString());
        Assert.True(Shown("Gun2") && !Shown("Gun1"));
        // At most one weather effect may show on a load, and showing none is allowed.
        Assert.True(new[] { "Snow", "Leaves", "Rain" }.Count(Shown) <= 1);
        Assert.True(Shown("ObjectiveData3") && Shown("ObjectiveDialogue") && Printed("text Objective: Take Out 2 Criminals"));
        Assert.True(Printed("sound GamePlay play"));
        // Reloads level 3 twenty times to cover different weather picks. Clearing the writer keeps
        // the show lines of earlier loads from counting, and each load must use the skybox named
        // RainAndSnow exactly when snow or rain shows.
        for (int i = 0; i < 20; i++) {
            Host.Unload();
            screen.GetStringBuilder().Clear();
            Play(3, 2, "");
            Assert.Equal(Shown("Snow") || Shown("Rain"), RenderSettings.skybox.name == "RainAndSnow");
        }
    }

    [Fact]
    public void PlayClosesTheObjective() {
        Play(3, 1, "", "tap play");
        Assert.True(!Shown("ObjectiveDialogue") && !Shown("ObjectiveData3") && scene.ui.controls.activeSelf);
        // Among the first ten levels, only index 2, which is level 3, may be active.
        Assert.Equal(new[] { 2 }, Enumerable.Range(0, 10).Where(i => scene.levels.GetChild(i).gameObject.activeSelf));
        Assert.True(scene.ui.isTimerActive && Printed("sound Timer play"));
    }

    [Fact]
    public void DragTurnsTheCameraWithinTheConstraint() {
        // A drag of (120, -30) gives a yaw of 24 and a pitch of 6, which is 0.2 degrees per unit
        // with the vertical sign reversed. A further 400 would reach 104, but the yaw is held at
        // 60.
        Play(3, 1, "", "drag 120 -30");
        Assert.Equal(24, Yaw(), 1);
        Assert.Equal(6, scene.mainCamera.transform.eulerAngles.x, 1);
        Do("drag 400 0");
        Assert.Equal(60, Yaw(), 1);
    }

    [Fact]
    public void ZoomMagnifiesAndSlowsTheTurn() {
        // A zoom slider at 0.5 shows 2.5x with a field of view of 24. A 120 drag then turns the
        // camera only 120/27.5 ≈ 4.36 degrees instead of 24.
        Play(3, 1, "", "tap play", "tap zoom", "slide 0.5", "drag 120 0");
        Assert.True(Shown("ZoomSlider") && Shown("ScopeBG") && Printed("text XFactor: 2.5x"));
        Assert.Equal(24, scene.mainCamera.GetComponent<Camera>().fieldOfView, 1);
        Assert.Equal(120 / 27.5f, Yaw(), 1);
        // With the slider at 1, a 100 drag adds 2 degrees; at 0 it adds 20, the unzoomed rate of
        // 0.2 per unit. That gives a total of 4.36 + 2 + 20.
        Do("slide 1", "drag 100 0", "slide 0", "drag 100 0");
        Assert.Equal(120 / 27.5f + 2 + 20, Yaw(), 1);
    }

    [Fact]
    public void TutorialWalksThroughItsSteps() {
        // After play and four seconds, the first tutorial step asks for a zoom swipe.
        Play(1, 1, "tutorial", "tap play", "wait 4");
        Assert.True(Shown("ZoomSlider") && Shown("ZoomBarHand") && Printed("text TutorialText: Swipe for Zoom"));
        // Moving the slider advances the tutorial to step index 2, the swipe step.
        Do("slide 0.3", "slide 0.5", "wait 4");
        Assert.True(Shown("SwipeScreen") && Shown("SwipeHand") && scene.tutorial.index == 2);
        Do("drag 80 0", "wait 4");
        Assert.True(Shown("FireButton") && scene.tutorial.fireButton.GetComponent<Animation>().isPlaying && !Shown("SwipeScreen"));
        // After enough further time the tutorial panel hides.
        Do("wait 10");
        Assert.False(Shown("TutorialData"));
    }

    [Fact]
    public void TutorialSkipStopsAtOnce() {
        // Skip ends the tutorial before its first step appears.
        Play(1, 1, "tutorial", "tap play", "tap skip", "wait 4");
        Assert.True(!Shown("TutorialData") && !Shown("ZoomBarHand"));
    }

    [Fact]
    public void HeaderButtonsOpenTheirDialogs() {
        Play(1, 1, "", "tap settings", "tap cash");
        // With fresh prefs the coin dialog shows 750.
        Assert.True(Shown("Settings") && Shown("CoinDialog") && Printed("text Coins: 750") && Printed("sound Click play"));
    }

    [Fact]
    public void TimerRunsOutAndFails() {
        // Sixty-one seconds outlasts the level's timer.
        Play(3, 1, "", "tap play", "wait 61");
        Failed("Time Up!");
        Assert.True(!scene.ui.isTimerActive && Printed("sound Timer stop"));
    }

    [Fact]
    public void FireShootsOneBulletAndAlertsTheEnemies() {
        // Aiming up, away from the targets, the first shot prints 4/5 and alerts the criminal.
        // After the fifth shot the text reads 5/0.
        Play(2, 1, "", "tap play", "drag 0 100", "tap fire");
        Assert.True(Printed("text Bullets: 4/5") && Clip("Criminal1") == "alert");
        Do("tap fire", "tap fire", "tap fire", "tap fire");
        Assert.True(Printed("text Bullets: 5/0"));
    }

    [Fact]
    public void AutomaticGunFiresWhileHeld() {
        // Holding the automatic gun for 0.45 s brings the count to 16/20. Releasing it stops the
        // firing, so 14/20 never appears even after a further second.
        Play(2, 0, "", "tap play", "drag 0 100");
        scene.ui.FireButtonPressed("down");
        Host.Run(0.45f);
        scene.ui.FireButtonPressed("up");
        Do("wait 1");
        Assert.True(Printed("text Bullets: 16/20") && !Printed("text Bullets: 14/20"));
    }

    [Fact]
    public void HitsKillOnceAndShowTheirZone() {
        // A head shot kills the first criminal; after re-aiming, a body shot kills the second and
        // replaces the zone label.
        Play(4, 1, "", "tap play", "drag 0 14", "tap fire");
        Assert.True(Shown("HeadShot") && !Shown("BodyShot") && Printed("text Criminals: 1/3"));
        Do("drag 50 -14", "tap fire");
        Assert.True(Shown("BodyShot") && Printed("text Criminals: 2/3") && Living("Criminal1") + Living("Criminal2") == 0);
        // Damages the first four damage parts of level 4 directly. Because the death count stays
        // at 2, these hits add no further deaths, and after a second both zone labels are hidden.
        foreach (DamageManager part in scene.levels.GetChild(3).GetComponentsInChildren<DamageManager>().Take(4)) {
            part.ApplyDamage(100, Vector3.forward, Vector3.up, null, true, false);
        }
        Do("wait 1");
        Assert.True(SessionManager.enemyDeathCount == 2 && !Shown("HeadShot") && !Shown("BodyShot"));
    }

    [Fact]
    public void ShootingAnInnocentFails() {
        // Aiming left and firing hits an innocent.
        Play(2, 1, "", "tap play", "drag -50 0", "tap fire", "wait 1");
        Failed("You Cannot Kill The Innocents!");
    }

    [Fact]
    public void KillingTheTargetWinsTheReward() {
        // After two shots and a re-aim, the kill hides the controls at once, but the complete
        // dialogue waits two seconds. The 200 reward added to 750 gives 950, which is also saved.
        Play(2, 0, "", "tap play", "tap fire", "tap fire", "drag 50 0", "tap fire");
        Assert.True(!scene.ui.controls.activeSelf && !Shown("LevelCompleteDialogue"));
        Do("wait 2");
        Assert.True(Shown("LevelCompleteDialogue") && Printed("text Reward: 200") && Printed("text Coins: 950"));
        Assert.Equal(950, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void CrossHairTurnsRedOnATarget() {
        // The crosshair starts red while aimed at a target and turns white when aimed away.
        Play(1, 1, "");
        Assert.True(Shown("CrossHair1") && !Shown("CrossHair0"));
        Assert.Equal(Color.red, scene.ui.crossHairImages[1].color);
        Do("drag 0 100");
        Assert.Equal(Color.white, scene.ui.crossHairImages[1].color);
    }

    [Fact]
    public void AlertedEnemiesShootThePlayerDead() {
        // After the alert, six seconds of enemy fire leave 50 health; seven more seconds end the
        // level.
        Play(2, 1, "", "tap play", "drag 0 100", "tap fire", "wait 6");
        Assert.True(Printed("text Health: 50") && !Shown("LevelFailDialogue"));
        Do("wait 7");
        Failed("You ran out of Health! Come Back and Try again.");
    }

    [Fact]
    public void InvulnerablePlayerTakesNoDamage() {
        // Invulnerability keeps hit points at 100 despite 25 damage.
        Play(2, 1, "");
        FPSPlayer player = scene.player.GetComponent<FPSPlayer>();
        player.invulnerable = true;
        player.ApplyDamage(25);
        Assert.Equal(100, player.hitPoints);
    }

    [Fact]
    public void MissingWithTheLastBulletFails() {
        Play(2, 1, "", "tap play", "drag 0 100");
        // Nine misses leave the level running, and the tenth fails it.
        Do(Enumerable.Repeat("tap fire", 9).ToArray());
        Assert.False(Shown("LevelFailDialogue"));
        Do("tap fire");
        Failed("You Reached Maximum No of Bullets!");
    }

    [Fact]
    public void LastKillFliesTheBulletInSlowMotion() {
        Play(1, 1, "", "tap play", "tap fire");
        // While the last kill's bullet flies, time is slowed, no camera is main and the criminal
        // is still alive.
        Assert.True(Time.timeScale < 1 && Camera.main == null && Living("Criminal1") == 1);
        Do("wait 8");
        // Eight seconds later, time is back to normal, the scene camera is main again and the kill
        // has landed.
        Assert.True(Time.timeScale == 1 && Camera.main.gameObject == scene.mainCamera && Living("Criminal1") == 0);
        Assert.True(Shown("LevelCompleteDialogue") && Printed("sound BulletSlowMo stop"));
    }

    [Fact]
    public void BulletTimeIsRefusedUnlessTheSingleShotLastKillHitsFlesh() {
        // Bullet time is refused in three cases: with the automatic gun, when the kill is not the
        // last one, and when no hit part carries its tag. In each case the kill completes at
        // normal speed.
        Play(1, 0, "", "tap play", "tap fire", "tap fire");
        Assert.True(Time.timeScale == 1 && SessionManager.isLevelComplete);
        Host.Unload();
        Play(2, 1, "", "tap play", "tap fire");
        Assert.True(Time.timeScale == 1 && SessionManager.enemyDeathCount == 1);
        Host.Unload();
        Play(1, 1, "", "tap play");
        // Untagging every damage part makes the final hit count as not hitting flesh.
        foreach (DamageManager part in scene.levels.GetChild(0).GetComponentsInChildren<DamageManager>()) {
            part.tag = "Untagged";
        }
        Do("tap fire");
        Assert.True(Time.timeScale == 1 && SessionManager.isLevelComplete);
    }

    [Fact]
    public void WaypointFailsTheLevel() {
        // Each event command triggers one scripted level event directly.
        Play(4, 1, "", "tap play", "event levelfailed");
        Failed("The Criminal Got Away!");
    }

    [Fact]
    public void EscapedCriminalsShowTheHiddenEnemies() {
        Play(4, 1, "", "tap play", "event escaped");
        Assert.True(Shown("Reinforcements") && Living("Reinforcement") == 1);
    }

    [Fact]
    public void BlastFailsASecondLater() {
        Play(4, 1, "", "tap play", "event blast");
        Assert.True(Shown("Blast") && !Shown("LevelFailDialogue"));
        Do("wait 1");
        Failed("You Were Failed To Saved The Innocents!");
    }

    [Fact]
    public void HostagesKilledAtTheCountFail() {
        // On level 10, one hostage killed leaves the level running and a second one fails it.
        Play(10, 1, "", "tap play", "event killedbyenemy", "wait 2");
        Assert.False(Shown("LevelFailDialogue"));
        Do("event killedbyenemy", "wait 1");
        Failed("You Were Not Able To Save Them!");
    }

    [Fact]
    public void AlertsPlayTheHostageAndVillainClips() {
        Play(8, 1, "", "tap play", "event alerthostage");
        Assert.True(Clip("Innocent1") == "alert" && Clip("Criminal1") == "idle");
        Do("event alertvillain");
        Assert.Equal("alert", Clip("Criminal1"));
    }

    [Fact]
    public void FreeModeSendsTheNextWaveWhenOneIsKilled() {
        Play(6, 1, "free", "tap play");
        // Free mode keeps two enemies alive and starts with 0 of 3 escapes.
        Assert.True(Living("FreeModeEnemy") == 2 && Printed("text Escaped: 0/3"));
        Do("drag 100 0", "tap fire", "drag 50 0", "tap fire");
        // After two kills, two enemies are alive again as the next wave arrives.
        Assert.True(Living("FreeModeEnemy") == 2 && Printed("text Criminals: 2/4"));
    }

    [Fact]
    public void FreeModeFailsAfterTheEscapeLimit() {
        // Three escapes are tolerated, and the fourth fails the level.
        Play(6, 1, "free", "tap play", "event freeescape", "event freeescape", "event freeescape", "wait 2");
        Assert.True(Printed("text Escaped: 3/3") && !Shown("LevelFailDialogue"));
        Do("event freeescape", "wait 1");
        Failed("You Were Failed To Stop Them From Escaping!");
    }
}
