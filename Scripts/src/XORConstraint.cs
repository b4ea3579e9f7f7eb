/*
 * Applies when exactly one of the two constraints applies; both are always evaluated, and there is
 * no description.
 */
using UnityEngine;

public class XORConstraint : RideConstraint {
	public RideConstraint c1;
	public RideConstraint c2;
	
	public override bool Applies() {
		var e1 = c1.Applies ();
		var e2 = c2.Applies ();
		return (e1 && !e2) || (!e1 && e2);
	}
	
	public override string Description() {
		return string.Empty;
	}
}
