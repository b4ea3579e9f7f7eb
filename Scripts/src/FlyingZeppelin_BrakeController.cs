/*
 * Turns a control value into braking for a hinge: only at exactly full brake (value 1) does it add
 * a FixedJoint to the hinge's body, lock the look-at's Z rotation and raise the spring damper.
 * Below full brake it removes the joint and restores the damper saved in Start. fixedJointActive
 * tracks the joint so it is added or removed only on transitions.
 */
using UnityEngine;

public class FlyingZeppelin_BrakeController : AbstractControlableRideElement {
    public LockableTransformLookAtTransform lockableTransformLookAt;
    public HingeJoint hingeJoint;
    
    JointSpring jointSpring;
    float initialDamping;
    bool fixedJointActive;

    void Start(){
        jointSpring = hingeJoint.spring;
        initialDamping = jointSpring.damper;
    }

    protected override void doUpdate(){
        
        bool enteredFullBrake = currentRelativeValue == 1;
        
        if(enteredFullBrake && !fixedJointActive){
            addFixedJoint();
            fixedJointActive = true;
        }else if(!enteredFullBrake && fixedJointActive){
            removeFixedJoint();
            fixedJointActive = false;
        } 

        lockableTransformLookAt.lockZRotation = enteredFullBrake;

        // Inside full brake currentRelativeValue is 1, so the Lerp yields float.MaxValue.
        jointSpring.damper = enteredFullBrake ? Mathf.Lerp(0, float.MaxValue, currentRelativeValue) : initialDamping;
        // spring is a struct copy, so the edited value must be written back.
        hingeJoint.spring = jointSpring;
    }

    void addFixedJoint(){
        var fixedJoint = hingeJoint.gameObject.AddComponent<FixedJoint>();
        fixedJoint.connectedBody = hingeJoint.connectedBody;
    }

    void removeFixedJoint(){
        var fixedJoint = hingeJoint.GetComponent<FixedJoint>();
        if(fixedJoint != null){
            Destroy(fixedJoint);
        }
    }
}
