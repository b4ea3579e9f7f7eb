/*
 * At Awake, replaces every target transform with a clone of source at the target's pose. It then
 * notifies each clone and this object by message, and removes itself.
 */
using UnityEngine;

public class CloneToTransforms : MonoBehaviour {

	public Transform source;
	public Transform[] targets;

	public bool removeSource;

	void Awake(){

		int counter = 0;

		Transform[] clonedTransforms = new Transform[targets.Length];

		foreach (Transform target in targets) {
			Transform instance = Instantiate(source);

			// Parenting to the target first makes zero position and identity rotation equal the
			// target's pose. Reparenting to the target's parent keeps that pose once the target is
			// destroyed.
			instance.parent = target;
			instance.localPosition = Vector3.zero;
			instance.localRotation = Quaternion.identity;
			instance.localScale = source.localScale;

			instance.parent = target.parent;

			// Each clone receives {index, total}, for example {0, 3} for the first of three
			// targets.
			instance.SendMessage("clonedInstance", new int[]{ counter, targets.Length}, SendMessageOptions.DontRequireReceiver);

			clonedTransforms[counter] = instance;

			Destroy(target.gameObject);
			counter++;
		}

		gameObject.SendMessage("clonedInstances", clonedTransforms, SendMessageOptions.DontRequireReceiver);


		if(removeSource)
			Destroy(source.gameObject);
		
		Destroy(this);
	}

}
