/*
 * Fires the gun: Update spends InputControl's one-shot fire flag or, for automatic weapons, fires
 * while the button is held once fireRate has passed. Fire spends a bullet, refills the magazine
 * from the reserve when it empties, reports the ammo, then raycasts along the main camera's view.
 * A hit on a DamageManager goes to the bullet-time handler first and takes direct damage only if
 * that handler declines.
 */
using UnityEngine;

/// <summary>
/// The selected gun: fires from the main camera's centre when InputControl asks, and hands each hit
/// to the DamageManager it meets, or to the bullet-time effect when that takes it.
/// </summary>
public class WeaponBehavior : MonoBehaviour {

    public delegate void WeaponEvent();
    public delegate void UpdateBulletsInMagzine(int bulletsLeft, int bulletsInMagzine);
    /// <summary>
    /// Returning true means the handler dealt with the hit itself, which skips the direct damage in
    /// Fire.
    /// </summary>
    public delegate bool BulletTime(WeaponBehavior weaponBehavior, RaycastHit hit, GameObject bulletPrefab, Transform bulletInitPos, float damageAmt, Vector3 directionArg, Vector3 playerPos, Transform myTransform, bool isPlayer, bool isExplosion);
    public static event WeaponEvent OnFirstShot;
    public static event WeaponEvent OnMeleeHit;
    public static event WeaponEvent OnOneShotMissed;
    public static event UpdateBulletsInMagzine OnUpdateBulletsInMagzine;
    public static event BulletTime BulletTimeEffect;

    [Tooltip("Keep firing every fireRate seconds while the fire button is held.")]
    public bool burstAndAuto;
    public float fireRate = 0.1f;
    public float damage = 100;
    public float range = 500;
    public int bulletsPerMagzine = 5;
    public int bulletsInMagzine = 5;
    public int bulletsLeft = 5;
    public GameObject bulletPrefab;

    private InputControl input;
    private Transform cameraTransform;
    private Transform playerTransform;
    private bool firstShotDone;
    private float fireTimer;

    void Start() {
        input = GetComponentInParent<InputControl>();
        playerTransform = input.transform;
        cameraTransform = Camera.main.transform;
    }

    void Update() {
        fireTimer -= Time.deltaTime;
        if (input.fireWeapon_now) {
            // Clearing the flag makes one press give one shot.
            input.fireWeapon_now = false;
            Fire();
        } else if (burstAndAuto && input.fireHold && fireTimer <= 0) {
            Fire();
        }
    }

    void Fire() {
        // With a positive bulletsPerMagzine the magazine is refilled the moment it empties, so it
        // stays at zero only once the reserve is spent too.
        if (bulletsInMagzine == 0) {
            return;
        }
        fireTimer = fireRate;
        bulletsInMagzine--;
        if (bulletsInMagzine == 0) {
            // With 5 per magazine and 12 in reserve, the refills give 5 (7 left), 5 (2 left), then
            // 2 (0 left); the next empty magazine stays at 0.
            bulletsInMagzine = System.Math.Min(bulletsPerMagzine, bulletsLeft);
            bulletsLeft -= bulletsInMagzine;
        }
        if (OnUpdateBulletsInMagzine != null) {
            OnUpdateBulletsInMagzine(bulletsLeft, bulletsInMagzine);
        }
        if (!firstShotDone) {
            firstShotDone = true;
            if (OnFirstShot != null) {
                OnFirstShot();
            }
        }

        RaycastHit hit;
        Vector3 direction = cameraTransform.forward;
        // A hit on something without a DamageManager counts as a miss, like hitting nothing.
        DamageManager target = Physics.Raycast(cameraTransform.position, direction, out hit, range) ? hit.collider.GetComponent<DamageManager>() : null;
        if (target) {
            // With several BulletTimeEffect subscribers, only the last one's return value decides.
            if (BulletTimeEffect == null || !BulletTimeEffect(this, hit, bulletPrefab, cameraTransform, damage, direction, playerTransform.position, transform, true, false)) {
                target.ApplyDamage(damage, direction, playerTransform.position, transform, true, false);
            }
        } else if (bulletsInMagzine == 0 && OnOneShotMissed != null) {
            OnOneShotMissed();
        }
    }
}
