/*
 * Base for ride checks: Applies tests a condition and Description gives its text.
 */
using UnityEngine;

public abstract class RideConstraint : MonoBehaviour {
	public abstract bool Applies();
	public abstract string Description();

	protected void Start() {
	}
}
