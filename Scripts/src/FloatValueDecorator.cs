/// <summary>
/// Wraps another provider and passes its value through processValue.
/// </summary>
public abstract class FloatValueDecorator : FloatValueProvider {

	public FloatValueProvider valueProvider;

	protected void Start() {
		if (valueProvider == null) {
			valueProvider = GetComponent<SimpleFloatValueProvider>();
		}
	}

	public override float getValue() {
		return processValue(valueProvider.getValue());
	}

	protected abstract float processValue(float inputValue);
}
