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

	[Fact]
	public void seatsAreBuiltAtStartFromTheirSources() {
		FRS3_PeopleInRidePlacing placing = child("Placing").AddComponent<FRS3_PeopleInRidePlacing>();
		placing.restraintController = child("Restraints").AddComponent<ConstrainedRestraintController>();
		PlacePeopleInGondolas place = child("Place").AddComponent<PlacePeopleInGondolas>();
		place.peopleInRidePlacing = placing;
		place.gondolas = new[] { child("G1").transform, child("G2").transform };
		place.peoplePrefab = child("People").transform;
		place.peoplePrefab.localPosition = new Vector3(0, 1, 0);
		child("Left", place.peoplePrefab.gameObject).AddComponent<SkinnedMeshRenderer>();
		child("Right", place.peoplePrefab.gameObject).AddComponent<SkinnedMeshRenderer>();

		GameObject source = child("Seat");
		source.transform.localScale = Vector3.one * 3;
		source.AddComponent<HingeJoint>();
		MeshRenderer renderer = source.AddComponent<MeshRenderer>();
		renderer.sharedMaterials = new Material[2];
		ChooseSeatColor color = source.AddComponent<ChooseSeatColor>();
		color.targetRenderer = renderer;
		color.materials = new[] { new Material(null), new Material(null) };
		child("Weight", source).AddComponent<BoxCollider>();
		child("Person", source).AddComponent<SkinnedMeshRenderer>();
		GameObject cloner = child("Cloner");
		CloneToTransforms clone = cloner.AddComponent<CloneToTransforms>();
		clone.source = source.transform;
		clone.removeSource = true;
		GameObject ring = child("Ring");
		clone.targets = new[] { child("T1", ring).transform, child("T2", ring).transform };
		clone.targets[1].localPosition = new Vector3(5, 0, 0);
		cloner.AddComponent<AssignClonesToPeopleList>().inRidePlacing = placing;
		cloner.AddComponent<AssignClonesToHingeDamper>().damper = child("Damper").AddComponent<DampenHingesWhenMotorStandby>();
		cloner.AddComponent<AssignClonesToWeightRandomizer>().randomizer = child("Weights").AddComponent<RandomTransformTranslation>();
		load();
		Host.Frame();

		Assert.Equal(6, placing.seatedModels.Count);
		Assert.All(place.gondolas, g => Assert.Equal(new Vector3(0, 1, 0), g.GetChild(0).localPosition));
		Assert.False(place.peoplePrefab);
		Assert.False(source);
		Assert.False(clone);
		Assert.Equal(2, ring.transform.childCount);
		Transform second = ring.transform.GetChild(1);
		Assert.Equal(new Vector3(5, 0, 0), second.position);
		Assert.Equal(Vector3.one * 3, second.localScale);
		Assert.Same(color.materials[1], second.GetComponent<MeshRenderer>().sharedMaterials[0]);
		Assert.Same(color.materials[0], ring.transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterials[0]);
		Assert.Same(second.Find("Person").GetComponent<SkinnedMeshRenderer>(), placing.seatedModels[5]);
		Assert.Same(second.GetComponent<HingeJoint>(), cloner.GetComponent<AssignClonesToHingeDamper>().damper.hinges[1]);
		Assert.Same(second.Find("Weight"), cloner.GetComponent<AssignClonesToWeightRandomizer>().randomizer.transformsToTranslate[1]);
	}

	[Fact]
	public void visitorsAreSpawnedFromThePoolAndRemovedWhenSwitchedOff() {
		GameObject prefab = new GameObject("Human");
		prefab.SetActive(false);
		prefab.tag = "NavMesh Human";
		child("Body", prefab).AddComponent<SkinnedMeshRenderer>();
		prefab.AddComponent<BehaviorTree>();
		prefab.AddComponent<HumanPoolReseter>();
		HumansSpawner spawner = child("Spawner").AddComponent<HumansSpawner>();
		spawner.humanPrefabs = new[] { prefab.transform };
		spawner.spawnPoints = new[] { child("Gate").transform };
		spawner.spawnPoints[0].position = new Vector3(3, 0, 0);
		spawner.maxHumansCountInScene = 3;
		Mesh mesh = new Mesh();
		spawner.gameObject.AddComponent<HumanRandomAppearance>().possibleHumans = new[] {
			new HumanRandomAppearance.PossibleHuman { mesh = mesh, possibleMaterials = new[] { new Material(null) } } };
		InteractivePeopleSettingEnforcer enforcer = child("Enforcer").AddComponent<InteractivePeopleSettingEnforcer>();
		enforcer.humanSpawner = spawner;
		load();
		GameObject[] humans = new GameObject[0];
		while (humans.Length == 0) {
			Host.Frame();
			humans = GameObject.FindGameObjectsWithTag("NavMesh Human");
		}
		GameObject first = humans[0];
		Assert.Equal(new Vector3(3, 0, 0), first.transform.position);
		Assert.Same(mesh, first.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh);
		run(3.1f);
		Assert.False(first.GetComponent<BehaviorTree>().isRunning);
		run(0.2f);
		Assert.True(first.GetComponent<BehaviorTree>().isRunning);
		run(20f);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("NavMesh Human").Length);

		enforcer.enforce(false);
		Assert.Empty(GameObject.FindGameObjectsWithTag("NavMesh Human"));
		Assert.False(spawner.enabled);
		run(5f);
		Assert.Empty(GameObject.FindGameObjectsWithTag("NavMesh Human"));
		enforcer.enforce(true);
		while (!first.activeSelf) {
			Host.Frame();
		}
		Assert.Equal(1, GameObject.FindGameObjectsWithTag("NavMesh Human").Count(h => h == first) );
	}

	[Fact]
	public void visitorsTurnAwayFromObstaclesAndObstaclesFollowTheRide() {
		GameObject visitor = child("Visitor");
		NavMeshAgent agent = visitor.AddComponent<NavMeshAgent>();
		NavMeshAgentDynamicAvoidance avoidance = visitor.AddComponent<NavMeshAgentDynamicAvoidance>();
		avoidance.layersToCheck = new[] { "Obstacles" };
		avoidance.fixedCheckStepSeconds = 0.1f;
		GameObject fence = child("Fence");
		fence.AddComponent<BoxCollider>();
		fence.layer = LayerMask.NameToLayer("Obstacles");
		fence.transform.position = new Vector3(0, 0, 1.5f);
		child("Bush").AddComponent<BoxCollider>().transform.position = new Vector3(1.5f, 0, 0);
		NavMeshObstacle obstacle = child("Obstacle").AddComponent<NavMeshObstacle>();
		obstacle.radius = 1f;
		obstacle.gameObject.AddComponent<ObstaclePulser>();
		DeactivateNashMeshObstaclesWhenConstraint deactivator = child("Deactivator").AddComponent<DeactivateNashMeshObstaclesWhenConstraint>();
		deactivator.obstacles.Add(obstacle);
		NegateConstraint running = child("Running").AddComponent<NegateConstraint>();
		deactivator.constraint = running;
		load();
		run(0.5f);
		Assert.Equal(90f, visitor.transform.eulerAngles.y, 2);
		Assert.False(agent.updateRotation);
		Assert.True(obstacle.enabled);
		Assert.Equal(1f - 0.5f * Mathf.Sin(0.5f), obstacle.radius, 3);
		running.constraintToNegate = child("Never").AddComponent<NegateConstraint>();
		Host.Frame();
		Assert.False(obstacle.enabled);
	}
}
