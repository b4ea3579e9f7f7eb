/*
 * At Awake, puts a copy of the people prefab into each gondola and gathers their skinned meshes.
 * It hands them to the placement component, which stays disabled while its list is replaced.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlacePeopleInGondolas : MonoBehaviour {

	public Transform[] gondolas;

	public Transform peoplePrefab;

	public FRS3_PeopleInRidePlacing peopleInRidePlacing;

	void Awake(){
		peopleInRidePlacing.enabled = false;

		List<SkinnedMeshRenderer> result = new List<SkinnedMeshRenderer>();

		foreach (Transform g in gondolas) {
			Transform instance = Instantiate(peoplePrefab);

			instance.SetParent(g, false);
			// Reapplies the prefab's own local offset, so each copy sits at the same position
			// relative to its gondola.
			instance.localPosition = peoplePrefab.localPosition;

			result.AddRange(instance.GetComponentsInChildren<SkinnedMeshRenderer>());
		}

		// Destroy takes effect at the end of the frame, so the assignments below still run.
		Destroy(peoplePrefab.gameObject);
		Destroy(this);


		peopleInRidePlacing.seatedModels = result;
		peopleInRidePlacing.enabled = true;
	}
}
