/*
 * Handles the clonedInstances message by adding each clone's HingeJoint to the damper's hinges
 * list, which is rebuilt as a grown copy for every clone.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssignClonesToHingeDamper : MonoBehaviour {

	public DampenHingesWhenMotorStandby damper;

	public void clonedInstances(Transform[] instances){
		
		foreach (Transform t in instances) {
			HingeJoint joint = t.GetComponent<HingeJoint>();

			List<HingeJoint> newHingeJoints = new List<HingeJoint>(damper.hinges);
			newHingeJoints.Add(joint);

			damper.hinges = newHingeJoints;
		}
	}




}
