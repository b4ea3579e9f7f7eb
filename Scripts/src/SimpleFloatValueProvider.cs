public class SimpleFloatValueProvider : FloatValueProvider {
	public float value;

	public override float getValue() {
		return value;
	}
}
