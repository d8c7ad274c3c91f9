/*
 * Turns accumulated yaw and pitch angles into a smoothed camera rotation each frame. Other
 * components, such as TouchScriptNavy, write rotationX and rotationY. Update clamps those angles
 * to the current level's limits, builds yaw and pitch quaternions relative to the starting
 * orientation and slerps the transform toward that target. Start reads the starting angles and
 * optional limits for SessionManager.currentLevel and locates the player's InputControl through
 * the main camera. Touch events relayed by TouchScriptNavy only toggle a moved flag.
 */
using UnityEngine;
using System;

public class SmoothMouseLook : MonoBehaviour {
	InputControl InputComponent;
	private GameObject playerObj;

	//Mouse
	public float rotationX = 0F;
	public float rotationY = 0F;
	[Tooltip("Mouse look sensitivity/camera move speed.")]
	public float sensitivity = 1f;
	[HideInInspector]public float sensitivityAmt = 4f;
	[HideInInspector]public Quaternion xQuaternion;
	[HideInInspector]public Quaternion yQuaternion;
	[HideInInspector]public float inputY;
	[HideInInspector]public float horizontalDelta;
	public float minimumX = -360F;
	public float maximumX = 360F;
	public float minimumY = -85F;
	public float maximumY = 85F;
	public Quaternion originalRotation;

	//CharacterController
	[HideInInspector]public Transform myTransform;

	//Recoil
	[HideInInspector]public float recoilX;
	[HideInInspector]public float recoilY;
	[HideInInspector]public bool dzAiming;

	[Tooltip("Reverse vertical input for mouselook.")]
	private bool invertVerticalLook = false;							// Reverse vertical input for mouselook.

	[HideInInspector]public bool thirdPerson = false;							// Is the player in thirdperson 
	[HideInInspector]public float playerMovedTime;

	[HideInInspector]public bool tpIdleCamRotate = false;
	[Tooltip("Smooth speed of camera angles for mouse look.")]
	public float smoothSpeed = 0.35F;							// Smooth speed of camera angles for mouse look.


	/// <summary>
	/// Start indexes this by SessionManager.currentLevel, so it needs an entry for every level that
	/// uses this camera.
	/// </summary>
	public XYValues[] startAngleRotations;

	[Serializable]
	public class XYValues
	{
		public int X;
		public int Y;
	}

	/// <summary>
	/// Optional per-level limits. When the array is non-empty it must also cover the current level,
	/// and its integer values replace the inspector limits.
	/// </summary>
	[SerializeField] public Constraint[] constraint;

	[Serializable]
	public class Constraint
	{
		public int minX;
		public int maxX;
		public int minY;
		public int maxY;
	}

	bool isTouchMoved;
	/// <summary>
	/// The touch events are static, so the handlers are removed on disable to keep a disabled or
	/// destroyed look component from being called.
	/// </summary>
	void OnDisable(){
		TouchScriptNavy.onTouchBeginEvent -= touchBegin;
		TouchScriptNavy.onTouchMovEvent -= touchmove;
		TouchScriptNavy.onTouchEndEvent -= touchend;
	}
	void OnEnable(){
		TouchScriptNavy.onTouchBeginEvent += touchBegin;
		TouchScriptNavy.onTouchMovEvent += touchmove;
		TouchScriptNavy.onTouchEndEvent += touchend;
	}
	void Start(){
		// Needs a main camera that carries CameraControl with playerObj assigned before this Start
		// runs.
		playerObj = Camera.main.transform.GetComponent<CameraControl>().playerObj;
		InputComponent = playerObj.GetComponent<InputControl>();
		if(GetComponent<Rigidbody>()){
			GetComponent<Rigidbody>().freezeRotation = true;
		}
		myTransform = transform;
		originalRotation = myTransform.localRotation;
		sensitivityAmt = sensitivity;
		if(GetComponent<Rigidbody>())
		{
			GetComponent<Rigidbody>().freezeRotation = true;
		}
		// The base orientation takes the main camera's current pitch and yaw with zero roll,
		// replacing the local rotation read above. The start angles below are then applied on top
		// of this base.
		originalRotation.eulerAngles = new Vector3(Camera.main.transform.eulerAngles.x, Camera.main.transform.eulerAngles.y, 0);
		rotationX = startAngleRotations[SessionManager.currentLevel].X;
		rotationY = startAngleRotations[SessionManager.currentLevel].Y;
		if(constraint != null && constraint.Length>0)
		{
			maximumX = constraint[SessionManager.currentLevel].maxX;
			minimumX = constraint[SessionManager.currentLevel].minX;
			maximumY = constraint[SessionManager.currentLevel].maxY;
			minimumY = constraint[SessionManager.currentLevel].minY;
		}
	}

	void Update () {
		// Skips paused frames. The timeScale check also keeps the division below from dividing by
		// zero.
		if(Time.timeScale > 0 && Time.smoothDeltaTime > 0){

			//	Restrict the rotation on the X-axis of the camera.
			rotationX = ClampAngle (rotationX, minimumX, maximumX);
			//	Restrict the rotation on the Y-axis of the camera.
			rotationY = ClampAngle (rotationY, minimumY, maximumY);

			inputY = rotationY;
			Quaternion xQuaternion = Quaternion.AngleAxis (rotationX, Vector3.up);
			Quaternion yQuaternion = Quaternion.AngleAxis(-rotationY, -Vector3.right);
			// smoothDeltaTime is scaled time, so dividing by timeScale removes the scaling. At 60
			// fps and timeScale 1, 0.35 × (1/60) × 60 = 0.35, so the camera covers 35% of the
			// remaining angle each frame.
			myTransform.rotation = Quaternion.Slerp (myTransform.rotation, originalRotation*xQuaternion*yQuaternion, smoothSpeed*Time.smoothDeltaTime*60/Time.timeScale);
		}
	}

	/// <summary>
	/// The C# remainder keeps the sign, so 370 gives 10 and -370 gives -10. The result is then
	/// clamped to min..max; for example, 100 with limits -85..85 gives 85.
	/// </summary>
	public static float ClampAngle (float angle, float min, float max) {
		angle = angle % 360;
		if ((angle >= -360F) && (angle <= 360F)) {
			if (angle < -360F) {
				angle += 360F;
			}
			if (angle > 360F) {
				angle -= 360F;
			}			
		}
		return Mathf.Clamp (angle, min, max);
	}

	void touchBegin( Vector2 touch){
	}

	void touchmove( Vector2 touch){
		// Set while a drag moves and cleared when it ends.
		isTouchMoved = true;
	}

	void touchend( Vector2 touch){
		isTouchMoved = false;
	}
}
