/*
 * Applies only when every listed constraint applies; all are evaluated without short-circuit, and
 * the last one that applies supplies the description even when the result is false.
 */
using UnityEngine;

public class RideConstraintCompositeAND : RideConstraintComposite {
	
	
	public override bool Applies() {
		var resAND = true;
		constraintThatApplied = null;
		// A null or empty list leaves resAND true.
		if (listOfConstraints != null) {
			foreach (RideConstraint constraint in listOfConstraints) {
				var constraintApplies = constraint.Applies ();
				resAND &= constraintApplies;
				if(constraintApplies) constraintThatApplied = constraint;
			}
		}
		return resAND;
	}
}
