/*
 * Applies when the element's current or provider-supplied value, optionally made absolute, is
 * strictly above threshold; with abs and threshold 0.5, a value of -0.6 applies. With no element
 * it never applies.
 */
using UnityEngine;

public class ElementAboveValueConstraint : RideConstraint {

	public string description;
	public AbstractControlableRideElement element;
	public float threshold;
	public bool abs;
	public bool takeCurrentValueInsteadOfProvidedValue;

	public override bool Applies(){
		if (element == null){
			return false;
		}
		float value = takeCurrentValueInsteadOfProvidedValue ? element.currentRelativeValue : element.valueProvider.getValue();
		if (abs){
			value = Mathf.Abs(value);
		}
		return value > threshold;
	}

	public override string Description(){
		return description;
	}
}
