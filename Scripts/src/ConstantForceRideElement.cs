/*
 * Pushes along localAxis in local space with a force of currentRelativeValue times maxForce; a
 * value of 0.5 with maxForce 20 gives 10.
 */
using UnityEngine;

public class ConstantForceRideElement : AbstractControlableRideElement {

	public Vector3 localAxis;
	public float maxForce = 20f;

	private ConstantForce constantForce;

	void Start () {
		constantForce = gameObject.AddComponent<ConstantForce>();
	}

	protected override void doUpdate(){
		Vector3 force = localAxis * (currentRelativeValue * maxForce);
		constantForce.relativeForce = force;	
	}
}
