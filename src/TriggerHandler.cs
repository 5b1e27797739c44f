/*
 * Routes pointer events on this object to the nearest parent SlideshowController. A press pauses
 * auto-advance and records the start x, a drag moves the content, and a release resumes.
 */
using UnityEngine.EventSystems;

public class TriggerHandler : EventTrigger {
	#region    Override Event Trigger
	public override void OnPointerDown (PointerEventData data)
	{
		GetComponentInParent<SlideshowController> ().ChangeState (true);
		GetComponentInParent<SlideshowController> ().SetStartingDrag (data.position.x);
	}
	public override void OnPointerUp (PointerEventData data)
	{
		GetComponentInParent<SlideshowController> ().ChangeState (false);
	}
	public override void OnDrag (PointerEventData data)
	{
		GetComponentInParent<SlideshowController> ().UpdateContentPosition (data.position.x);
	}
	#endregion
}
