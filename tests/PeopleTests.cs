/*
 * Scene tests for how visitors and seats behave around the rides. They cover seats handed out and
 * cleared as restraints open and close, seat and arm objects cloned and registered at start, the
 * human spawner and its pool, navigation avoidance, and small transform helpers. Each test builds
 * its objects with child and AddComponent and wires fields by hand. It then calls load, advances
 * time with Host.Frame or run, and asserts. Tests read a seat's occupancy from whether its
 * GameObject is active. The seats helper keeps placing.seatedModels in step with the renderers it
 * creates.
 */
using System.Linq;
using BehaviorDesigner.Runtime;
using UnityEngine;
using Xunit;

public class PeopleTests : SceneTest {

	/// <summary>
	/// Creates count renderers named "Seat 0", "Seat 1" and so on. They go under gondola when one
	/// is given, otherwise under the placing's own object, and are appended to placing.seatedModels
	/// in that order. With count 0 nothing is added.
	/// </summary>
	SkinnedMeshRenderer[] seats(FRS3_PeopleInRidePlacing placing, int count, GameObject gondola = null) {
		SkinnedMeshRenderer[] result = Enumerable.Range(0, count).Select(i => child("Seat " + i, gondola ?? placing.gameObject).AddComponent<SkinnedMeshRenderer>()).ToArray();
		placing.seatedModels.AddRange(result);
		return result;
	}

	/// <summary>
	/// Runs the whole seat cycle on one three-seat gondola: reserving, seating, filling up, and
	/// clearing when the restraints open.
	/// </summary>
	[Fact]
	public void seatsAreHandedOutAtRandomAndFreedWhenTheRestraintsOpen() {
		ConstrainedRestraintController restraints = child("Restraints").AddComponent<ConstrainedRestraintController>();
		FRS3_PeopleInRidePlacing placing = child("Gondola").AddComponent<FRS3_PeopleInRidePlacing>();
		placing.restraintController = restraints;
		SkinnedMeshRenderer[] all = seats(placing, 3);
		// A non-unit scale makes it visible that a seat ends up back at its configured scale after
		// being seated, which is checked at the 0.6 s mark.
		foreach (SkinnedMeshRenderer s in all) s.transform.localScale = Vector3.one * 2;
		NoFreePlacesConstraint full = child("Full").AddComponent<NoFreePlacesConstraint>();
		full.peopleInRidePlacing = placing;
		// -1 shows that OnPersonsUnseated has not fired yet; the handler stores the count the
		// event reports.
		int unseated = -1;
		placing.OnPersonsUnseated += n => unseated = n;
		load();
		Host.Frame();
		// Right after load every seat renderer is hidden and nobody may sit down yet.
		Assert.All(all, s => Assert.False(s.gameObject.activeSelf));
		Assert.False(placing.IsSittingAllowed());

		Transform seat;
		// FindSeat reserves a seat for a person still on the way, counted in
		// takenSeatsButPersonsStillSearching. SeatPerson then brings that count back to 0.
		Assert.True(placing.FindSeat(out seat));
		Assert.Equal(1, placing.takenSeatsButPersonsStillSearching);
		SkinnedMeshRenderer visitor = child("Visitor").AddComponent<SkinnedMeshRenderer>();
		visitor.sharedMesh = new Mesh();
		placing.SeatPerson(seat, visitor);
		Assert.Equal(0, placing.takenSeatsButPersonsStillSearching);
		// Seating puts the visitor's shared mesh instance on the seat renderer and shows the seat.
		Assert.Same(visitor.sharedMesh, seat.GetComponent<SkinnedMeshRenderer>().sharedMesh);
		Assert.True(seat.gameObject.activeSelf);
		run(0.6f);
		Assert.Equal(Vector3.one * 2, seat.localScale);
		// The two remaining seats go to random people, so all three are taken. No seat is free,
		// NoFreePlacesConstraint applies, and a fourth request returns false.
		Assert.True(placing.SeatPersonRandomly(new Mesh(), null) && placing.SeatPersonRandomly(new Mesh(), null));
		Assert.False(placing.IsASeatFree());
		Assert.True(full.Applies());
		Assert.False(placing.SeatPersonRandomly(new Mesh(), null));

		string refusal;
		// Opening the restraints reports all 3 seated people through OnPersonsUnseated and blocks
		// sitting until the seats are cleared.
		restraints.setOpened(true, out refusal);
		Assert.Equal(3, unseated);
		Assert.False(placing.IsSittingAllowed());
		// Clearing is delayed. At 2.5 s the first seat is still shown. By 3.1 s every seat is
		// hidden, sitting is allowed again and the gondola no longer counts as full.
		run(2.5f);
		Assert.True(seat.gameObject.activeSelf);
		run(0.6f);
		Assert.All(all, s => Assert.False(s.gameObject.activeSelf));
		Assert.True(placing.IsSittingAllowed());
		Assert.False(full.Applies());
	}

