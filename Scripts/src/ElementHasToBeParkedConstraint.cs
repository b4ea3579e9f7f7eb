/// <summary>
/// Applies while the assigned park decorator reports that its element is not parked.
/// </summary>
public class ElementHasToBeParkedConstraint : RideConstraint {

	public string description = "element_has_to_be_parked";

	public AbstractParkableDecorator parkDecorator;

	public override bool Applies() {
		return !parkDecorator.IsParked;
	}

	public override string Description() {
		return description;
	}
}
