/*
 * Eases currentRelativeValue toward a target read each tick from valueProvider, shaping the motion
 * with velocityCurve and accelerationCurve, then calls the subclass hook doUpdate so each element
 * can apply the value. Awake caches the transform and takes or adds a SimpleFloatValueProvider
 * when none is assigned, then calls onAwake. Ticks run in Update or FixedUpdate as inFixedUpdate
 * selects, and timeStep follows the same choice.
 */
using UnityEngine;

public abstract class AbstractControlableRideElement : MonoBehaviour {

	public float currentRelativeValue;

	public AnimationCurve velocityCurve;
	public AnimationCurve accelerationCurve;

	protected Transform myTransform;

	public bool inFixedUpdate;

	public float TargetRelativeValue { get; set; }

	public FloatValueProvider valueProvider;

	protected void Awake(){
		myTransform = GetComponent<Transform>();
		checkForSimpleValueProvider();
		onAwake();
	}

	private void checkForSimpleValueProvider(){
		if (valueProvider == null){
			valueProvider = GetComponent<SimpleFloatValueProvider>();
			if (valueProvider == null){
				valueProvider = gameObject.AddComponent<SimpleFloatValueProvider>();
			}
		}
	}

	protected virtual void onAwake(){
	}

	void Update(){
		if (!inFixedUpdate){
			updateStep();
		}
	}

	void FixedUpdate(){
		if (inFixedUpdate){
			updateStep();
		}
	}

	private void updateStep(){
		TargetRelativeValue = valueProvider.getValue();
		if (!reachedTargetRelativeValue()){
			calculatePassedTime();
			calculateCurrentValue();
		}
		// doUpdate runs every tick, including ticks where the target is already reached.
		doUpdate();
	}

	private void calculateCurrentValue(){
		float directionToReachValue = this.directionToReachValue(TargetRelativeValue);
		float sign = Mathf.Sign(passedTime);
		// The curve is sampled at |passedTime|, which lies in [0,1]; clamping between current and
		// target means the value only moves toward the target and never overshoots it.
		float realValue = velocityCurve.Evaluate(sign * passedTime);
		float min, max;
		if (directionToReachValue == 1){
			min = currentRelativeValue;
			max = TargetRelativeValue;
		}else{
			min = TargetRelativeValue;
			max = currentRelativeValue;
		}
		currentRelativeValue = Mathf.Clamp(sign * realValue, min, max);
		if (currentRelativeValue == 0){
			passedTime = 0;
		}
	}

	private void calculatePassedTime(){
		float directionToReachValue = this.directionToReachValue(TargetRelativeValue);
		// Mathf.Sign gives 1 for zero, so the direction is never 0. Example: timeStep 0.02, factor
		// 1 and timeStretch 2 add 0.01, so passedTime needs 100 ticks to reach its clamp of 1.
		passedTime += directionToReachValue * calculateAccelerationFactor() * timeStep()/timeStretch;
		passedTime = Mathf.Clamp(passedTime, -1, 1);
	}

	protected abstract void doUpdate();

	public float _accelerationTimePoint;
	private float _lastKnownTargetValue;
	private float calculateAccelerationFactor(){
		// Restarts the acceleration curve when the new target lies on the other side of the
		// current value from where the previous target lay.
		if (directionToReachValue(TargetRelativeValue) != directionToReachValue(_lastKnownTargetValue)){
			_accelerationTimePoint = 0;
		}
		_lastKnownTargetValue = TargetRelativeValue;
		_accelerationTimePoint += timeStep();
		return accelerationCurve.Evaluate(_accelerationTimePoint);
	}


	private bool reachedTargetRelativeValue() {
		return Mathf.Approximately(currentRelativeValue, TargetRelativeValue);
	}

	private float directionToReachValue(float val) {
		return Mathf.Sign(val - currentRelativeValue);
	}

	protected float timeStep() {
		return inFixedUpdate ? Time.fixedDeltaTime : Time.deltaTime;
	}


	private float passedTime;

	public float timeStretch = 1.0f;
}