	/// <summary>
	/// With a MultipleIndependentRestraintsController, seats are only handed out under a gondola
	/// whose own restraint controller can be used.
	/// </summary>
	[Fact]
	public void singleGondolaPlacingSeatsOnlyWhereTheRestraintsCanBeUsed() {
		// blocked negates a NegateConstraint that has no constraintToNegate. It goes to gondola
		// B's controller, and the assertions below expect B's seats to stay unused.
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
		// Two seats under A and two under B; seatedModels holds A's pair first.
		SkinnedMeshRenderer[] aSeats = seats(placing, 2, a), bSeats = seats(placing, 2, b);
		load();
		Host.Frame();
		string refusal;
		int unseated = -1;
		placing.OnPersonsUnseated += n => unseated = n;
		// Opening the restraints while nobody is seated reports 0 unseated people.
		restraints.setOpened(true, out refusal);
		Assert.True(placing.IsSittingAllowed() && unseated == 0);
		// Only A's two seats are given out. The third request fails even though B still has two
		// hidden seats.
		Assert.True(placing.SeatPersonRandomly(new Mesh(), null) && placing.SeatPersonRandomly(new Mesh(), null));
		Assert.False(placing.SeatPersonRandomly(new Mesh(), null));
		Assert.All(aSeats, s => Assert.True(s.gameObject.activeSelf));
		Assert.All(bSeats, s => Assert.False(s.gameObject.activeSelf));
		// B's seat is shown by hand, not through the placing. The reopen below reports only the 2
		// people on A, and after the clear delay it leaves B's seat shown and a seat free.
		bSeats[0].gameObject.SetActive(true);
		restraints.setOpened(false, out refusal);
		restraints.setOpened(true, out refusal);
		Assert.Equal(2, unseated);
		run(3.1f);
		Assert.True(bSeats[0].gameObject.activeSelf);
		Assert.True(placing.IsASeatFree());
	}

	/// <summary>
	/// With the interactive people setting off, each close of the restraints fills a random share
	/// of the seats with random appearances. With the setting on, a close seats nobody.
	/// </summary>
	[Fact]
	public void closingTheRestraintsSeatsRandomPeopleOnlyWithoutInteractivePeople() {
		ConstrainedRestraintController restraints = child("Restraints").AddComponent<ConstrainedRestraintController>();
		// Starting opened makes the first setOpened(false) in the loop a real close.
		restraints.opened = true;
		FRS3_PeopleInRidePlacing placing = child("Gondola").AddComponent<FRS3_PeopleInRidePlacing>();
		placing.restraintController = restraints;
		// Twenty seats give the random share enough room to be checked against a range.
		SkinnedMeshRenderer[] all = seats(placing, 20);
		HumanRandomAppearance appearance = child("People").AddComponent<HumanRandomAppearance>();
		Mesh woman = new Mesh(), man = new Mesh();
		Material red = new Material(null), blue = new Material(null);
		// The woman mesh may carry red or blue, the man mesh only blue. The assertion in the loop
		// rejects any man that is not blue.
		appearance.possibleHumans = new[] {
			new HumanRandomAppearance.PossibleHuman { mesh = woman, possibleMaterials = new[] { red, blue } },
			new HumanRandomAppearance.PossibleHuman { mesh = man, possibleMaterials = new[] { blue } } };
		appearance.gameObject.AddComponent<FRS3_SeatPeopleRandIfNoInteractivePeople>();
		// The PlayerPrefs value is set before load, so interactive people are already off when the
		// scene starts.
		PlayerPrefs.SetInt("settings_interactivepeople", 0);
		load();
		Host.Frame();
		string refusal;
		for (int round = 0; round < 5; round++) {
			restraints.setOpened(false, out refusal);
			SkinnedMeshRenderer[] seated = all.Where(s => s.gameObject.activeSelf).ToArray();
			// Each round must seat between 7 and 14 of the 20 seats.
			Assert.InRange(seated.Length, 7, 14);
			Assert.All(seated, s => Assert.True(s.sharedMesh == woman || (s.sharedMesh == man && s.sharedMaterial == blue)));
			// Opening and waiting 3.1 s, past the clear delay seen in the first test, empties the
			// seats before the next round.
			restraints.setOpened(true, out refusal);
			run(3.1f);
		}
		// Turning interactive people on through SettingsController makes the next close seat
		// nobody.
		SettingsController.instance.setInteractingPeople(true);
		restraints.setOpened(false, out refusal);
		Assert.All(all, s => Assert.False(s.gameObject.activeSelf));
	}

