/*
 * Drives ride constraints, restraint controllers and the GUI pieces that depend on them through
 * SceneTest scenes. Every test adds and wires its components first and calls load(); only then
 * does it change fields, run frames and check Applies(), Description(), restraint state or GUI
 * values. An applying constraint is what blocks an action: in the restraint tests it makes
 * setOpened return false and hands its Description back as the refusal. gondola and parkableMotor
 * build the repeated object groups, and RefusingToggleGUI probes how AbstractToggleGUI treats a
 * value it sets back itself.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ConstraintTests : SceneTest {


	/// <summary>
	/// The first two asserts read the -0.6 given to element: with abs it counts as 0.6, above the
	/// 0.5 threshold. Once takeCurrentValueInsteadOfProvidedValue is set, the current value counts
	/// instead. 0.2 is not above 0.5, 0.5 itself is not above 0.5, and |-0.51| is.
	/// </summary>
	[Fact]
	public void elementConstraintsFollowTheElementsValue() {
		DummyControlableRideElement e = element<DummyControlableRideElement>("Element", -0.6f);
		e.currentRelativeValue = 0.2f;
		ElementAboveValueConstraint above = add<ElementAboveValueConstraint>();
		above.element = e;
		above.threshold = 0.5f;
		RideElementStandbyConstraint standby = add<RideElementStandbyConstraint>();
		RideElementNotAtCertainValueConstraint notAt = add<RideElementNotAtCertainValueConstraint>();
		notAt.rideElement = e;
		GameObject motorObject = child("Motor");
		motorObject.AddComponent<SimpleFloatValueProvider>();
		MotorRideElement motor = motorObject.AddComponent<MotorRideElement>();
		MotorBelowCertainVelocityConstraint slow = add<MotorBelowCertainVelocityConstraint>();
		slow.motorToCheck = motor;
		load();

		Assert.False(above.Applies());
		above.abs = true;
		Assert.True(above.Applies());
		above.takeCurrentValueInsteadOfProvidedValue = true;
		Assert.False(above.Applies());
		e.currentRelativeValue = 0.5f;
		Assert.False(above.Applies());
		e.currentRelativeValue = -0.51f;
		Assert.True(above.Applies());
		above.element = null;
		Assert.False(above.Applies());

		// Without a rideElement, standby applies. With one, it applies while the element's current
		// value is away from 0 (-0.51) and stops applying at exactly 0.
		Assert.True(standby.Applies());
		standby.rideElement = e;
		Assert.True(standby.Applies());
		e.currentRelativeValue = 0f;
		Assert.False(standby.Applies());
		Assert.Equal("ride_element_standby", standby.Description());

		// notAt, left at its default target, applies at 0 and not at 1.
		Assert.True(notAt.Applies());
		e.currentRelativeValue = 1f;
		Assert.False(notAt.Applies());

		// -0.02 counts as below the velocity limit and -0.5 does not, so a large reverse value is
		// not treated as slow.
		motor.currentRelativeValue = -0.02f;
		Assert.True(slow.Applies());
		motor.currentRelativeValue = -0.5f;
		Assert.False(slow.Applies());
	}

	/// <summary>
	/// The arm at 0 and at 1.5 degrees counts as still in its initial position, and at -31 it no
	/// longer does. The hinge check with 30 applies at 0 and 87 but not at -31. The Euler check on
	/// axis 0 allows 5 degrees around 0 or 90, so -31 fails while 87 passes.
	/// </summary>
	[Fact]
	public void poseConstraintsFollowTheirTransform() {
		GameObject arm = child("Arm");
		HingeJoint hinge = arm.AddComponent<HingeJoint>();
		Rigidbody body = arm.AddComponent<Rigidbody>();
		HingeJointAngleConstraint angle = add<HingeJointAngleConstraint>();
		angle.hingeToCheck = hinge;
		angle.angleToCheck = 30f;
		HingeJointInitialPositionConstraint hingeStart = add<HingeJointInitialPositionConstraint>();
		hingeStart.hingeToCheck = hinge;
		InitialPositionConstraint start = add<InitialPositionConstraint>();
		start.rotatingElement = arm.transform;
		LocalEulerConstraint euler = add<LocalEulerConstraint>();
		euler.transformToCheck = arm.transform;
		euler.axis = 0;
		euler.threshold = 5f;
		euler.allowedAngles = new[] { 0f, 90f };
		RigidAngularConstraint spinning = add<RigidAngularConstraint>();
		spinning.rigidToCheck = body;
		spinning.threshold = 0.5f;
		load();
		Host.Frame();

		Assert.False(hingeStart.Applies());
		Assert.False(start.Applies());
		Assert.True(angle.Applies());
		Assert.True(euler.Applies());
		arm.transform.localEulerAngles = new Vector3(1.5f, 0, 0);
		Assert.False(hingeStart.Applies());
		Assert.False(start.Applies());
		arm.transform.localEulerAngles = new Vector3(-31f, 0, 0);
		Assert.True(hingeStart.Applies());
		Assert.True(start.Applies());
		Assert.False(angle.Applies());
		Assert.False(euler.Applies());
		arm.transform.localEulerAngles = new Vector3(87f, 0, 0);
		Assert.True(euler.Applies());

		// The default comparer does not apply with the body at rest. LESS applies while the
		// angular velocity 0 is below 0.5 and stops once it is 1.
		Assert.False(spinning.Applies());
		spinning.comparer = RigidAngularConstraint.COMPARISION.LESS;
		Assert.True(spinning.Applies());
		body.angularVelocity = new Vector3(0, 1, 0);
		Assert.False(spinning.Applies());
		Assert.True(angle.Applies());
		// Back at 0, hingeStart applies although it did not before the arm moved, so its result
		// depends on what happened since load, not on the angle alone.
		arm.transform.localEulerAngles = Vector3.zero;
		Assert.True(hingeStart.Applies());
	}

	/// <summary>
	/// A NegateConstraint with nothing to negate does not apply, so no is false and yes, which
	/// negates it, is true. OR of both is true; AND of both is false until no is removed; XOR of
	/// yes and no is true but false for yes with itself. Both composites report yes's description,
	/// an override replaces it, and an empty composite gives an empty string.
	/// </summary>
	[Fact]
	public void compositesCombineTheirConstraints() {
		NegateConstraint no = add<NegateConstraint>("No");
		NegateConstraint yes = add<NegateConstraint>("Yes");
		yes.constraintToNegate = no;
		yes.description = "yes";
		RideConstraintComposite or = add<RideConstraintComposite>();
		or.listOfConstraints.AddRange(new RideConstraint[] { no, yes });
		RideConstraintCompositeAND and = add<RideConstraintCompositeAND>();
		and.listOfConstraints.AddRange(new RideConstraint[] { yes, no });
		XORConstraint xor = add<XORConstraint>();
		xor.c1 = yes;
		xor.c2 = no;
		load();

		Assert.True(or.Applies());
		Assert.Equal("yes", or.Description());
		or.descriptionOverride = "override";
		Assert.Equal("override", or.Description());
		Assert.False(and.Applies());
		Assert.Equal("yes", and.Description());
		and.listOfConstraints.Remove(no);
		Assert.True(and.Applies());
		Assert.True(xor.Applies());
		xor.c2 = yes;
		Assert.False(xor.Applies());
		or.listOfConstraints.Remove(yes);
		Assert.False(or.Applies());
		Assert.Equal(string.Empty, add<RideConstraintComposite>("Empty").Description());
	}

	/// <summary>
	/// Each gondola gets a restraints child guarded by the given constraint and a Seat child
	/// holding a SkinnedMeshRenderer.
	/// </summary>
	ConstrainedRestraintController gondola(string name, RideConstraint constraint) {
		GameObject g = child(name);
		ConstrainedRestraintController r = child(name + " restraints", g).AddComponent<ConstrainedRestraintController>();
		r.constraint = constraint;
		child("Seat", g).AddComponent<SkinnedMeshRenderer>();
		return r;
	}

	/// <summary>
	/// a is guarded by free, which does not apply, and b by blocked, which does, so only a is
	/// usable and opening all opens a alone. mapped's results match checking the related constraint
	/// of each usable controller: for a that is blocked, true with its description; later, for b,
	/// free, true with free's still empty description.
	/// </summary>
	[Fact]
	public void independentRestraintsWorkOnlyTheUsableGondolas() {
		NegateConstraint free = add<NegateConstraint>("Free");
		NegateConstraint blocked = add<NegateConstraint>("Blocked");
		blocked.constraintToNegate = free;
		blocked.description = "gondola_not_in_station";
		ConstrainedRestraintController a = gondola("A", free), b = gondola("B", blocked);
		MultipleIndependentRestraintsController all = add<MultipleIndependentRestraintsController>();
		all.restraintControllers = new AbstractRestraintController[] { a, b };
		JustConstraintUsableRestraintConstraint mapped = add<JustConstraintUsableRestraintConstraint>();
		mapped.mapping = new[] {
			new JustConstraintUsableRestraintConstraint.RestraintControllerToConstraintMapping { restraintController = b, relatedConstraint = free },
			new JustConstraintUsableRestraintConstraint.RestraintControllerToConstraintMapping { restraintController = a, relatedConstraint = blocked } };
		RestraintsShouldBeClosedConstraint closed = add<RestraintsShouldBeClosedConstraint>();
		closed.restraintController = a;
		int opened = 0, closing = 0;
		load();
		Host.Frame();
		all.OnRestraintsOpened += () => opened++;
		all.OnRestraintsClosing += () => closing++;

		Assert.Equal(new AbstractRestraintController[] { a }, all.getCurrentRestraintsThatCanBeUsed());
		Assert.True(mapped.Applies());
		Assert.Equal("gondola_not_in_station", mapped.Description());
		// closed watches a and applies only once a is open.
		Assert.False(closed.Applies());
		string refusal;
		Assert.True(all.setOpened(true, out refusal));
		Assert.True(a.isOpened());
		Assert.True(b.isClosed());
		Assert.True(all.isOpened());
		Assert.True(closed.Applies());
		Assert.True(all.setOpened(false, out refusal));
		// One open and one close of all raise each event exactly once.
		Assert.Equal((1, 1), (opened, closing));
		Assert.False(b.setOpened(true, out refusal));
		Assert.Equal("gondola_not_in_station", refusal);
		// Negating another empty NegateConstraint makes free apply, so blocked stops applying and
		// b, not a, becomes the usable controller.
		free.constraintToNegate = add<NegateConstraint>("Never");
		Assert.Equal(new AbstractRestraintController[] { b }, all.getCurrentRestraintsThatCanBeUsed());
		Assert.True(mapped.Applies());
		Assert.Equal("", mapped.Description());
		Assert.True(all.setOpened(true, out refusal) && b.isOpened());
		(b.constraint, free.description) = (free, "gondola_moving");
		// b is now guarded by free, which applies with description gondola_moving, so closing
		// fails and that description is the refusal.
		Assert.False(all.setOpened(false, out refusal));
		Assert.Equal("gondola_moving", refusal);
	}

	/// <summary>
	/// The motor reads its value from the decorator and the decorator wraps the motor, both on the
	/// provider's object.
	/// </summary>
	MotorRideElement parkableMotor(string name, SimpleFloatValueProvider provider) {
		GameObject go = provider.gameObject;
		ParkableRideElementDecorator parkable = go.AddComponent<ParkableRideElementDecorator>();
		MotorRideElement motor = withCurves(go.AddComponent<MotorRideElement>());
		motor.valueProvider = parkable;
		parkable.rideElement = motor;
		return motor;
	}

	[Fact]
	public void restraintToggleOpensOnlyOnceParkedAndShowsWhyNot() {
		SimpleFloatValueProvider input = add<SimpleFloatValueProvider>("Motor");
		input.value = 1f;
		MotorRideElement motor = parkableMotor("Motor", input);
		add<ParkingCoordinator>();
		ElementHasToBeParkedConstraint elementParked = add<ElementHasToBeParkedConstraint>();
		elementParked.parkDecorator = motor.GetComponent<ParkableRideElementDecorator>();
		ConstrainedRestraintController restraints = gondola("Gondola", add<RideHasToBeParkedConstraint>());
		ShowTextHintGUI hint = add<ShowTextHintGUI>();
		hint.hintText = hint.gameObject.AddComponent<Text>();
		RestraintToggleGUI toggleGUI = add<RestraintToggleGUI>();
		toggleGUI.toggle = toggleGUI.gameObject.AddComponent<Toggle>();
		toggleGUI.restraintController = restraints;
		set(toggleGUI, "buttonName", "Restraints");
		int opened = 0, closing = 0;
		load();
		restraints.OnRestraintsOpened += () => opened++;
		restraints.OnRestraintsClosing += () => closing++;
		run(1.1f);
		// The hint text starts transparent before any refusal.
		Assert.Equal(0f, hint.hintText.color.a);
		Assert.True(elementParked.Applies());

		press("Restraints");
		Assert.False(toggleGUI.toggle.isOn);
		Assert.True(restraints.isClosed());
		Assert.Equal("The ride has to be parked first", hint.hintText.text);
		Assert.Equal(1f, hint.hintText.color.a, 1);
		run(3f);
		Assert.Equal(0f, hint.hintText.color.a);

		// With the input at 0, after 1.1 s the element counts as parked and nothing blocks.
		input.value = 0f;
		run(1.1f);
		Assert.False(elementParked.Applies());
		// Setting isOn directly opens the restraints just as the button does. Only this opening
		// and the following close count in the events; the refused press raised neither.
		toggleGUI.toggle.isOn = true;
		Assert.True(restraints.isOpened());
		press("Restraints");
		Assert.True(restraints.isClosed());
		Assert.Equal((1, 1), (opened, closing));
	}

	[Fact]
	public void parkingResetsTheSlidersAndBlinksUntilTheRideRests() {
		PlusMinusValueProvider turnInput = add<PlusMinusValueProvider>("Turn");
		MotorRideElement turn = parkableMotor("Turn", turnInput);
		SimpleFloatValueProvider liftInput = add<SimpleFloatValueProvider>("Lift");
		MotorenGUI motoren = add<MotorenGUI>();
		Scrollbar turnSlider = add<Scrollbar>("Turn slider"), liftSlider = add<Scrollbar>("Lift slider");
		child("Fill", turnSlider.gameObject).AddComponent<ScrollbarFill>().middleBased = true;
		child("Fill", liftSlider.gameObject).AddComponent<ScrollbarFill>();
		liftSlider.tag = "nopark";
		motoren.sliders = new[] { turnSlider, liftSlider };
		motoren.valueProviders = new[] { turnInput, liftInput };
		ParkGUI park = add<ParkGUI>();
		park.motorenGUI = motoren;
		park.parkButton = add<Button>("Park button");
		Image image = park.parkButton.gameObject.AddComponent<Image>();
		park.parkButton.targetGraphic = image;
		add<ParkingCoordinator>();
		RideHasToBeParkedConstraint rideParked = add<RideHasToBeParkedConstraint>();
		load();
		turnSlider.value = 1f;
		liftSlider.value = 0.7f;
		run(1.1f);
		Assert.Equal(1f, turn.currentRelativeValue, 3);
		Assert.True(rideParked.Applies());

		press("Park");
		Assert.Equal(0.5f, turnSlider.value);
		Assert.Equal(0.7f, liftSlider.value);
		Assert.Equal(0.7f, liftInput.value);
		run(0.3f);
		Assert.NotEqual(Color.white, image.color);
		run(1f);
		Assert.Equal(0f, turn.currentRelativeValue);
		Assert.False(rideParked.Applies());
		Assert.Equal(Color.white, image.color);
	}

	[Fact]
	public void parkAndHoldButtonsGoWithoutWhatTheyWork() {
		ParkGUI park = add<ParkGUI>();
		park.parkButton = add<Button>("Park button");
		TmpMotorTurndownGUI hold = add<TmpMotorTurndownGUI>();
		hold.zeroButton = child("Zero button");
		load();
		Host.Frame();
		Assert.False(park.parkButton);
		Assert.False(park.gameObject);
		Assert.False(hold.zeroButton);
		Assert.False(hold);
	}

	/// <summary>
	/// Counts each valueChange call and at once sets the toggle back to the opposite value.
	/// </summary>
	class RefusingToggleGUI : AbstractToggleGUI {
		public int changes;
		protected override void valueChange(bool newVal) {
			changes++;
			setBackValWithoutEvent(!newVal);
		}
	}

	[Fact]
	public void aToggleSetBackDoesNotActAgain() {
		RefusingToggleGUI gui = add<RefusingToggleGUI>();
		gui.toggle = gui.gameObject.AddComponent<Toggle>();
		int events = 0;
		gui.toggle.onValueChanged.AddListener(v => events++);
		load();
		Host.Frame();
		gui.toggle.isOn = true;
		Assert.False(gui.toggle.isOn);
		Assert.Equal((1, 2), (gui.changes, events));
		gui.toggle.isOn = true;
		Assert.Equal(2, gui.changes);
	}
}
