// Stands in for the SWS waypoint asset: only the pause that the game calls. The example's scene
// gives no paths, so a mover only keeps whether it is paused.
using System.Collections;
using UnityEngine;

namespace SWS;

public class splineMove : MonoBehaviour {
    public bool paused;

    public void Pause(float seconds = 0) {
        paused = true;
        if (seconds > 0) {
            StartCoroutine(Resume(seconds));
        }
    }

    IEnumerator Resume(float seconds) {
        yield return new WaitForSeconds(seconds);
        paused = false;
    }
}
