/*
 * Tracks the player's hit points and reports each new value. The first drop to zero or below
 * raises OnPlayerDeath once. For example, from 100 with EnemyAI's default 25 damage, the fourth
 * hit kills.
 */
using UnityEngine;

public class FPSPlayer : MonoBehaviour {

    public delegate void UpdateHealthBar(float hitPoints);
    public delegate void PlayerDeath();
    public static event UpdateHealthBar OnUpdateHealthBar;
    public static event PlayerDeath OnPlayerDeath;

    public float hitPoints = 100;
    public bool zoomed;
    [HideInInspector] public bool invulnerable;
    [HideInInspector] public WeaponBehavior WeaponBehaviorComponent;

    private bool dead;

    public void ApplyDamage(float damage) {
        if (invulnerable || dead) {
            return;
        }
        hitPoints -= damage;
        if (OnUpdateHealthBar != null) {
            OnUpdateHealthBar(hitPoints);
        }
        if (hitPoints <= 0) {
            dead = true;
            if (OnPlayerDeath != null) {
                OnPlayerDeath();
            }
        }
    }
}
