/*
 * On Start, moves every HingeJoint found under hingeJointSearchArea, the area itself included, up
 * beside it under its parent.
 */
using UnityEngine;

public class HingeJointReparentHelper : MonoBehaviour {
    public Transform hingeJointSearchArea;
  	void Start () {
	    outlayAllHinges();
	}
    

    void outlayAllHinges(){
        HingeJoint[] foundJoints = hingeJointSearchArea.GetComponentsInChildren<HingeJoint>();
        foreach(HingeJoint joint in foundJoints){
            joint.transform.parent = hingeJointSearchArea.parent;
        }
    }
}
