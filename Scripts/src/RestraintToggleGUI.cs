using UnityEngine;

/// <summary>
/// The restraint toggle: opens and closes the restraints. When refused, the toggle goes back and
/// the reason is shown as a hint.
/// </summary>
public class RestraintToggleGUI : AbstractToggleGUI {

	public AbstractRestraintController restraintController;

	protected override void valueChange(bool newVal) {
		string refusal;
		if (!restraintController.setOpened(newVal, out refusal)) {
			setBackValWithoutEvent(!newVal);
			if (hintGUI != null) {
				hintGUI.showHint(refusal);
			}
		}
	}
}
