/*
 * On start, shows only weapons[firstWeapon], hides the others and hands that weapon to FPSPlayer.
 */
using UnityEngine;

public class PlayerWeapons : MonoBehaviour {

    public int firstWeapon;
    public WeaponBehavior[] weapons;

    void Start() {
        for (int i = 0; i < weapons.Length; i++) {
            weapons[i].gameObject.SetActive(i == firstWeapon);
        }
        GetComponent<FPSPlayer>().WeaponBehaviorComponent = weapons[firstWeapon];
    }
}
