/*
 * Slides the element in a straight line from start to end as currentRelativeValue goes from 0 to
 * 1.
 */
using UnityEngine;

public class LiftRideElement : AbstractControlableRideElement {
	
	public Transform start;
	public Transform end;
	
	protected override void doUpdate() {
		myTransform.position = Vector3.Lerp (start.position,end.position,currentRelativeValue);
	}
}
