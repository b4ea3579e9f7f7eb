/*
 * In Awake, clones firstArm 15 times under the same parent and wires every arm, the first
 * included, into the scene's seated-model, nav-mesh obstacle and hinge damping lists. Look-at
 * targets form a chain, each arm's plane and gondola pointing at the previous arm's, tracked
 * through lastPlaneLookAt and lastLookAtGondola. Each hinge is briefly locked by a coroutine after
 * spawning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Schlittenfahrt_ArmSpawn : MonoBehaviour {
   

    [SerializeField] Transform firstArm;
    [SerializeField] DeactivateNashMeshObstaclesWhenConstraint obstacleDeactivator;

    LockableTransformLookAtTransform lastPlaneLookAt; 
    TransformLookAtTransform lastLookAtGondola;
    FRS3_PeopleInRidePlacing peoplePlacing;

    void Awake(){
        peoplePlacing = FindObjectOfType<FRS3_PeopleInRidePlacing>();
        lastPlaneLookAt = firstArm.GetComponentInChildren<LockableTransformLookAtTransform>();
        lastLookAtGondola = firstArm.GetComponentInChildren<TransformLookAtTransform>();

        spawnArms();
        // Runs after the loop, so the first arm points at arm 15 and the chain closes into a ring.
        adjustArm(firstArm);
    }

    void spawnArms(){
        // Indices 1 to 15; index 0 is firstArm itself.
        for(int i = 1; i < 16; i++){
            spawnArm(i);
        }
    }

    void spawnArm(int i){
        Transform arm = Instantiate(firstArm);
        arm.name = "Arm " + i;
        arm.SetParent(firstArm.parent, false);
        adjustAnimationElement(arm, i);
        adjustArm(arm);
    }

    void adjustArm(Transform arm){
        adjustLookAtForArm(arm);
        activatePersons(arm);
        addNavMeshObstacle(arm);
        adjustDamping(arm);
        StartCoroutine(workaroundForPhysicsGoingLoose(arm));
    }

    void adjustAnimationElement(Transform arm, int i){
        var animationElement = arm.GetComponentInChildren<AnimationRideElement>();
        // Staggers the clones: arm i gets loopDelay i, while the first arm keeps its own value.
        animationElement.loopDelay = i;
    }

    void activatePersons(Transform arm){
        SkinnedMeshRenderer[] models = arm.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach(SkinnedMeshRenderer needActivation in models){
            peoplePlacing.seatedModels.Add(needActivation);
        }
    }

    void addNavMeshObstacle(Transform arm){
        obstacleDeactivator.obstacles.Add(arm.GetComponentInChildren<NavMeshObstacle>());
    }

    void adjustDamping(Transform arm){
        var hingeDampener = FindObjectOfType<DampenHingesWhenMotorStandby>();
        var hinge = arm.GetComponentInChildren<HingeJoint>();    
        hingeDampener.hinges.Add(hinge);
    }

    /// <summary>
    /// Pins the hinge at zero angle with min = max = 0 for one second plus a physics step, then
    /// restores the saved limits and useLimits.
    /// </summary>
    IEnumerator workaroundForPhysicsGoingLoose(Transform arm){
        var hinge = arm.GetComponentInChildren<HingeJoint>();
        var limitsOld = hinge.limits;
        var useLimitsOld = hinge.useLimits;
        var limits = hinge.limits;
        limits.min =  limits.max = 0;
        hinge.useLimits = true;
        hinge.limits = limits;
        yield return new WaitForSeconds(1);
        yield return new WaitForFixedUpdate();
        hinge.useLimits = useLimitsOld;
        hinge.limits = limitsOld;
    }

    void adjustLookAtForArm(Transform arm){
        var planeLookAt = arm.GetComponentInChildren<LockableTransformLookAtTransform>();
        // The plane looks at the parent of the previous arm's plane look-at; the gondola looks at
        // the Rigidbody under the previous gondola look-at.
        planeLookAt.target = lastPlaneLookAt.transform.parent;

        var gondolaLookAt = arm.GetComponentInChildren<TransformLookAtTransform>();
        gondolaLookAt.target = lastLookAtGondola.GetComponentInChildren<Rigidbody>().transform;
        gondolaLookAt.force();

        lastPlaneLookAt = planeLookAt;
        lastLookAtGondola = gondolaLookAt;
    }
}
