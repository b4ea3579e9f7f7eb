/*
 * In Awake, clones objectToDuplicate's hinge object once per target body, parents each clone under
 * its target, connects the clone's hinge to that body and passes the clone's transform to
 * cloneDamper.
 */
using UnityEngine;

public class GhostSpinDuplicateAndArrangeDynamics : MonoBehaviour {
    public HingeJoint objectToDuplicate;
    public Rigidbody[] duplicateTargets;
    public AssignClonesToHingeDamper cloneDamper;
   
    void Awake(){
        createDuplicatesAndAssign();
    }

    void createDuplicatesAndAssign(){
        foreach(Rigidbody target in duplicateTargets){
            HingeJoint newJoint = createDuplicate();
            // Parenting keeps the world pose, so the original's local values are copied next to
            // give the clone the same offset from its target.
            newJoint.transform.parent = target.transform;
            newJoint.transform.localPosition = objectToDuplicate.transform.localPosition;
            newJoint.transform.localRotation = objectToDuplicate.transform.localRotation;
            newJoint.transform.localScale = objectToDuplicate.transform.localScale;
            newJoint.connectedBody = target;


            cloneDamper.clonedInstances(new Transform[]{ newJoint.transform});
            // Clears any velocity so the clone starts at rest.
            newJoint.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }

    HingeJoint createDuplicate(){
        return Instantiate(objectToDuplicate);
    }
}