	/// <summary>
	/// Covers the start-time builders. PlacePeopleInGondolas copies a people template into each
	/// gondola, CloneToTransforms copies a seat to each target, and the AssignClonesTo components
	/// register every clone.
	/// </summary>
	[Fact]
	public void seatsAreBuiltAtStartFromTheirSources() {
		FRS3_PeopleInRidePlacing placing = child("Placing").AddComponent<FRS3_PeopleInRidePlacing>();
		placing.restraintController = child("Restraints").AddComponent<ConstrainedRestraintController>();
		PlacePeopleInGondolas place = child("Place").AddComponent<PlacePeopleInGondolas>();
		place.peopleInRidePlacing = placing;
		// Two gondolas times the two renderers in the people template give 4. Two seat clones with
		// one Person renderer each add 2, for the 6 seated models checked below.
		place.gondolas = new[] { child("G1").transform, child("G2").transform };
		place.peoplePrefab = child("People").transform;
		// The template's local position (0,1,0) is expected on the copy inside each gondola.
		place.peoplePrefab.localPosition = new Vector3(0, 1, 0);
		child("Left", place.peoplePrefab.gameObject).AddComponent<SkinnedMeshRenderer>();
		child("Right", place.peoplePrefab.gameObject).AddComponent<SkinnedMeshRenderer>();

		GameObject source = child("Seat");
		source.transform.localScale = Vector3.one * 3;
		source.AddComponent<HingeJoint>();
		MeshRenderer renderer = source.AddComponent<MeshRenderer>();
		// Two empty material slots; slot 0 of each clone is filled from color.materials.
		renderer.sharedMaterials = new Material[2];
		ChooseSeatColor color = source.AddComponent<ChooseSeatColor>();
		color.targetRenderer = renderer;
		color.materials = new[] { new Material(null), new Material(null) };
		child("Weight", source).AddComponent<BoxCollider>();
		child("Person", source).AddComponent<SkinnedMeshRenderer>();
		GameObject cloner = child("Cloner");
		CloneToTransforms clone = cloner.AddComponent<CloneToTransforms>();
		clone.source = source.transform;
		// With removeSource the source seat is destroyed after cloning, and the CloneToTransforms
		// component is gone as well.
		clone.removeSource = true;
		GameObject ring = child("Ring");
		clone.targets = new[] { child("T1", ring).transform, child("T2", ring).transform };
		// Target T2 sits at (5,0,0). The second clone takes that as its world position and keeps
		// the source's scale of 3.
		clone.targets[1].localPosition = new Vector3(5, 0, 0);
		cloner.AddComponent<AssignClonesToPeopleList>().inRidePlacing = placing;
		cloner.AddComponent<AssignClonesToHingeDamper>().damper = child("Damper").AddComponent<DampenHingesWhenMotorStandby>();
		cloner.AddComponent<AssignClonesToWeightRandomizer>().randomizer = child("Weights").AddComponent<RandomTransformTranslation>();
		load();
		Host.Frame();

		Assert.Equal(6, placing.seatedModels.Count);
		Assert.All(place.gondolas, g => Assert.Equal(new Vector3(0, 1, 0), g.GetChild(0).localPosition));
		// A destroyed UnityEngine.Object converts to false. These three lines check that the
		// template, the source and the cloner component were destroyed.
		Assert.False(place.peoplePrefab);
		Assert.False(source);
		Assert.False(clone);
		Assert.Equal(2, ring.transform.childCount);
		Transform second = ring.transform.GetChild(1);
		Assert.Equal(new Vector3(5, 0, 0), second.position);
		Assert.Equal(Vector3.one * 3, second.localScale);
		// The first clone gets materials[0] and the second gets materials[1].
		Assert.Same(color.materials[1], second.GetComponent<MeshRenderer>().sharedMaterials[0]);
		Assert.Same(color.materials[0], ring.transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterials[0]);
		// Index 5 is the last seated model, the second clone's Person. Index 1 of the hinge and
		// weight lists is also the second clone, so registration follows target order.
		Assert.Same(second.Find("Person").GetComponent<SkinnedMeshRenderer>(), placing.seatedModels[5]);
		Assert.Same(second.GetComponent<HingeJoint>(), cloner.GetComponent<AssignClonesToHingeDamper>().damper.hinges[1]);
		Assert.Same(second.Find("Weight"), cloner.GetComponent<AssignClonesToWeightRandomizer>().randomizer.transformsToTranslate[1]);
	}

