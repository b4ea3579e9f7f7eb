/*
 * Eases Time.timeScale toward a multiple of its starting value: 0.25 for slow motion, 3 for
 * spooling, or back to 1. Easing runs on real time, so the scale it changes does not slow it.
 * fixedDeltaTime shrinks in slow motion but never exceeds its original value, and destroying the
 * component restores normal time.
 */
using UnityEngine;

public class TimeFactorizing : MonoBehaviour {

	#region fields

	public const float slowMoFactor = 0.25f;
	public const float spoolFactor = 3f;

	private float originalTimeScale;
	private float originalFixedDeltaTime;
	
	private float startTime;
	public float secondsForReachingTargetValue = 1f;
	private float currentSlowDownFactor = 1;
	private float targetFactor = 1;

	#endregion

	#region functions

	void Start(){
		originalTimeScale = Time.timeScale;
		originalFixedDeltaTime = Time.fixedDeltaTime;
	}

	void OnDestroy(){
		// Restores the time scale and physics step captured at Start.
		adjustTime(1);
	}

	void Update(){
		float t = (Time.realtimeSinceStartup - startTime) / secondsForReachingTargetValue;
		// Lerps from the current factor each frame, with t rising from 0 to 1 over
		// secondsForReachingTargetValue. The approach speeds up and reaches the target exactly
		// once t reaches 1.
		currentSlowDownFactor = Mathf.Lerp(currentSlowDownFactor, targetFactor, t);

		adjustTime(currentSlowDownFactor);
	}

	private void startFactorizing(float factor){
		// Repeating a request for the current target does not restart the easing timer.
		if(targetFactor != factor){
			targetFactor = factor;
			startTime = Time.realtimeSinceStartup;
		}
	}

	public void startSlowMo(){
		startFactorizing(slowMoFactor);
	}
	public void startSpooling(){
		startFactorizing(spoolFactor);
	}
	public void stopFactorizing(){
		targetFactor = 1;
		startTime = Time.realtimeSinceStartup;
	}


	private void adjustTime(float scaleFactor){
		Time.timeScale = originalTimeScale * scaleFactor;
		// For example, an original step of 0.02 with factor 0.25 gives 0.005, which keeps physics
		// stepping as often in real time, while factor 3 keeps 0.02.
		Time.fixedDeltaTime = Mathf.Min(originalFixedDeltaTime, originalFixedDeltaTime * scaleFactor);
	}

	#endregion
}
