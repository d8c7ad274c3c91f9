using UnityEngine;

/// <summary>
/// Plays a character's clips and, once alerted to shoot, hits the player every fireRate seconds
/// until it dies. A dead character can no longer be hit.
/// </summary>
public class EnemyAI : MonoBehaviour {

    public string idleClip = "idle";
    public string alertClip = "alert";
    public float damage = 25;
    public float fireRate = 3;

    private string currentClip;
    private bool isShooting;
    private float shotTimer;
    private FPSPlayer player;

    void Start() {
        player = Camera.main.GetComponent<CameraControl>().playerObj.GetComponent<FPSPlayer>();
        if (currentClip == null) {
            PlayClip(idleClip);
        }
    }

    void Update() {
        if (isShooting) {
            shotTimer -= Time.deltaTime;
            if (shotTimer <= 0) {
                shotTimer = fireRate;
                player.ApplyDamage(damage);
            }
        }
    }

    void PlayClip(string clip) {
        currentClip = clip;
        GetComponent<Animation>().Play(clip);
    }

    public void Alert(bool shoot) {
        PlayClip(alertClip);
        isShooting = shoot;
        shotTimer = fireRate;
    }

    public void Die() {
        enabled = false;
        PlayClip("die");
        foreach (Collider part in GetComponentsInChildren<Collider>()) {
            Destroy(part);
        }
    }

    public string GetCurrentAnimationName() {
        return currentClip;
    }
}
