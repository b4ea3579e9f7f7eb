/*
 * Each frame, maps the absolute relative value of the ride element onto AudioSource pitch and
 * volume, interpolating from the off settings to the full settings.
 */
using UnityEngine;

public class ContinuousRideElementSound : MonoBehaviour {

	public AbstractControlableRideElement rideElement;

	public float offVolume = 0.1f;
	public float offPitch = 0.1f;
	
	public float fullVolume = 1;
	public float fullPitch = 1;

	public bool timeAffected = true;

	private AudioSource audioSource;

	void Start(){
		audioSource = GetComponent<AudioSource>();
		// Falls back to a ride element on the same object when none is assigned.
		if(rideElement == null){
			rideElement = GetComponent<AbstractControlableRideElement>();
		}
	}

	void Update () {
		float movementFactor = Mathf.Abs(rideElement.currentRelativeValue);
		// Lerp clamps the factor to 0..1. For example, a value of -0.5 with the defaults gives
		// pitch 0.55, which is then multiplied by Time.timeScale when timeAffected is set.
		audioSource.pitch = Mathf.Lerp(offPitch, fullPitch, movementFactor) * (timeAffected ? Time.timeScale : 1);
		audioSource.volume = Mathf.Lerp(offVolume, fullVolume, movementFactor);
	}
}
