using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// While enabled and the motor stands at 0, the hinges' springs get standbyDamper; otherwise their
/// own damper comes back.
/// </summary>
public class DampenHingesWhenMotorStandby : MonoBehaviour {

	public List<HingeJoint> hinges;
	public AbstractControlableRideElement motor;
	public float standbyDamper = 100f;

	private Dictionary<HingeJoint, float> ownDampers = new Dictionary<HingeJoint, float>();

	void LateUpdate() {
		applyDamper(motor != null && Mathf.Approximately(motor.currentRelativeValue, 0));
	}

	void OnDisable() {
		applyDamper(false);
	}

	private void applyDamper(bool standby) {
		foreach (HingeJoint h in hinges) {
			if (h == null) {
				continue;
			}
			if (!ownDampers.ContainsKey(h)) {
				ownDampers[h] = h.spring.damper;
			}
			JointSpring s = h.spring;
			s.damper = standby ? standbyDamper : ownDampers[h];
			h.spring = s;
		}
	}
}
