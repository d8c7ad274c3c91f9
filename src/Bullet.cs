using UnityEngine;

/// <summary>
/// The bullet-time bullet: flies to the hit point in slow motion with its camera, delivers the
/// stored hit there, then hands the camera back to GamePlayManager and destroys itself.
/// </summary>
public class Bullet : MonoBehaviour {

    public delegate void TimeScaleNormal();
    public delegate void EnableGamePlay(GameObject cam);
    public static event TimeScaleNormal OnTimeScaleNormal;
    public static event EnableGamePlay OnEnableGamePlay;

    [HideInInspector] public float damageAmt;
    [HideInInspector] public Vector3 directionArg;
    [HideInInspector] public Vector3 playerPos;
    [HideInInspector] public Transform myTransform;
    [HideInInspector] public bool isPlayer;
    [HideInInspector] public bool isExplosion;

    public Camera bulletCamera;
    public float speed = 50;
    public float slowTimeScale = 0.2f;

    private RaycastHit target;

    public void setTargetObject(RaycastHit hit) {
        target = hit;
    }

    void Start() {
        Time.timeScale = slowTimeScale;
    }

    void Update() {
        transform.position = Vector3.MoveTowards(transform.position, target.point, speed * Time.deltaTime);
        if ((transform.position - target.point).magnitude > 0) {
            return;
        }
        target.collider.GetComponent<DamageManager>().ApplyDamage(damageAmt, directionArg, playerPos, myTransform, isPlayer, isExplosion);
        bulletCamera.transform.SetParent(null);
        if (OnEnableGamePlay != null) {
            OnEnableGamePlay(bulletCamera.gameObject);
        }
        if (OnTimeScaleNormal != null) {
            OnTimeScaleNormal();
        }
        Destroy(gameObject);
    }
}
