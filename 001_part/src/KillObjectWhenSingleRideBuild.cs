using UnityEngine;

public class KillObjectWhenSingleRideBuild : MonoBehaviour {

	/// <summary>
	/// Removes only this component, not its GameObject, as soon as it wakes.
	/// </summary>
	void Awake () {
		Destroy(this);
	}
}
