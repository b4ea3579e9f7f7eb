/*
 * Accumulates real time spent while the main camera's name starts with InRide, keeps that total in
 * CryptoPlayerPrefs across sessions, and unlocks an achievement at one hour before removing
 * itself.
 */
using UnityEngine;
using System.Collections;

public class ArchivementIFeelSick : MonoBehaviour {

	private const float threshold = 60 * 60;
	private const string timeKey = "whole_inride_time";
	
	private float wholeInInRideTime;
	private float lastStart;
	
	public float checkInterval = 10;
	
	// Use this for initialization
	void Start () {
		refreshWholePlayedTime();
		
		if (wholeInInRideTime > threshold) {
			Destroy(this);
		}
		
		StartCoroutine(check());
		lastStart = Time.realtimeSinceStartup;
	}

	private IEnumerator check() {
		while (true) {
			yield return new WaitForSeconds( checkInterval );
		
			// Time since the last sample counts only if the ride camera is current at this sample.
			// Otherwise the baseline is reset and that span is dropped, e.g. with the 10 s
			// interval it takes 360 ride samples to reach 3600 s.
			if (Camera.main != null && Camera.main.name.StartsWith("InRide")) {
				updateWholePlayedTime();
	
				if (wholeInInRideTime >= threshold) {
					FRS3_Social.Instance.unlockArchivement("com.syrolin.frs3.arch.ifeelill");
					Destroy(this);
				}
			} else {
				lastStart = Time.realtimeSinceStartup;
			}
		}
	}

	private void refreshWholePlayedTime() {
		wholeInInRideTime = CryptoPlayerPrefs.GetFloat(timeKey, 0f);
	}

	private void updateWholePlayedTime() 
	{
		wholeInInRideTime += Time.realtimeSinceStartup - lastStart;
		
		CryptoPlayerPrefs.SetFloat(timeKey, wholeInInRideTime);
		
		lastStart = Time.realtimeSinceStartup;
	}
}
