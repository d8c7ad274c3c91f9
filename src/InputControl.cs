/*
 * Holds the flags the on-screen controls set for the player. Zoom toggles FPSPlayer.zoomed and
 * reports the new state, and fire sets press and hold flags.
 */
using System;
using UnityEngine;

/// <summary>
/// The player's input state, set by the on-screen buttons through GamePlayManager.
/// </summary>
public class InputControl : MonoBehaviour {

    public delegate void SetZoomSlider(bool val);
    public delegate void SetStateImage(int state);
    public static event SetZoomSlider OnSetZoomSlider;
    public static event SetStateImage OnSetStateImage;

    public int currentWeapon;
    public JoystickValue joystickValue = new JoystickValue();
    [HideInInspector] public bool fireWeapon_now;
    [HideInInspector] public bool fireHold;
    [HideInInspector] public bool meleePress;

    [Serializable]
    public class JoystickValue {
        public bool joystickUp;
    }

    /// <summary>
    /// Each call flips the state, so two calls return to unzoomed. FPSPlayer must be on the same
    /// object.
    /// </summary>
    public void zoomWeapon() {
        FPSPlayer player = GetComponent<FPSPlayer>();
        player.zoomed = !player.zoomed;
        if (OnSetZoomSlider != null) {
            OnSetZoomSlider(player.zoomed);
        }
    }

    /// <summary>
    /// "down" sets both flags, "up" clears only fireHold, and any other string changes nothing.
    /// Nothing here clears fireWeapon_now.
    /// </summary>
    public void fireWeapon(string str) {
        if (str == "down") {
            fireWeapon_now = true;
            fireHold = true;
        } else if (str == "up") {
            fireHold = false;
        }
    }
}
