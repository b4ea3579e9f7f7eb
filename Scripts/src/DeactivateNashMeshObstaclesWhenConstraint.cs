using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The obstacles are switched off while the constraint applies.
/// </summary>
public class DeactivateNashMeshObstaclesWhenConstraint : MonoBehaviour {

	public List<NavMeshObstacle> obstacles;
	public RideConstraint constraint;

	void Update() {
		bool applies = constraint.Applies();
		foreach (NavMeshObstacle o in obstacles) {
			if (o != null) {
				o.enabled = !applies;
			}
		}
	}
}
