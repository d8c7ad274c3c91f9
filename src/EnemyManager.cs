/*
 * Handles the death of a simple character by listening to the static DamageManager.OnHitted while
 * enabled. Hits meant for other characters are ignored. On its first death it raises a zone event,
 * then OnPublicDeath for an innocent or OnEnemyDeath for a criminal.
 */
using UnityEngine;

/// <summary>
/// A simple character: a criminal or an innocent that one hit kills. Its DamageManagers are
/// isSimpleEnemy with parent_ set to it, and the level's waypoint events call its public methods.
/// </summary>
public class EnemyManager : MonoBehaviour {

    public delegate void EnemyEvent();
    public static event EnemyEvent ShowBodyShot;
    public static event EnemyEvent ShowHeadShot;
    public static event EnemyEvent OnEnemyDeath;
    public static event EnemyEvent OnPublicDeath;
    public static event EnemyEvent OnEnemyDeathByEnemy;
    public static event EnemyEvent OnAlertHostage;
    public static event EnemyEvent OnAlertHostageVillan;

    [Tooltip("An innocent fails the level when the player kills it.")]
    public bool isInnocent;

    private bool dead;

    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable means inactive characters don't react
    /// to hits.
    /// </summary>
    void OnEnable() {
        DamageManager.OnHitted += DamageManager_Hitted;
    }

    void OnDisable() {
        DamageManager.OnHitted -= DamageManager_Hitted;
    }

    void DamageManager_Hitted(Transform parent_, bool isHeadShot, bool isBodyShot, Vector3 attackDir, Vector3 attackerPos) {
        // Every enabled EnemyManager hears every hit, so parent_ picks the one that was hit. Die
        // runs only after that match.
        if (parent_ != transform || !Die()) {
            return;
        }
        if (isHeadShot && ShowHeadShot != null) {
            ShowHeadShot();
        } else if (isBodyShot && ShowBodyShot != null) {
            ShowBodyShot();
        }
        if (isInnocent) {
            if (OnPublicDeath != null) {
                OnPublicDeath();
            }
        } else if (OnEnemyDeath != null) {
            OnEnemyDeath();
        }
    }

    /// <summary>
    /// Returns true only on the first call, so repeated hits or later kills raise no further
    /// events.
    /// </summary>
    bool Die() {
        if (dead) {
            return false;
        }
        dead = true;
        GetComponent<EnemyAI>().Die();
        return true;
    }

    /// <summary>
    /// A kill by an enemy raises OnEnemyDeathByEnemy instead of the zone and player-kill events.
    /// </summary>
    public void KilledByEnemy() {
        if (Die() && OnEnemyDeathByEnemy != null) {
            OnEnemyDeathByEnemy();
        }
    }

    public void AlertHostage() {
        if (OnAlertHostage != null) {
            OnAlertHostage();
        }
    }

    public void AlertVillain() {
        if (OnAlertHostageVillan != null) {
            OnAlertHostageVillan();
        }
    }
}