	/// <summary>
	/// The spawner places humans at its spawn points up to its scene limit.
	/// InteractivePeopleSettingEnforcer clears them and later brings the same objects back.
	/// </summary>
	[Fact]
	public void visitorsAreSpawnedFromThePoolAndRemovedWhenSwitchedOff() {
		GameObject prefab = new GameObject("Human");
		// The prefab is inactive and tagged. FindGameObjectsWithTag only returns active objects,
		// so it finds spawned copies only while they are active.
		prefab.SetActive(false);
		prefab.tag = "NavMesh Human";
		child("Body", prefab).AddComponent<SkinnedMeshRenderer>();
		prefab.AddComponent<BehaviorTree>();
		prefab.AddComponent<HumanPoolReseter>();
		HumansSpawner spawner = child("Spawner").AddComponent<HumansSpawner>();
		spawner.humanPrefabs = new[] { prefab.transform };
		spawner.spawnPoints = new[] { child("Gate").transform };
		spawner.spawnPoints[0].position = new Vector3(3, 0, 0);
		(spawner.maxHumansCountInScene, spawner.maxHumansToSpawnPerCheck) = (4, 3);
		Mesh mesh = new Mesh();
		spawner.gameObject.AddComponent<HumanRandomAppearance>().possibleHumans = new[] {
			new HumanRandomAppearance.PossibleHuman { mesh = mesh, possibleMaterials = new[] { new Material(null) } } };
		InteractivePeopleSettingEnforcer enforcer = child("Enforcer").AddComponent<InteractivePeopleSettingEnforcer>();
		enforcer.humanSpawner = spawner;
		load();
		GameObject[] humans = new GameObject[0];
		// Frames are advanced until the first tagged human is active, because the test does not
		// fix the frame in which spawning happens.
		while (humans.Length == 0) {
			Host.Frame();
			humans = GameObject.FindGameObjectsWithTag("NavMesh Human");
		}
		GameObject first = humans[0];
		Assert.Equal(new Vector3(3, 0, 0), first.transform.position);
		Assert.Same(mesh, first.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh);
		// The behaviour tree stays stopped for a while after spawning: it is not running at 3.1 s
		// and is running by 3.3 s.
		run(3.1f);
		Assert.False(first.GetComponent<BehaviorTree>().isRunning);
		run(0.2f);
		Assert.True(first.GetComponent<BehaviorTree>().isRunning);
		// After 20 more seconds the count stops at maxHumansCountInScene, 4, even though up to 3
		// may spawn per check.
		run(20f);
		Assert.Equal(4, GameObject.FindGameObjectsWithTag("NavMesh Human").Length);

		// enforce(false) removes every active human at once and disables the spawner, and nobody
		// reappears over the next 5 s.
		enforcer.enforce(false);
		Assert.Empty(GameObject.FindGameObjectsWithTag("NavMesh Human"));
		Assert.False(spawner.enabled);
		run(5f);
		Assert.Empty(GameObject.FindGameObjectsWithTag("NavMesh Human"));
		// enforce(true) brings humans back. The loop waits for the first one to be active again,
		// which shows that the same object is reused.
		enforcer.enforce(true);
		while (!first.activeSelf) {
			Host.Frame();
		}
		Assert.Equal(1, GameObject.FindGameObjectsWithTag("NavMesh Human").Count(h => h == first) );
	}

