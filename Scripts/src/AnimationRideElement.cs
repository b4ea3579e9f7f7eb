/*
 * Scrubs an Animator state instead of playing it: speed is held at 0, and each tick Play jumps to
 * a normalized time taken from currentRelativeValue or, when looping, from accumulated progress.
 */
using UnityEngine;

public class AnimationRideElement : AbstractControlableRideElement{

	public string stateName;
	public Animator animator;
	public bool loop;

	private int stateNameHash;

	public float loopDelay;
	public float clipLength = 1f;
	public float playBackSpeed = 1f;


	protected override void onAwake(){
		stateNameHash = Animator.StringToHash(stateName);
		doUpdate();
	}

	private float loopProgress;

	protected override void doUpdate(){
		if (loop){
			loopProgress += currentRelativeValue * timeStep() * playBackSpeed;
			// Wraps into (0,1]: -0.2 becomes 0.8 and 0 becomes 1.
			loopProgress %= 1f;
			if (loopProgress <= 0){
				loopProgress = 1f + loopProgress;
			}
		}
		animator.speed = 0f;
		animator.Play(stateNameHash, 0, loop ? normalizedTimeForLoopingAnimation() : currentRelativeValue);
		
	}


	private float calculateDelayForProgress(){
		return loopDelay / (clipLength);
	}
	
	private float normalizedTimeForLoopingAnimation(){
		// loopDelay/clipLength shifts the phase: progress 0.9, delay 0.5 and length 2 give 1.15,
		// which wraps to 0.15.
		return normalizeTime(loopProgress + calculateDelayForProgress());
	}
	
	private float normalizeTime(float time){
		time %= 1f;
		if (time <= 0){
			time = 1f + time;
		}
		return time;
	}
	
}
