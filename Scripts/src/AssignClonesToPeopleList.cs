/*
 * Handles the clonedInstances message by adding the first SkinnedMeshRenderer found under each
 * clone to the placement component's seatedModels, which is replaced with a grown copy for every
 * clone.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssignClonesToPeopleList : MonoBehaviour {

	public FRS3_PeopleInRidePlacing inRidePlacing;

	public void clonedInstances(Transform[] instances){

		foreach (Transform t in instances) {
			SkinnedMeshRenderer model = t.GetComponentInChildren<SkinnedMeshRenderer>();

			List<SkinnedMeshRenderer> newPeopleModels = new List<SkinnedMeshRenderer>(inRidePlacing.seatedModels);
			newPeopleModels.Add(model);

			inRidePlacing.seatedModels = newPeopleModels;
		}

	}


}
