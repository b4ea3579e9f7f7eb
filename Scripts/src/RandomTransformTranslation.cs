using UnityEngine;

/// <summary>
/// Moves each transform once, at start, by a random offset of up to maxOffset on each axis.
/// </summary>
public class RandomTransformTranslation : MonoBehaviour {

	public Transform[] transformsToTranslate;
	public Vector3 maxOffset = new Vector3(0.1f, 0.1f, 0.1f);

	void Start() {
		foreach (Transform t in transformsToTranslate) {
			t.localPosition += new Vector3(Random.Range(-maxOffset.x, maxOffset.x), Random.Range(-maxOffset.y, maxOffset.y), Random.Range(-maxOffset.z, maxOffset.z));
		}
	}
}
