// Stand-in for the Pushwoosh push-notification service's component: a service, not rebuilt; it logs
// that it registered.
using UnityEngine;

public class Pushwoosh : MonoBehaviour {
	public bool registered { get; private set; }

	protected void Start() {
		registered = true;
		Debug.Log("Pushwoosh: registered for push notifications");
	}
}
