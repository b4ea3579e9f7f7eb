/// <summary>
/// While parking, the input is replaced by parkValue.
/// </summary>
public abstract class AbstractParkableDecorator : FloatValueDecorator {

	public float parkValue;

	private bool parking;

	public abstract bool IsParked { get; }

	public void park() {
		parking = true;
	}

	public void stopParking() {
		parking = false;
	}

	protected override float processValue(float inputValue) {
		return parking ? parkValue : inputValue;
	}
}