	/// <summary>
	/// NavMeshAgentDynamicAvoidance reacts only to colliders on its listed layers. ObstaclePulser
	/// varies the obstacle radius over time, and a constraint can switch the obstacles off.
	/// </summary>
	[Fact]
	public void visitorsTurnAwayFromObstaclesAndObstaclesFollowTheRide() {
		GameObject visitor = child("Visitor");
		NavMeshAgent agent = visitor.AddComponent<NavMeshAgent>();
		NavMeshAgentDynamicAvoidance avoidance = visitor.AddComponent<NavMeshAgentDynamicAvoidance>();
		avoidance.layersToCheck = new[] { "Obstacles" };
		avoidance.fixedCheckStepSeconds = 0.1f;
		GameObject fence = child("Fence");
		fence.AddComponent<BoxCollider>();
		// Only the fence, straight ahead at z 1.5, is on the checked layer. The bush at x 1.5 is
		// not, so the visitor turns toward the bush side, to yaw 90.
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
		// The agent's own rotation is expected to be off while the avoidance turns the visitor.
		Assert.False(agent.updateRotation);
		Assert.True(obstacle.enabled);
		// After 0.5 s the radius is 1 - 0.5 × sin(0.5), about 0.760.
		Assert.Equal(1f - 0.5f * Mathf.Sin(0.5f), obstacle.radius, 3);
		// Giving running a constraint to negate flips its result, and one frame later the
		// deactivator disables the obstacle.
		running.constraintToNegate = child("Never").AddComponent<NegateConstraint>();
		Host.Frame();
		Assert.False(obstacle.enabled);
	}

	/// <summary>
	/// Builds one arm template under parent with the parts Schlittenfahrt_ArmSpawn wires up: a
	/// look-at for the gondola, a lockable look-at with an animation, a seat, an obstacle and a
	/// hinge whose limit max is 30.
	/// </summary>
	GameObject arm(GameObject parent) {
		GameObject a = child("Arm", parent);
		GameObject gondolaLook = child("Gondola look", a);
		gondolaLook.AddComponent<TransformLookAtTransform>();
		child("Gondola", gondolaLook).AddComponent<Rigidbody>();
		GameObject plane = child("Plane look", a);
		plane.AddComponent<LockableTransformLookAtTransform>();
		AnimationRideElement animation = plane.AddComponent<AnimationRideElement>();
		animation.animator = plane.AddComponent<Animator>();
		child("Seat", a).AddComponent<SkinnedMeshRenderer>();
		child("Obstacle", a).AddComponent<NavMeshObstacle>();
		HingeJoint hinge = child("Hinge", a).AddComponent<HingeJoint>();
		hinge.limits.max = 30f;
		return a;
	}

	/// <summary>
	/// Schlittenfahrt_ArmSpawn copies the first arm until the ring holds 16 arms and adds each copy
	/// to the seating, obstacle and damper lists.
	/// </summary>
	[Fact]
	public void armsAreSpawnedInARingAtStart() {
		FRS3_PeopleInRidePlacing placing = child("Placing").AddComponent<FRS3_PeopleInRidePlacing>();
		placing.restraintController = child("Restraints").AddComponent<ConstrainedRestraintController>();
		DampenHingesWhenMotorStandby damper = child("Damper").AddComponent<DampenHingesWhenMotorStandby>();
		DeactivateNashMeshObstaclesWhenConstraint deactivator = child("Deactivator").AddComponent<DeactivateNashMeshObstaclesWhenConstraint>();
		deactivator.constraint = child("Never").AddComponent<NegateConstraint>();
		GameObject ring = child("Ring");
		GameObject first = arm(ring);
		Schlittenfahrt_ArmSpawn spawn = child("Spawn").AddComponent<Schlittenfahrt_ArmSpawn>();
		set(spawn, "firstArm", first.transform);
		set(spawn, "obstacleDeactivator", deactivator);
		load();

		Assert.Equal(16, ring.transform.childCount);
		Assert.Equal(16, placing.seatedModels.Count);
		Assert.Equal(16, deactivator.obstacles.Count);
		Assert.Equal(16, damper.hinges.Count);
		Transform arm3 = ring.transform.Find("Arm 3"), arm2 = ring.transform.Find("Arm 2");
		// Arm 3 gets a loopDelay of 3, and its look-ats point at Arm 2 and at Arm 2's gondola, so
		// each arm follows the one before. The first arm points at Arm 15, which closes the ring.
		Assert.Equal(3f, arm3.GetComponentInChildren<AnimationRideElement>().loopDelay);
		Assert.Same(arm2, arm3.GetComponentInChildren<LockableTransformLookAtTransform>().target);
		Assert.Same(arm2.Find("Gondola look/Gondola"), arm3.Find("Gondola look").GetComponent<TransformLookAtTransform>().target);
		Assert.Same(ring.transform.Find("Arm 15"), first.GetComponentInChildren<LockableTransformLookAtTransform>().target);
		// At start the hinge limits are switched on and held at max 0. After 1.1 s they return to
		// the template's 30 and are switched off.
		HingeJoint hinge = arm3.GetComponentInChildren<HingeJoint>();
		Assert.True(hinge.useLimits);
		Assert.Equal(0f, hinge.limits.max);
		run(1.1f);
		Assert.False(hinge.useLimits);
		Assert.Equal(30f, hinge.limits.max);
	}

