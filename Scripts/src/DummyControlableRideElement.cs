/*
 * Controllable ride element whose update hook leaves its transform untouched.
 */
using UnityEngine;

public class DummyControlableRideElement : AbstractControlableRideElement {

	protected override void doUpdate() {
	}
}
