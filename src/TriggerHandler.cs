/*
 * Routes pointer events on this object to the nearest parent SlideshowTypeA. A press pauses
 * auto-advance and records the start x, a drag moves the content, and a release resumes.
 */
using UnityEngine.EventSystems;

public class TriggerHandler : EventTrigger {
	#region    Override Event Trigger
	public override void OnPointerDown (PointerEventData data)
	{
		GetComponentInParent<SlideshowTypeA> ().ChangeState (true);
		GetComponentInParent<SlideshowTypeA> ().SetStartingDrag (data.position.x);
	}
	public override void OnPointerUp (PointerEventData data)
	{
		GetComponentInParent<SlideshowTypeA> ().ChangeState (false);
	}
	public override void OnDrag (PointerEventData data)
	{
		GetComponentInParent<SlideshowTypeA> ().UpdateContentPosition (data.position.x);
	}
	#endregion
}
