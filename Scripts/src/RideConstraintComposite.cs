/*
 * OR-combines a list of constraints: Applies stops at the first one that applies and remembers it,
 * so Description can report that constraint's text unless an override is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class RideConstraintComposite : RideConstraint {

	public List<RideConstraint> listOfConstraints;
	protected RideConstraint constraintThatApplied;
	public string descriptionOverride = string.Empty;

	public override bool Applies() {
		// Reset on each call so a match from an earlier call never supplies the description.
		constraintThatApplied = null;
		if (listOfConstraints != null) {
			foreach (RideConstraint constraint in listOfConstraints) {
				if (constraint.Applies ()) {
					constraintThatApplied = constraint;
					return true;
				}
			}
		}
		return false;
	}

	public override string Description() {
		if (descriptionOverride != string.Empty) {
			return descriptionOverride;
		}
		if (constraintThatApplied == null) {
			return string.Empty;
		}
		return constraintThatApplied.Description ();
	}
}
