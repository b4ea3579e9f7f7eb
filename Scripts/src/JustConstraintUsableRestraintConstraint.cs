/*
 * Hands the check to the constraint mapped to a currently usable restraint controller, and copies
 * that constraint's description so Description reports the last delegated check.
 */
using UnityEngine;

public class JustConstraintUsableRestraintConstraint : RideConstraint {

	public RestraintControllerToConstraintMapping[] mapping;
	public MultipleIndependentRestraintsController restraintControllerThatTellsWhatIsUsable;


	/// <summary>
	/// Stays null until Applies first finds a mapped controller; after that it keeps the last
	/// match's text.
	/// </summary>
	string description;

	protected void Start() {
		base.Start ();
		// Falls back to whichever scene instance the search finds when none is assigned.
		if (restraintControllerThatTellsWhatIsUsable == null) {
			restraintControllerThatTellsWhatIsUsable = FindObjectOfType<MultipleIndependentRestraintsController> ();
		}
	}

	public override bool Applies() {
		AbstractRestraintController[] currentControllers = restraintControllerThatTellsWhatIsUsable.getCurrentRestraintsThatCanBeUsed ();
		// Controllers are scanned in the order returned; the first one with a mapping entry
		// decides the result, even when its constraint does not apply.
		foreach (AbstractRestraintController currentController in currentControllers) {
			foreach (RestraintControllerToConstraintMapping mapEntry in mapping) {
				if (currentController == mapEntry.restraintController) {
					description = mapEntry.relatedConstraint.Description ();
					return mapEntry.relatedConstraint.Applies ();
				}
			}
		}
		// No usable controller has a mapping entry, so nothing applies and the description is left
		// unchanged.
		return false;
	}
	
	public override string Description() {
		return description;
	}

	[System.Serializable]
	public struct RestraintControllerToConstraintMapping {
		public AbstractRestraintController restraintController;
		public RideConstraint relatedConstraint;
	}
}
