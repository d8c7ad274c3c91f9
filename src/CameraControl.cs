/*
 * Links the camera to the player object that EnemyAI and ChangeCrossHair follow.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {

    public GameObject playerObj;
}
