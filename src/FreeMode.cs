using UnityEngine;

/// <summary>
/// Free mode's endless waves: one enemy at each spawn point, and the next wave once none is left.
/// Too many escapes fail the level.
/// </summary>
public class FreeMode : MonoBehaviour {

    public GameObject enemyPrefab;
    public Transform[] spawnPoints;
    public int escapeEnemies;
    public int maxEscapeEnemies = 3;

    private int enemiesAlive;

    public void GenerateEnemies() {
        foreach (Transform point in spawnPoints) {
            GameObject enemy = Instantiate(enemyPrefab, point.position, point.rotation);
            enemy.transform.SetParent(transform);
            enemy.SetActive(true);
        }
        enemiesAlive = spawnPoints.Length;
    }

    public void EnemyDied() {
        enemiesAlive--;
        if (enemiesAlive == 0) {
            GenerateEnemies();
        }
    }

    public void IncrementEscapeEnemies() {
        escapeEnemies++;
    }

    public bool isGameFail() {
        return escapeEnemies >= maxEscapeEnemies;
    }
}
