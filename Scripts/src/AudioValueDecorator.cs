/*
 * Passes the decorated float through unchanged and restarts its AudioSource from the beginning
 * when the value changes to 1, or changes to 0 unless onlyPlayWhenOn is set.
 */
using UnityEngine;

public class AudioValueDecorator : FloatValueDecorator {

	public bool onlyPlayWhenOn;

	private AudioSource audioSource;

	private float initialPitch;

	private float lastInput;

	protected new void Start () {
		base.Start();

		audioSource = GetComponent<AudioSource>();

		initialPitch = audioSource.pitch;
	}

	protected override float processValue(float inputValue){

		// Only changes trigger sound: a value held across frames plays nothing, and any other
		// value just updates lastInput.
		if(inputValue != lastInput){
			if(!onlyPlayWhenOn && inputValue == 0){
				audioSource.time = 0;
				audioSource.Play();
			}else if(inputValue == 1){
				// Before each "on" sound, pitch is reset to the value read at Start.
				audioSource.pitch = initialPitch;
				audioSource.time = 0;
				audioSource.Play();
			}

			lastInput = inputValue;
		}

		return inputValue;
	}

}
