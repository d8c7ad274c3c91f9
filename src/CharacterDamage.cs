/*
 * Counts down the hit points of a non-simple enemy. Only the first hit that brings them to zero or
 * below raises a hit-zone event, then OnEnemyDeath, and calls EnemyAI.Die.
 */
using UnityEngine;

/// <summary>
/// Hit points of an AI enemy. Its DamageManagers set the hit zone, then pass the damage here.
/// </summary>
public class CharacterDamage : MonoBehaviour {

    public delegate void CharacterEvent();
    public static event CharacterEvent ShowBodyShot;
    public static event CharacterEvent ShowHeadShot;
    public static event CharacterEvent OnEnemyDeath;
    public static event CharacterEvent OnFriendDeath;

    public float hitPoints = 100;

    private bool isHeadShot, isBodyShot, dead;

    public void SetVariables(bool isHeadShot, bool isBodyShot) {
        this.isHeadShot = isHeadShot;
        this.isBodyShot = isBodyShot;
    }

    /// <summary>
    /// Hits after death are ignored. For example, from 100 hit points, a 50 hit leaves 50, and a
    /// second 50 hit kills. The head flag is checked before the body flag.
    /// </summary>
    public void ApplyDamage(float damage, Vector3 attackDir, Vector3 attackerPos, Transform attacker, bool isPlayer, bool isExplosion, Rigidbody hitBody = null, float bodyForce = 0) {
        if (dead) {
            return;
        }
        hitPoints -= damage;
        if (hitPoints > 0) {
            return;
        }
        dead = true;
        if (isHeadShot && ShowHeadShot != null) {
            ShowHeadShot();
        } else if (isBodyShot && ShowBodyShot != null) {
            ShowBodyShot();
        }
        if (OnEnemyDeath != null) {
            OnEnemyDeath();
        }
        GetComponent<EnemyAI>().Die();
    }
}