	/// <summary>
	/// Covers helpers that duplicate or reparent objects at start.
	/// </summary>
	[Fact]
	public void duplicatesAndReparentingAtStart() {
		GameObject drive = child("Drive");
		drive.transform.localPosition = new Vector3(0, 2, 0);
		HingeJoint joint = drive.AddComponent<HingeJoint>();
		drive.AddComponent<Rigidbody>().velocity = Vector3.one;
		GhostSpinDuplicateAndArrangeDynamics ghost = child("Ghost").AddComponent<GhostSpinDuplicateAndArrangeDynamics>();
		ghost.objectToDuplicate = joint;
		// Each duplicate target gets its own copy of the drive hinge.
		ghost.duplicateTargets = new[] { child("Car 1").AddComponent<Rigidbody>(), child("Car 2").AddComponent<Rigidbody>() };
		ghost.duplicateTargets[1].transform.position = new Vector3(10, 0, 0);
		ghost.cloneDamper = ghost.gameObject.AddComponent<AssignClonesToHingeDamper>();
		ghost.cloneDamper.damper = ghost.gameObject.AddComponent<DampenHingesWhenMotorStandby>();

		GameObject area = child("Area", child("Rig"));
		child("Hinge", child("Nested", area)).AddComponent<HingeJoint>();
		area.AddComponent<HingeJointReparentHelper>().hingeJointSearchArea = area.transform;
		GameObject loose = child("Loose");
		loose.AddComponent<ReparentOnAwake>().targetTransform = area.transform;
		RandomTransformTranslation random = loose.AddComponent<RandomTransformTranslation>();
		random.transformsToTranslate = new[] { child("Weight").transform };
		load();
		Host.Frame();

		// The copy under Car 2 is connected to Car 2's body. It is placed at (10,2,0), which is
		// Car 2's position (10,0,0) plus the drive's offset (0,2,0). The drive's velocity of one
		// is not carried over; the copy's is zero.
		HingeJoint copy = ghost.duplicateTargets[1].GetComponentInChildren<HingeJoint>();
		Assert.Same(ghost.duplicateTargets[1], copy.connectedBody);
		Assert.Equal(new Vector3(10, 2, 0), copy.transform.position);
		Assert.Equal(Vector3.zero, copy.GetComponent<Rigidbody>().velocity);
		// Both copies are registered with the damper.
		Assert.Equal(2, ghost.cloneDamper.damper.hinges.Count);
		// HingeJointReparentHelper lifts the nested hinge from Rig/Area/Nested to sit directly
		// under Rig.
		Assert.NotNull(root.transform.Find("Rig/Hinge"));
		Assert.Same(area.transform, loose.transform.parent);
		// ReparentOnAwake puts Loose under Area and then removes itself.
		Assert.Null(loose.GetComponent<ReparentOnAwake>());
		// RandomTransformTranslation shifts the weight once at start, with x within ±0.1, and
		// leaves it unchanged afterwards.
		Vector3 moved = random.transformsToTranslate[0].localPosition;
		Assert.NotEqual(Vector3.zero, moved);
		Assert.InRange(moved.x, -0.1f, 0.1f);
		run(1f);
		Assert.Equal(moved, random.transformsToTranslate[0].localPosition);
	}

