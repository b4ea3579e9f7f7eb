/*
 * Scene tests for ride elements and their controls: lifts, motors, hydraulics, swings, animations,
 * brakes, the zero button, keyboard sliders and sounds. Most elements come from element with a
 * starting value. The input helper later changes that value through the SimpleFloatValueProvider
 * on the same object. Tests advance time with run or Host.Frame and compare the resulting
 * transform, joint, animator or audio state. The expected numbers come from value, elapsed time
 * and configured ranges, traced beside each test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RideOperationTests : SceneTest {

	/// <summary>
	/// The lift moves toward its input of 0.5 at 1 per second. It reaches 0.2 after 0.2 s and stops
	/// exactly at 0.5, which is halfway from Bottom to Top at y 10, so y is 5.
	/// </summary>
	[Fact]
	public void liftEasesTowardItsInputWithoutPassingIt() {
		LiftRideElement lift = element<LiftRideElement>("Lift", 0.5f);
		lift.start = child("Bottom").transform;
		lift.end = child("Top").transform;
		lift.end.localPosition = new Vector3(0, 10, 0);
		load();
		run(0.2f);
		Assert.Equal(0.2f, lift.currentRelativeValue, 3);
		run(1f);
		Assert.Equal(0.5f, lift.currentRelativeValue);
		Assert.Equal(5f, lift.transform.position.y, 3);
	}

	/// <summary>
	/// The acceleration time point tracks elapsed time: 0.5 after 0.5 s. The fixed-update element's
	/// expected 0.6 equals 0.5 from the first half second plus 0.2 s × 0.5 time scale = 0.1.
	/// </summary>
	[Fact]
	public void accelerationTimeAdvancesOnceAStep() {
		DummyControlableRideElement e = element<DummyControlableRideElement>("Dummy", 1f);
		e.accelerationCurve = linear();
		DummyControlableRideElement inFixedUpdate = element<DummyControlableRideElement>("Fixed", 1f);
		inFixedUpdate.inFixedUpdate = true;
		load();
		run(0.5f);
		Assert.Equal(0.5f, e._accelerationTimePoint, 3);
		Time.timeScale = 0.5f;
		run(0.2f);
		Assert.Equal(0.6f, inFixedUpdate.currentRelativeValue, 3);
	}

	/// <summary>
	/// Each element applies its current value. The hydraulic turns half of its 90 degree engaged
	/// rotation, which is 45. The motor at full value turns 90 degrees per second, so 90 degrees
	/// after 1 s.
	/// </summary>
	[Fact]
	public void elementsApplyTheirValue() {
		HydraulicRideElement hydraulic = element<HydraulicRideElement>("Hydraulic", 0.5f);
		hydraulic.idleRotation = child("Idle").transform;
		hydraulic.fullEngagedRotation = child("Engaged").transform;
		hydraulic.fullEngagedRotation.localEulerAngles = new Vector3(90, 0, 0);
		ConstantForceRideElement force = element<ConstantForceRideElement>("Force", 0.5f);
		force.localAxis = Vector3.up;
		MotorRideElement motor = element<MotorRideElement>("Motor", 1f);
		motor.currentRelativeValue = 1f;
		GameObject held = child("Held");
		held.AddComponent<PlusMinusValueProvider>().value = 0.5f;
		MotorRideElement heldMotor = held.AddComponent<MotorRideElement>();
		DummyControlableRideElement dummy = element<DummyControlableRideElement>("Dummy", 1f);
		load();
		run(1f);
		Assert.Equal(45f, hydraulic.transform.localEulerAngles.x, 1);
		// At value 0.5 the constant force along localAxis up has a y of 10.
		Assert.Equal(10f, force.GetComponent<ConstantForce>().relativeForce.y, 3);
		Assert.Equal(90f, motor.transform.localEulerAngles.y, 1);
		Assert.Equal(90f, motor.currentDegreesPerSecond());
		// The motor fed by a PlusMinusValueProvider of 0.5 stays at 0 and does not rotate, and the
		// dummy reaches 1 without moving its transform.
		Assert.Equal(0f, heldMotor.currentRelativeValue);
		Assert.Equal(Quaternion.identity, heldMotor.transform.localRotation);
		Assert.Equal(1f, dummy.currentRelativeValue, 3);
		Assert.Equal(Vector3.zero, dummy.transform.localPosition);
	}

	/// <summary>
	/// The looped element keeps animator speed at 0 while its normalized time advances. The
	/// backwards element at -1 runs from the clip's end, so after 0.4 s it shows 1 - 0.4 = 0.6. The
	/// plain element at 0.3 holds normalized time 0.3 in state "Open".
	/// </summary>
	[Fact]
	public void animationElementLoopsWithItsDelayAndRunsBackwardsOnNegativeValues() {
		AnimationRideElement looped = element<AnimationRideElement>("Looped", 1f);
		looped.animator = looped.gameObject.AddComponent<Animator>();
		looped.loop = true;
		looped.loopDelay = 0.5f;
		looped.clipLength = 2f;
		looped.currentRelativeValue = 1f;
		AnimationRideElement backwards = element<AnimationRideElement>("Backwards", -1f);
		backwards.animator = backwards.gameObject.AddComponent<Animator>();
		backwards.loop = true;
		backwards.currentRelativeValue = -1f;
		AnimationRideElement plain = element<AnimationRideElement>("Plain", 0.3f);
		plain.animator = plain.gameObject.AddComponent<Animator>();
		plain.stateName = "Open";
		load();
		run(0.4f);
		Assert.Equal(0.65f, looped.animator.normalizedTime, 3);
		Assert.Equal(0f, looped.animator.speed);
		Assert.Equal(0.6f, backwards.animator.normalizedTime, 3);
		Assert.Equal(0.3f, plain.animator.normalizedTime, 3);
		Assert.Equal(Animator.StringToHash("Open"), plain.animator.stateHash);
	}

	/// <summary>
	/// The hinge angle must reach 30 by frame 24 and never pass maxAngle 30 by more than 0.01 over
	/// 150 frames. At the end it must equal calculateRotation.
	/// </summary>
	[Fact]
	public void swingStaysWithinItsAngleAtItsSpeed() {
		SinMotorRideElement swing = element<SinMotorRideElement>("Swing", 1f);
		swing.axisToRotateAround = Vector3.right;
		swing.maxAngle = 30f;
		swing.speed = Mathf.PI;
		swing.currentRelativeValue = 1f;
		HingeJoint hinge = swing.gameObject.AddComponent<HingeJoint>();
		load();
		float max = 0;
		for (int i = 0; i < 150; i++) {
			Host.Frame();
			max = Mathf.Max(max, Mathf.Abs(hinge.angle));
			if (i == 24) {
				Assert.Equal(30f, hinge.angle, 1);
			}
		}
		Assert.InRange(max, 29.9f, 30.01f);
		Assert.Equal(swing.calculateRotation(), hinge.angle, 2);
	}

	/// <summary>
	/// After 2 s of swinging, allowing the loop must carry the angle past 170 degrees. Clearing the
	/// constraint and waiting 10 s must bring it back to a swing of 38 to 45 degrees, within
	/// maxAngle 45.
	/// </summary>
	[Fact]
	public void meteorLoopsWhileAllowedAndSwingsAgainAfter() {
		Meteor_SinToContinuousHandOver meteor = element<Meteor_SinToContinuousHandOver>("Meteor", 0.9f);
		meteor.axisToRotateAround = Vector3.right;
		meteor.maxAngle = 45f;
		meteor.speed = 2f;
		meteor.currentRelativeValue = 0.9f;
		meteor.jointForMeasuringAngle = meteor.gameObject.AddComponent<HingeJoint>();
		NegateConstraint allowLoop = child("Allow loop").AddComponent<NegateConstraint>();
		meteor.constraintThatAllowsLoop = allowLoop;
		load();
		run(2f);
		allowLoop.constraintToNegate = child("Never").AddComponent<NegateConstraint>();
		float max = 0, stepAtTop = 0, stepAtBottom = 0;
		for (int i = 0; i < 1000; i++) {
			float before = meteor.jointForMeasuringAngle.angle;
			Host.Frame();
			float angle = meteor.jointForMeasuringAngle.angle, step = Mathf.Abs(MathfX.angleDistance(angle, before));
			max = Mathf.Max(max, Mathf.Abs(angle));
			// Only frames after 500 are compared. The largest step near the top, above 170, must
			// be at least 0.1 and at most half the largest step near the bottom, below 10.
			if (i > 500 && Mathf.Abs(angle) > 170f) stepAtTop = Mathf.Max(stepAtTop, step);
			if (i > 500 && Mathf.Abs(angle) < 10f) stepAtBottom = Mathf.Max(stepAtBottom, step);
		}
		Assert.True(max > 170f);
		Assert.InRange(stepAtTop, 0.1f, stepAtBottom / 2);
		allowLoop.constraintToNegate = null;
		run(10f);
		max = 0;
		for (int i = 0; i < 200; i++) {
			Host.Frame();
			max = Mathf.Max(max, Mathf.Abs(meteor.jointForMeasuringAngle.angle));
		}
		Assert.InRange(max, 38f, 45f);
	}

	/// <summary>
	/// Sets the value in the SimpleFloatValueProvider on c's object, which that object's element
	/// reads as its input.
	/// </summary>
	static void input(Component c, float value) { c.GetComponent<SimpleFloatValueProvider>().value = value; }

	/// <summary>
	/// With the motor at 0 the standby damper sets 50, and at motor 1 the hinge's own damper of 1
	/// returns. Brake 0.5 disables standby and sets damping halfway from 1 to dampingWhenBrakeOn
	/// 101, which is 51. Releasing the brake re-enables standby and restores 1.
	/// </summary>
	[Fact]
	public void brakeDampsWithItsValueAndLetsTheStandbyDamperWorkOnlyWhenReleased() {
		HingeJoint hinge = child("Arm").AddComponent<HingeJoint>();
		hinge.spring.damper = 1f;
		MotorRideElement motor = element<MotorRideElement>("Motor", 0f);
		DampenHingesWhenMotorStandby standby = child("Standby").AddComponent<DampenHingesWhenMotorStandby>();
		standby.hinges.Add(hinge);
		standby.motor = motor;
		standby.standbyDamper = 50f;
		SpringBrakeRideElement brake = element<SpringBrakeRideElement>("Brake", 0f);
		brake.targetHingeJoints = new[] { hinge };
		brake.dampingWhenBrakeOn = 101f;
		brake.standbyDamper = standby;
		load();
		run(0.1f);
		Assert.Equal(50f, hinge.spring.damper);
		input(motor, 1f);
		run(0.1f);
		Assert.Equal(1f, hinge.spring.damper);
		input(brake, 0.5f);
		run(1f);
		Assert.False(standby.enabled);
		Assert.Equal(51f, hinge.spring.damper, 3);
		Assert.Equal(50f, hinge.spring.spring, 3);
		input(brake, 0f);
		run(1f);
		Assert.True(standby.enabled);
		Assert.Equal(1f, hinge.spring.damper, 3);
	}

	/// <summary>
	/// Full brake pins both limits at the current 20 degrees. At 0.6 the limits stay on for all 50
	/// frames, and only at 0 are they released.
	/// </summary>
	[Fact]
	public void limitBrakePinsTheHingeWhenEngagedAndHoldsBetweenItsThresholds() {
		HingeJoint hinge = child("Arm").AddComponent<HingeJoint>();
		LimitBrakeRideElement brake = element<LimitBrakeRideElement>("Brake", 1f);
		brake.targetHingeJoints = new[] { hinge };
		load();
		hinge.transform.localEulerAngles = new Vector3(20, 0, 0);
		run(1.1f);
		Assert.True(hinge.useLimits);
		Assert.Equal(20f, hinge.limits.min, 2);
		Assert.Equal(20f, hinge.limits.max, 2);
		input(brake, 0.6f);
		for (int i = 0; i < 50; i++) {
			Host.Frame();
			Assert.True(hinge.useLimits);
		}
		input(brake, 0f);
		run(1f);
		Assert.False(hinge.useLimits);
	}

	/// <summary>
	/// The current-position brake locks at the hinge's angle and follows it: 20 at first, then 38
	/// one frame after the hinge moves to 40. The zero-position brake starts its lock at each
	/// hinge's angle (20 and -16) and moves it toward 0 at about 10 degrees per second: 10 after 1
	/// s, 0 after 2 s. Releasing for one frame restarts it from 20, so 0.5 s later it is at 15.
	/// </summary>
	[Fact]
	public void lockingBrakesMoveTheirLockTowardTheirAngle() {
		HingeJoint current = child("Current").AddComponent<HingeJoint>();
		CurrentPositionLimitBrakeRideElement currentBrake = element<CurrentPositionLimitBrakeRideElement>("Current brake", 1f);
		currentBrake.targetHingeJoints = new[] { current };
		currentBrake.currentRelativeValue = 1f;
		HingeJoint zero = child("Zero").AddComponent<HingeJoint>();
		ZeroPositionLimitBrakeRideElement zeroBrake = element<ZeroPositionLimitBrakeRideElement>("Zero brake", 1f);
		HingeJoint second = child("Second").AddComponent<HingeJoint>();
		zeroBrake.targetHingeJoints = new[] { zero, second };
		zeroBrake.currentRelativeValue = 1f;
		zeroBrake.lockSpeed = 2f;
		load();
		current.transform.localEulerAngles = new Vector3(20, 0, 0);
		zero.transform.localEulerAngles = new Vector3(20, 0, 0);
		second.transform.localEulerAngles = new Vector3(-16, 0, 0);
		Host.Frame();
		Assert.Equal(-16f, second.limits.min, 2);
		Assert.Equal(20f, current.limits.min, 2);
		Assert.Equal(20f, zero.limits.min, 2);
		current.transform.localEulerAngles = new Vector3(40, 0, 0);
		Host.Frame();
		Assert.Equal(38f, current.limits.max, 2);
		run(1f);
		Assert.Equal(10f, zero.limits.min, 0);
		run(1f);
		Assert.Equal(0f, zero.limits.max, 2);
		zeroBrake.currentRelativeValue = 0f;
		Host.Frame();
		zeroBrake.currentRelativeValue = 1f;
		run(0.5f);
		Assert.Equal(15f, zero.limits.min, 0);
	}

	/// <summary>
	/// At full brake one FixedJoint ties the zeppelin to the hinge's connected body, the look-at
	/// locks z, and the damper becomes float.MaxValue. At 0.9 the joint is removed, z is unlocked
	/// and the damper is back to its own 3.
	/// </summary>
	[Fact]
	public void zeppelinBrakeFixesTheHingeOnlyAtFullBrake() {
		HingeJoint hinge = child("Zeppelin").AddComponent<HingeJoint>();
		hinge.connectedBody = child("Mast").AddComponent<Rigidbody>();
		hinge.spring.damper = 3f;
		FlyingZeppelin_BrakeController brake = element<FlyingZeppelin_BrakeController>("Brake", 1f);
		brake.hingeJoint = hinge;
		brake.lockableTransformLookAt = child("Look").AddComponent<LockableTransformLookAtTransform>();
		brake.currentRelativeValue = 1f;
		load();
		Host.Frame();
		Assert.Single(hinge.GetComponents<FixedJoint>());
		Assert.Same(hinge.connectedBody, hinge.GetComponent<FixedJoint>().connectedBody);
		Assert.True(brake.lockableTransformLookAt.lockZRotation);
		Assert.Equal(float.MaxValue, hinge.spring.damper);
		input(brake, 0.9f);
		run(0.5f);
		Assert.Null(hinge.GetComponent<FixedJoint>());
		Assert.False(brake.lockableTransformLookAt.lockZRotation);
		Assert.Equal(3f, hinge.spring.damper);
	}

	/// <summary>
	/// Holding TmpZeroButton for 1.1 s sets A's input to 0, the plus-minus provider to 0.5 and B's
	/// motor to 0. Releasing it restores the inputs 0.8 and 0.9 within one frame.
	/// </summary>
	[Fact]
	public void holdingTheZeroButtonHoldsTheMotorsAndReleasingItRestoresThem() {
		MotorRideElement a = element<MotorRideElement>("A", 0.8f);
		GameObject b = child("B");
		PlusMinusValueProvider plusMinus = b.AddComponent<PlusMinusValueProvider>();
		plusMinus.value = 0.9f;
		MotorRideElement bMotor = withCurves(b.AddComponent<MotorRideElement>());
		child("Data").AddComponent<MotorenGUIDataProvider>().zeroableRideElements = new[] { a, bMotor };
		child("Hold").AddComponent<TmpMotorTurndownGUI>().zeroButton = child("Zero button");
		load();
		Host.Button("TmpZeroButton", true);
		run(1.1f);
		Assert.Equal(0f, a.GetComponent<SimpleFloatValueProvider>().value);
		Assert.Equal(0.5f, plusMinus.value);
		Assert.Equal(0f, bMotor.currentRelativeValue);
		Host.Button("TmpZeroButton", false);
		Host.Frame();
		Assert.Equal(0.8f, a.GetComponent<SimpleFloatValueProvider>().value);
		Assert.Equal(0.9f, plusMinus.value);
	}

	/// <summary>
	/// Axis 0.5 held for 0.4 s moves the scrollbar by 0.5 × 0.4 = 0.2. OnDown fires once per press.
	/// OnUpDelayed fires more than 0.4 s after release but within 0.6 s, and the value stays at
	/// 0.2. A second press raises OnDown on both scrollers.
	/// </summary>
	[Fact]
	public void keyboardScrollMovesItsSliderAndTellsWhenItIsLetGo() {
		Scrollbar slider = child("Slider").AddComponent<Scrollbar>();
		ScrollWithKeyboard scroll = slider.gameObject.AddComponent<ScrollWithKeyboard>();
		scroll.setAxis("Motor");
		int down = 0, up = 0, downWithoutUp = 0;
		scroll.OnDown += () => down++;
		scroll.OnUpDelayed += () => up++;
		ScrollWithKeyboard onlyDown = child("Only down").AddComponent<Scrollbar>().gameObject.AddComponent<ScrollWithKeyboard>();
		onlyDown.setAxis("Motor");
		onlyDown.OnDown += () => downWithoutUp++;
		load();
		Host.Axis("Motor", 0.5f);
		run(0.4f);
		Assert.Equal(0.2f, slider.value, 3);
		Host.Axis("Motor", 0f);
		run(0.4f);
		Assert.Equal((1, 0), (down, up));
		run(0.2f);
		Assert.Equal((1, 1), (down, up));
		Assert.Equal(0.2f, slider.value, 3);
		Host.Axis("Motor", 0.5f);
		Host.Frame();
		Assert.Equal((2, 2), (down, downWithoutUp));
	}

	/// <summary>
	/// At value -0.5 and time scale 0.5 the continuous sound gives pitch 0.275 and volume 0.55.
	/// </summary>
	[Fact]
	public void soundsFollowTheirRideElement() {
		DummyControlableRideElement e = element<DummyControlableRideElement>("Element", -0.5f);
		e.currentRelativeValue = -0.5f;
		ContinuousRideElementSound continuous = e.gameObject.AddComponent<ContinuousRideElementSound>();
		AudioSource source = e.gameObject.AddComponent<AudioSource>();
		GameObject scrubbed = child("Scrubbed");
		// A clip of 100 samples at 10 Hz lasts 10 s, so value 0.3 scrubs to 3 s.
		scrubbed.AddComponent<AudioSource>().clip = AudioClip.Create("lift", 100, 1, 10, false);
		scrubbed.AddComponent<LerpClipPositionToRideElement>().rideElement = e;

		GameObject horn = child("Horn");
		SimpleFloatValueProvider hornInput = horn.AddComponent<SimpleFloatValueProvider>();
		AudioSource hornSource = horn.AddComponent<AudioSource>();
		hornSource.pitch = 1.2f;
		// 1000 samples at 10 Hz make a 100 s clip, still playing whenever it is checked.
		hornSource.clip = AudioClip.Create("horn", 1000, 1, 10, false);
		AudioValueDecorator decorator = horn.AddComponent<AudioValueDecorator>();
		decorator.onlyPlayWhenOn = true;
		DummyControlableRideElement hornElement = horn.AddComponent<DummyControlableRideElement>();
		hornElement.valueProvider = decorator;
		load();
		Time.timeScale = 0.5f;
		Host.Frame();
		Assert.Equal(0.275f, source.pitch, 3);
		Assert.Equal(0.55f, source.volume, 3);
		e.currentRelativeValue = 0.3f;
		input(e, 0.3f);
		Host.Frame();
		Assert.Equal(3f, scrubbed.GetComponent<AudioSource>().time, 3);

		// With onlyPlayWhenOn the horn plays on press. A new press after a release restores pitch
		// 1.2 and restarts at time 0. A release after Stop does not start it again.
		hornInput.value = 1f;
		Host.Frame();
		Assert.True(hornSource.isPlaying);
		hornSource.pitch = 2f;
		hornInput.value = 0f;
		run(1f);
		hornInput.value = 1f;
		Host.Frame();
		Assert.Equal(1.2f, hornSource.pitch);
		Assert.Equal(0f, hornSource.time, 1);
		hornSource.Stop();
		hornInput.value = 0f;
		Host.Frame();
		Assert.False(hornSource.isPlaying);
		// With onlyPlayWhenOn off, releasing the input after Stop starts the horn again.
		decorator.onlyPlayWhenOn = false;
		hornInput.value = 1f;
		Host.Frame();
		hornSource.Stop();
		hornInput.value = 0f;
		Host.Frame();
		Assert.True(hornSource.isPlaying);
	}
}
