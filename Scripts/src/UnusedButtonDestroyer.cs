/*
 * After delayInSeconds, destroys the GameObject of each found T whose chosen event has no
 * persistent listeners, then removes itself. Subclasses check onClick for buttons and
 * onValueChanged for toggles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

public abstract class AbstractUnlistenedElementDestroyer <T> : MonoBehaviour where T : Selectable {

	public float delayInSeconds = 0.1f;

	protected void Start () {
		StartCoroutine(destroyThem());
	}

	IEnumerator destroyThem() {
		yield return new WaitForSeconds(delayInSeconds);
		destroyUnlistenedElements();
		Destroy(this);
	}
	
	private T[] findMatchingObjects() {
		// FindObjectsOfType returns only active objects, so inactive elements are left alone.
		return FindObjectsOfType<T>();
	}

	private void destroyUnlistenedElements() {
		foreach (T obj in findMatchingObjects()) {
			if (isObjectUnlistened(obj)) {
				Destroy(obj.gameObject);
			}
		}
	}

	protected abstract UnityEventBase eventToCheck(T obj);
	
	protected bool isObjectUnlistened(T obj) {
		// Persistent listeners are the ones set in the inspector; listeners added from code with
		// AddListener are not counted.
		return eventToCheck(obj).GetPersistentEventCount() == 0;
	}

}

public class UnusedButtonDestroyer : AbstractUnlistenedElementDestroyer<Button> {

	protected override UnityEventBase eventToCheck(Button obj) {
		return obj.onClick;
	}

}

public class UnusedToggleDestroyer : AbstractUnlistenedElementDestroyer<Toggle> {
	protected override UnityEventBase eventToCheck(Toggle obj) {
		return obj.onValueChanged;
	}
}
