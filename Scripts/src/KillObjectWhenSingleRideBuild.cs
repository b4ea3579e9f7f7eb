using UnityEngine;

public class KillObjectWhenSingleRideBuild : MonoBehaviour {

	/// <summary>
	/// Removes its GameObject as soon as it wakes.
	/// </summary>
	void Awake () {
		Destroy(gameObject);
	}
}
