/// <summary>
/// What the menu chose for this run and how the current level stands, shared by every scene.
/// </summary>
public static class SessionManager {

    public static int currentLevel;
    public static int gunNo;
    public static bool isTutorial;
    public static bool isFreeMode;
    public static bool isThirdPerson;
    public static bool isLevelFailed;
    public static bool isLevelComplete;
    public static bool isLevelPaused;
    public static string gameOverReason = "";
    public static int enemyDeathCount;
    public static int deathByEnemyCount;

    // Per level: the kills that complete it, and the hostages whose death by an enemy fails it.
    public static readonly int[] enemyDeathCounts = { 1, 2, 2, 3, 2, 4, 3, 2, 3, 2 };
    public static readonly int[] deathByEnemyCounts = { 0, 0, 0, 0, 0, 0, 0, 1, 0, 2 };

    public static int totalLevels = enemyDeathCounts.Length;

    public static bool Is3rdPerson() {
        return isThirdPerson;
    }

    public static int EnemyDeathCount() {
        return enemyDeathCounts[currentLevel];
    }

    public static int DeathByEnemyCount() {
        return deathByEnemyCounts[currentLevel];
    }
}
