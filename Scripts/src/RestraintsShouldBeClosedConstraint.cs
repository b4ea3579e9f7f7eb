/*
 * Reports a constraint while the assigned restraint controller is not closed, under a fixed
 * description key.
 */
using UnityEngine;

public class RestraintsShouldBeClosedConstraint : RideConstraint {
	public AbstractRestraintController restraintController;

	public override bool Applies() {
		return !restraintController.isClosed ();
	}
	
	public override string Description() {
		return "restraint_has_to_be_closed";
	}
}
