using System.Linq;
using BehaviorDesigner.Runtime;
using UnityEngine;
using Xunit;

public class PeopleTests : SceneTest {

	SkinnedMeshRenderer[] seats(FRS3_PeopleInRidePlacing placing, int count, GameObject gondola = null) {
		SkinnedMeshRenderer[] result = Enumerable.Range(0, count).Select(i => child("Seat " + i, gondola ?? placing.gameObject).AddComponent<SkinnedMeshRenderer>()).ToArray();
		placing.seatedModels.AddRange(result);
		return result;
	}

	[Fact]
	public void seatsAreHandedOutAtRandomAndFreedWhenTheRestraintsOpen() {
		ConstrainedRestraintController restraints = child("Restraints").AddComponent<ConstrainedRestraintController>();
		FRS3_PeopleInRidePlacing placing = child("Gondola").AddComponent<FRS3_PeopleInRidePlacing>();
		placing.restraintController = restraints;
		SkinnedMeshRenderer[] all = seats(placing, 3);
		foreach (SkinnedMeshRenderer s in all) s.transform.localScale = Vector3.one * 2;
		NoFreePlacesConstraint full = child("Full").AddComponent<NoFreePlacesConstraint>();
		full.peopleInRidePlacing = placing;
		int unseated = -1;
		placing.OnPersonsUnseated += n => unseated = n;
		load();
		Host.Frame();
		Assert.All(all, s => Assert.False(s.gameObject.activeSelf));
		Assert.False(placing.IsSittingAllowed());

		Transform seat;
		Assert.True(placing.FindSeat(out seat));
		Assert.Equal(1, placing.takenSeatsButPersonsStillSearching);
		SkinnedMeshRenderer visitor = child("Visitor").AddComponent<SkinnedMeshRenderer>();
		visitor.sharedMesh = new Mesh();
		placing.SeatPerson(seat, visitor);
		Assert.Equal(0, placing.takenSeatsButPersonsStillSearching);
		Assert.Same(visitor.sharedMesh, seat.GetComponent<SkinnedMeshRenderer>().sharedMesh);
		Assert.True(seat.gameObject.activeSelf);
		run(0.6f);
		Assert.Equal(Vector3.one * 2, seat.localScale);
		Assert.True(placing.SeatPersonRandomly(new Mesh(), null) && placing.SeatPersonRandomly(new Mesh(), null));
		Assert.False(placing.IsASeatFree());
		Assert.True(full.Applies());
		Assert.False(placing.SeatPersonRandomly(new Mesh(), null));

		string refusal;
		restraints.setOpened(true, out refusal);
		Assert.Equal(3, unseated);
		Assert.False(placing.IsSittingAllowed());
		run(2.5f);
		Assert.True(seat.gameObject.activeSelf);
		run(0.6f);
		Assert.All(all, s => Assert.False(s.gameObject.activeSelf));
		Assert.True(placing.IsSittingAllowed());
		Assert.False(full.Applies());
	}

	[Fact]
	public void singleGondolaPlacingSeatsOnlyWhereTheRestraintsCanBeUsed() {
		NegateConstraint blocked = child("Blocked").AddComponent<NegateConstraint>();
		blocked.constraintToNegate = child("Never").AddComponent<NegateConstraint>();
		MultipleIndependentRestraintsController restraints = child("Restraints").AddComponent<MultipleIndependentRestraintsController>();
		FRS3_PeopleInSingleGondolaRidesPlacing placing = child("Placing").AddComponent<FRS3_PeopleInSingleGondolaRidesPlacing>();
		placing.restraintController = restraints;
		GameObject a = child("A"), b = child("B");
		ConstrainedRestraintController aRestraints = child("Restraints", a).AddComponent<ConstrainedRestraintController>();
		ConstrainedRestraintController bRestraints = child("Restraints", b).AddComponent<ConstrainedRestraintController>();
		bRestraints.constraint = blocked;
		restraints.restraintControllers = new AbstractRestraintController[] { aRestraints, bRestraints };
		SkinnedMeshRenderer[] aSeats = seats(placing, 2, a), bSeats = seats(placing, 2, b);
		load();
		Host.Frame();
		string refusal;
		restraints.setOpened(true, out refusal);
		Assert.False(placing.IsSittingAllowed());
		run(3.1f);
		Assert.True(placing.SeatPersonRandomly(new Mesh(), null) && placing.SeatPersonRandomly(new Mesh(), null));
		Assert.False(placing.SeatPersonRandomly(new Mesh(), null));
		Assert.All(aSeats, s => Assert.True(s.gameObject.activeSelf));
		Assert.All(bSeats, s => Assert.False(s.gameObject.activeSelf));
		bSeats[0].gameObject.SetActive(true);
		int unseated = 0;
		placing.OnPersonsUnseated += n => unseated = n;
		restraints.setOpened(false, out refusal);
		restraints.setOpened(true, out refusal);
		Assert.Equal(2, unseated);
		run(3.1f);
		Assert.True(bSeats[0].gameObject.activeSelf);
		Assert.True(placing.IsASeatFree());
	}

	[Fact]
	public void closingTheRestraintsSeatsRandomPeopleOnlyWithoutInteractivePeople() {
		ConstrainedRestraintController restraints = child("Restraints").AddComponent<ConstrainedRestraintController>();
		restraints.opened = true;
		FRS3_PeopleInRidePlacing placing = child("Gondola").AddComponent<FRS3_PeopleInRidePlacing>();
		placing.restraintController = restraints;
		SkinnedMeshRenderer[] all = seats(placing, 20);
		HumanRandomAppearance appearance = child("People").AddComponent<HumanRandomAppearance>();
		Mesh woman = new Mesh(), man = new Mesh();
		Material red = new Material(null), blue = new Material(null);
		appearance.possibleHumans = new[] {
			new HumanRandomAppearance.PossibleHuman { mesh = woman, possibleMaterials = new[] { red, blue } },
			new HumanRandomAppearance.PossibleHuman { mesh = man, possibleMaterials = new[] { blue } } };
		appearance.gameObject.AddComponent<FRS3_SeatPeopleRandIfNoInteractivePeople>();
		PlayerPrefs.SetInt("settings_interactivepeople", 0);
		load();
		Host.Frame();
		string refusal;
		for (int round = 0; round < 5; round++) {
			restraints.setOpened(false, out refusal);
			SkinnedMeshRenderer[] seated = all.Where(s => s.gameObject.activeSelf).ToArray();
			Assert.InRange(seated.Length, 7, 14);
			Assert.All(seated, s => Assert.True(s.sharedMesh == woman || (s.sharedMesh == man && s.sharedMaterial == blue)));
			restraints.setOpened(true, out refusal);
			run(3.1f);
		}
		SettingsController.instance.setInteractingPeople(true);
		restraints.setOpened(false, out refusal);
		Assert.All(all, s => Assert.False(s.gameObject.activeSelf));
	}
}
