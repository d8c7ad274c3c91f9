/*
 * Rebroadcasts the EventSystem drag callbacks of the object it sits on as three static events
 * carrying the pointer's screen position, so listeners can follow a drag without holding a
 * reference to this component.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GSFPSTouchesHandler : EventTrigger {
	public delegate void TouchDelegate( Vector2 touch );
	public static event TouchDelegate onTouchBeginEvent;
	public static event TouchDelegate onTouchMovEvent;
	public static event TouchDelegate onTouchEndEvent;

	public override void OnBeginDrag(PointerEventData data) {
		if( onTouchBeginEvent != null )
			onTouchBeginEvent( data.position );
	}

	public override void OnDrag(PointerEventData data) {
		if( onTouchMovEvent != null )
			onTouchMovEvent( data.position );
	}

	public override void OnEndDrag(PointerEventData data) {
		if( onTouchEndEvent != null )
			onTouchEndEvent( data.position );
	}
}
