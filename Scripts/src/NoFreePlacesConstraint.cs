/*
 * Applies once no seat is free and the count of taken seats whose people are still searching is
 * zero.
 */
using UnityEngine;

public class NoFreePlacesConstraint : RideConstraint {

	public FRS3_PeopleInRidePlacing peopleInRidePlacing;

	public override bool Applies() {
		return !peopleInRidePlacing.IsASeatFree () && peopleInRidePlacing.takenSeatsButPersonsStillSearching == 0;
	}
	
	public override string Description() {
		return string.Empty;
	}
}
