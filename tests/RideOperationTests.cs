using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RideOperationTests : SceneTest {

	T element<T>(string name, float input, GameObject parent = null) where T : AbstractControlableRideElement {
		GameObject go = child(name, parent);
		go.AddComponent<SimpleFloatValueProvider>().value = input;
		T e = go.AddComponent<T>();
		e.velocityCurve = linear();
		e.accelerationCurve = constant();
		return e;
	}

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

	[Fact]
	public void accelerationTimeAdvancesOnceAStep() {
		DummyControlableRideElement e = element<DummyControlableRideElement>("Dummy", 1f);
		e.accelerationCurve = linear();
		load();
		run(0.5f);
		Assert.Equal(0.5f, e._accelerationTimePoint, 3);
	}
}
