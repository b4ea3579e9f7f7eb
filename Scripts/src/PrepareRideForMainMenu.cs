/*
 * Strips this object and its children, including inactive ones, of every component except
 * transforms and the listed types; this also runs in edit mode.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class PrepareRideForMainMenu : MonoBehaviour {

	
	private static Type[] allowedTypes = {typeof(MeshRenderer), typeof(MeshFilter),
		typeof(Lauflicht), typeof(ScheinwerferIlluminationMapping),
		typeof(PrepareRideForMainMenu), typeof(CloneToTransforms)};

	void Awake() {
		foreach (Component c in GetComponentsInChildren<Component>(true)) {
			// Types must match exactly, so subclasses of allowed types are removed too.
			if (!(c is Transform) && Array.IndexOf(allowedTypes, c.GetType()) < 0) {
				Destroy(c);
			}
		}
	}
}
