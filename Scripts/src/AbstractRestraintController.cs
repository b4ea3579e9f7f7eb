using UnityEngine;

/// <summary>
/// Opens and closes a ride's restraints. A request can be refused, and then says why.
/// </summary>
public abstract class AbstractRestraintController : MonoBehaviour {

	public event System.Action OnRestraintsOpened;
	public event System.Action OnRestraintsClosing;

	public abstract bool isOpened();

	public bool isClosed() {
		return !isOpened();
	}

	/// <summary>
	/// Whether a request could be carried out right now.
	/// </summary>
	public abstract bool canBeUsed();

	/// <summary>
	/// Opens or closes the restraints; false when refused, with the reason in refusal.
	/// </summary>
	public abstract bool setOpened(bool open, out string refusal);

	protected void raiseOpenedOrClosing(bool opened) {
		System.Action handler = opened ? OnRestraintsOpened : OnRestraintsClosing;
		if (handler != null) {
			handler();
		}
	}
}
