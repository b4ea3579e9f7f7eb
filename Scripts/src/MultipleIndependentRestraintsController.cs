using UnityEngine;
using System.Linq;

/// <summary>
/// One restraint controller a gondola; requests go to the gondolas whose restraints can be used
/// right now.
/// </summary>
public class MultipleIndependentRestraintsController : AbstractRestraintController {

	public AbstractRestraintController[] restraintControllers;
	private bool opened;

	public AbstractRestraintController[] getCurrentRestraintsThatCanBeUsed() {
		return restraintControllers.Where(r => r.canBeUsed()).ToArray();
	}

	public override bool isOpened() {
		return opened;
	}

	public override bool canBeUsed() {
		return getCurrentRestraintsThatCanBeUsed().Length > 0;
	}

	public override bool setOpened(bool open, out string refusal) {
		refusal = null;
		AbstractRestraintController[] usable = getCurrentRestraintsThatCanBeUsed();
		if (usable.Length == 0) {
			// Nothing can be used: refused, with the reason of a gondola that refuses.
			foreach (AbstractRestraintController r in restraintControllers) {
				if (!r.setOpened(open, out refusal)) {
					break;
				}
			}
			return false;
		}
		foreach (AbstractRestraintController r in usable) {
			string ignored;
			r.setOpened(open, out ignored);
		}
		if (open != opened) {
			opened = open;
			raiseOpenedOrClosing(open);
		}
		return true;
	}
}
