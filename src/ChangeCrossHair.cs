using UnityEngine;

/// <summary>
/// Watches the centre ray of the camera it sits on and reports when it turns onto or off a target.
/// </summary>
public class ChangeCrossHair : MonoBehaviour {

    public delegate void CrossHairImage(int weapon, bool isTarget);
    public static event CrossHairImage OnChangeCrossHair;

    public float range = 500;

    private InputControl inputControl;
    private int shownWeapon = -1;
    private bool shownTarget;

    void Start() {
        inputControl = GetComponent<CameraControl>().playerObj.GetComponent<InputControl>();
    }

    void Update() {
        RaycastHit hit;
        bool isTarget = Physics.Raycast(transform.position, transform.forward, out hit, range) && hit.collider.tag == "Flesh";
        if (isTarget != shownTarget || inputControl.currentWeapon != shownWeapon) {
            shownTarget = isTarget;
            shownWeapon = inputControl.currentWeapon;
            if (OnChangeCrossHair != null) {
                OnChangeCrossHair(shownWeapon, shownTarget);
            }
        }
    }
}
