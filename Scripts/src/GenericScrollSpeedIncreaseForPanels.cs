/*
 * Waits 0.2 s after start, then multiplies the scroll sensitivity of each ScrollRect found at that
 * moment by sensitivityFactor.
 */
using System.Collections;
using UnityEngine;

public class GenericScrollSpeedIncreaseForPanels : MonoBehaviour {

	[SerializeField] private float sensitivityFactor = 5;

	private IEnumerator Start () {
		yield return new WaitForSeconds(0.2f);
		foreach (UnityEngine.UI.ScrollRect s in FindObjectsOfType<UnityEngine.UI.ScrollRect>()) {
			// Runs only once, so ScrollRects created later are not scaled; sensitivity 1 with
			// factor 5 becomes 5.
			s.scrollSensitivity *= sensitivityFactor;
		}
	}
}
