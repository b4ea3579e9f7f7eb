using UnityEngine;

public class GhostSpinDuplicateAndArrangeDynamics : MonoBehaviour {
    public HingeJoint objectToDuplicate;
    public Rigidbody[] duplicateTargets;
    public AssignClonesToHingeDamper cloneDamper;
   
    void Awake(){
        createDuplicatesAndAssign();
    }

    void createDuplicatesAndAssign(){
        // One hinge clone per target, each connected to the Rigidbody it is parented under.
        foreach(Rigidbody target in duplicateTargets){
            HingeJoint newJointStuff = createDuplicate();
            newJointStuff.transform.parent = target.transform;
            // Copies the source's local pose, so every clone sits in the same place relative to
            // its own target.
            newJointStuff.transform.localPosition = objectToDuplicate.transform.localPosition;
            newJointStuff.transform.localRotation = objectToDuplicate.transform.localRotation;
            newJointStuff.transform.localScale = objectToDuplicate.transform.localScale;
            newJointStuff.connectedBody = target;


            cloneDamper.clonedInstances(new Transform[]{ newJointStuff.transform});
            // Clears any velocity so each clone starts at rest; needs a Rigidbody on the clone.
            newJointStuff.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }

    HingeJoint createDuplicate(){
        return Instantiate(objectToDuplicate);
    }
}
