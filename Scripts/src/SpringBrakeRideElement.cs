/*
 * Also lerps spring stiffness along with the damper; with initialSpring 0, a value of 0.5 gives
 * 50.
 */
using UnityEngine;

public class SpringBrakeRideElement : BrakeRideElement {

	public float initialSpring;
	public float springWhenBrakeOn = 100;

	protected override JointSpring adjustSpring(JointSpring spring){
		spring.spring = Mathf.Lerp(initialSpring, springWhenBrakeOn, currentRelativeValue);
		return spring;
	}
}
