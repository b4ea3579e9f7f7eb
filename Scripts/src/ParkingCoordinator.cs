using UnityEngine;

/// <summary>
/// Parks every parkable decorator, and stops once all of them are parked.
/// </summary>
public class ParkingCoordinator : MonoBehaviour {

	public event System.Action OnParkStopped;

	private bool parking;

	private AbstractParkableDecorator[] decorators() {
		return FindObjectsOfType<AbstractParkableDecorator>();
	}

	public void park() {
		foreach (AbstractParkableDecorator d in decorators()) {
			d.park();
		}
		parking = true;
	}

	public bool isParked() {
		foreach (AbstractParkableDecorator d in decorators()) {
			if (!d.IsParked) {
				return false;
			}
		}
		return true;
	}

	void Update() {
		if (parking && isParked()) {
			parking = false;
			foreach (AbstractParkableDecorator d in decorators()) {
				d.stopParking();
			}
			if (OnParkStopped != null) {
				OnParkStopped();
			}
		}
	}
}
