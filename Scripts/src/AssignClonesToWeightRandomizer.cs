/*
 * Handles the clonedInstances message by adding the transform of the first BoxCollider under each
 * clone to the randomizer's transformsToTranslate array, which is rebuilt through a list for every
 * clone.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssignClonesToWeightRandomizer : MonoBehaviour {

	public RandomTransformTranslation randomizer;

	public void clonedInstances(Transform[] instances){
		

		foreach (Transform t in instances) {
			BoxCollider model = t.GetComponentInChildren<BoxCollider>();

			List<Transform> newPeopleModels = new List<Transform>(randomizer.transformsToTranslate);
			newPeopleModels.Add(model.transform);

			randomizer.transformsToTranslate = newPeopleModels.ToArray();
		}

	}




}
