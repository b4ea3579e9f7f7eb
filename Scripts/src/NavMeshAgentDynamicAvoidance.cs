/*
 * Every fixedCheckStepSeconds, casts a ray forward over checkDistance against the named layers,
 * and on a hit stops the NavMeshAgent from steering rotation and turns the object 90 degrees about
 * the up axis.
 */
using UnityEngine;
using System.Collections;

public class NavMeshAgentDynamicAvoidance : MonoBehaviour {

	public string[] layersToCheck;
	public float checkDistance = 2f;
	public float fixedCheckStepSeconds;

	private Transform myTransform;
	private NavMeshAgent agent;

	void Start() {
		myTransform = transform;
		agent = GetComponent<NavMeshAgent>();
		layerMask = LayerMask.GetMask(layersToCheck);
		StartCoroutine(checkStep());
	}

	private int layerMask;

	private IEnumerator checkStep(){
		// One WaitForSeconds instance is reused for every step.
		var step = new WaitForSeconds(fixedCheckStepSeconds);
		while (true){
			yield return step;
			Vector3 myPos = myTransform.position;
			RaycastHit hit;
			if (Physics.Raycast(myPos, myTransform.forward, out hit, checkDistance, layerMask)){
				agent.updateRotation = false;
				myTransform.Rotate(Vector3.up * 90f);
			}
		}
	}

	void Update(){

	}
}
