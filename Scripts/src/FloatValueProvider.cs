using UnityEngine;

/// <summary>
/// The input a ride element follows.
/// </summary>
public abstract class FloatValueProvider : MonoBehaviour {
	public abstract float getValue();
}
