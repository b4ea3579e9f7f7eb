/*
 * Each frame, sets playback time to the ride element's relative value times the clip length; for
 * example, 0.5 on a 4-second clip gives 2 seconds.
 */
using UnityEngine;

public class LerpClipPositionToRideElement : MonoBehaviour {

	public AbstractControlableRideElement rideElement;

	private AudioSource audioSource;
	
	void Start(){
		audioSource = GetComponent<AudioSource>();
		if(rideElement == null){
			rideElement = GetComponent<AbstractControlableRideElement>();
		}
	}

	void Update () {
		audioSource.time = audioSource.clip.length * rideElement.currentRelativeValue;
	}
}