	/// <summary>
	/// Covers both look-at components and how PrepareRideForMainMenu trims a ride for the menu.
	/// </summary>
	[Fact]
	public void lookAtsFollowTheirTargetAndTheMenuRideKeepsOnlyItsAllowedParts() {
		TransformLookAtTransform look = child("Look").AddComponent<TransformLookAtTransform>();
		look.target = child("Target").transform;
		LockableTransformLookAtTransform locked = child("Locked").AddComponent<LockableTransformLookAtTransform>();
		locked.target = look.target;
		locked.lockZRotation = true;
		locked.transform.localEulerAngles = new Vector3(0, 0, 30);
		GameObject menuRide = child("Menu ride");
		GameObject part = child("Part", menuRide);
		part.AddComponent<MeshRenderer>();
		part.AddComponent<Lauflicht>();
		part.AddComponent<HingeJoint>();
		part.AddComponent<TimeFactorizing>();
		menuRide.AddComponent<PrepareRideForMainMenu>();
		load();
		// With the target moved to x 10 both look-ats turn to yaw 90, and the locked one keeps its
		// local z of 30.
		look.target.position = new Vector3(10, 0, 0);
		Host.Frame();
		Assert.Equal(90f, look.transform.eulerAngles.y, 2);
		Assert.Equal(90f, locked.transform.eulerAngles.y, 2);
		Assert.Equal(30f, locked.transform.localEulerAngles.z, 2);
		// PrepareRideForMainMenu keeps the renderer and Lauflicht but strips HingeJoint and
		// TimeFactorizing.
		Assert.NotNull(part.GetComponent<MeshRenderer>());
		Assert.NotNull(part.GetComponent<Lauflicht>());
		Assert.Null(part.GetComponent<HingeJoint>());
		Assert.Null(part.GetComponent<TimeFactorizing>());
	}

	/// <summary>
	/// Covers components that hold, pin, keep at a distance or remove transforms.
	/// </summary>
	[Fact]
	public void transformKeepersAndRemovers() {
		GameObject kept = child("Kept");
		LockedLocalEulerAngles eulers = kept.AddComponent<LockedLocalEulerAngles>();
		// X and Z of the local euler angles and Y of the local position are locked to their start
		// values.
		eulers.lockX = eulers.lockZ = true;
		LockedLocalPosition position = kept.AddComponent<LockedLocalPosition>();
		position.lockY = true;
		kept.AddComponent<ContinuousRotation>().axis = new Vector3(90, 45, 0);
		FixedLocalPosition pinned = child("Pinned").AddComponent<FixedLocalPosition>();
		pinned.fixedLocalPos = new Vector3(1, 2, 3);
		pinned.lateUpdate = false;
		GameObject rotating = child("Rotating");
		KeepDistanceByRotatingObject keeper = rotating.AddComponent<KeepDistanceByRotatingObject>();
		keeper.fixPoint1 = child("Fix 1", rotating).transform;
		keeper.fixPoint1.localPosition = new Vector3(0, 0, 2);
		keeper.fixPoint2 = child("Fix 2").transform;
		GameObject timed = child("Timed");
		timed.AddComponent<DestroyObj>().timer = 0.1f;
		GameObject onPlay = child("On play");
		onPlay.AddComponent<DestroyOnPlay>();
		GameObject kill = child("Kill");
		kill.AddComponent<KillObjectWhenSingleRideBuild>();
		load();
		Host.Frame();
		// DestroyOnPlay and KillObjectWhenSingleRideBuild have removed their objects within the
		// first frame.
		Assert.False(onPlay);
		Assert.False(kill);
		// These changes after start are what the keepers are expected to undo within 0.2 s.
		kept.transform.localPosition = new Vector3(1, 1, 1);
		pinned.transform.localPosition = Vector3.zero;
		keeper.fixPoint2.position = new Vector3(0, 1, 0);
		run(0.2f);
		// Y goes back to 0 while X and Z stay at 1. The x angle stays at 0 while
		// ContinuousRotation advances the y angle.
		Assert.Equal(new Vector3(1, 0, 1), kept.transform.localPosition);
		Assert.Equal(0f, kept.transform.localEulerAngles.x, 2);
		Assert.Equal(9.9f, kept.transform.localEulerAngles.y, 1);
		// FixedLocalPosition restores (1,2,3) even with lateUpdate off.
		Assert.Equal(new Vector3(1, 2, 3), pinned.transform.localPosition);
		// fixPoint1 is 2 units from the rotating object along z, and it must end up 2 units from
		// fixPoint2 as well.
		Assert.Equal(2f, Vector3.Distance(keeper.fixPoint1.position, keeper.fixPoint2.position), 1);
		// DestroyObj with a 0.1 s timer has removed its object by 0.2 s.
		Assert.False(timed);
	}
}
