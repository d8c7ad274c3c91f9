using UnityEngine;

/// <summary>
/// One level's characters: the enemies that shoot back once alerted, the hostage and its villain,
/// the enemies hidden until criminals escape, and the blast effect.
/// </summary>
public class LevelController : MonoBehaviour {

    public EnemyAI[] enemies;
    public EnemyAI hostage;
    public EnemyAI villain;
    public GameObject hiddenEnemies;
    public GameObject blastEffect;

    public void AlertEnemies() {
        foreach (EnemyAI enemy in enemies) {
            enemy.Alert(true);
        }
    }

    public void SlowDown(float factor) {
        foreach (EnemyAI character in GetComponentsInChildren<EnemyAI>()) {
            character.GetComponent<Animation>()[character.GetCurrentAnimationName()].speed = factor;
        }
    }

    public void AlertHostage() {
        hostage.Alert(false);
    }

    public void AlertEnemy() {
        villain.Alert(false);
    }

    public void TurnOnEnemies() {
        hiddenEnemies.SetActive(true);
    }

    public void Blast() {
        blastEffect.SetActive(true);
    }
}
