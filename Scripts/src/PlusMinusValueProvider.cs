/// <summary>
/// Middle-based input: 0.5 is standstill, 0 full reverse and 1 full forward.
/// </summary>
public class PlusMinusValueProvider : SimpleFloatValueProvider {

	public override float getValue() {
		return (value - 0.5f) * 2f;
	}
}
