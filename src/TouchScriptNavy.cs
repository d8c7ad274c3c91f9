/*
 * Converts drag positions from GSFPSTouchesHandler into look angles on the SmoothMouseLook on the
 * same object, and relays each touch stage through its own static events. A drag divisor sets how
 * many pixels turn the view one degree. The divisor is larger while zoomed, and a slider can
 * retune it.
 */
using UnityEngine;

public class TouchScriptNavy : MonoBehaviour {
	public delegate void TouchDelegate( Vector2 touch );
	public static event TouchDelegate onTouchBeginEvent;
	public static event TouchDelegate onTouchMovEvent;
	public static event TouchDelegate onTouchEndEvent;
	
	FPSPlayer FPSPlayerComponent;
	SmoothMouseLook smoothMouseLook;
	public InputControl inputControl;
	public float ZoomedTouchDrag = 50;
	public float UnZoomedTouchDrag = 5;
	/// <summary>
	/// Captured in Start as the upper end of the slider range, so updateTouchDragWithSlider relies
	/// on Start having run.
	/// </summary>
	float defaultZoomedTouchDrag;
	public float sx;
	public float sy;
	public float rotationX;
	public float rotationY;
	RaycastHit hit;

	void Start(){
		smoothMouseLook = transform.GetComponent<SmoothMouseLook>();
		FPSPlayerComponent = inputControl.GetComponent<FPSPlayer>();
		defaultZoomedTouchDrag = ZoomedTouchDrag;
	}

	void OnDisable(){
		GSFPSTouchesHandler.onTouchBeginEvent -= OnTouchDown;
		GSFPSTouchesHandler.onTouchMovEvent -= OnTouchMoved;
		GSFPSTouchesHandler.onTouchEndEvent -= OnTouchUp;
	}
	void OnEnable(){
		GSFPSTouchesHandler.onTouchBeginEvent += OnTouchDown;
		GSFPSTouchesHandler.onTouchMovEvent += OnTouchMoved;
		GSFPSTouchesHandler.onTouchEndEvent += OnTouchUp;
	}

	void OnTouchDown( Vector2 touch ){
		if( onTouchBeginEvent != null )onTouchBeginEvent( touch );
		sx = touch.x;
		sy = touch.y;
	}
	
	void OnTouchMoved( Vector2 touch ){
		// sx and sy still hold the previous position here, so they become the pixel delta since
		// the last event.
		sx = touch.x - sx;
		sy = touch.y - sy;
		if( onTouchMovEvent != null )
			onTouchMovEvent( touch );
		// For example, a 20-pixel move to the right adds 20/5 = 4 degrees of yaw when unzoomed,
		// but only 20/50 = 0.4 when zoomed. Upward movement lowers rotationY.
		if(FPSPlayerComponent.zoomed)
		{
			smoothMouseLook.rotationX = smoothMouseLook.rotationX+sx / ZoomedTouchDrag;
			smoothMouseLook.rotationY = smoothMouseLook.rotationY - sy / ZoomedTouchDrag;
		}
		else
		{
			smoothMouseLook.rotationX = smoothMouseLook.rotationX+sx / UnZoomedTouchDrag;
			smoothMouseLook.rotationY = smoothMouseLook.rotationY - sy / UnZoomedTouchDrag;
		}
		// Stores the current position as the reference for the next move.
		sx = touch.x;
		sy = touch.y;
	}
	
	void OnTouchUp( Vector2 touch ){
		if( onTouchEndEvent != null )
			onTouchEndEvent( touch );
	}

	public void updateTouchDragWithSlider(float sliderValue)
	{
		// A slider value of 0 gives the unzoomed divisor and 1 gives the original zoomed one. With
		// the defaults, 0.5 gives 5 + 45 × 0.5 = 27.5.
		float dragDelta = defaultZoomedTouchDrag-UnZoomedTouchDrag;
		ZoomedTouchDrag = UnZoomedTouchDrag+(dragDelta*sliderValue); 
	}
}
