using UnityEngine;

/// <summary>
/// Opens and closes at once unless its constraint applies; then it refuses with the constraint's
/// description.
/// </summary>
public class ConstrainedRestraintController : AbstractRestraintController {

	public RideConstraint constraint;
	public bool opened;

	public override bool isOpened() {
		return opened;
	}

	public override bool canBeUsed() {
		return constraint == null || !constraint.Applies();
	}

	public override bool setOpened(bool open, out string refusal) {
		refusal = null;
		if (open == opened) {
			return true;
		}
		if (!canBeUsed()) {
			refusal = constraint.Description();
			return false;
		}
		opened = open;
		raiseOpenedOrClosing(open);
		return true;
	}
}
