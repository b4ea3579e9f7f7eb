using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests : SceneTest {

	T add<T>(string name = null, GameObject parent = null) where T : Component { return child(name ?? typeof(T).Name, parent).AddComponent<T>(); }

	Toggle toggle(string name, UnityEngine.Events.UnityAction<bool> handler, ToggleGroup group = null) {
		Toggle t = add<Toggle>(name);
		t.group = group;
		t.onValueChanged.AddPersistentListener(handler);
		return t;
	}

	[Fact]
	public void effectsPanelBlendsTimeAndWorksFogDaylightHornAndFire() {
		EffectsGUI effects = add<EffectsGUI>("GUI");
		add<TimeFactorizing>("Time");
		ParticleSystem fog = add<ParticleSystem>("FOG");
		AudioSource horn = add<AudioSource>("HORN SOUND");
		DayNight dayNight = add<DayNight>("Day");
		dayNight.sun = add<Light>("Sun");
		ParticleSystem flame = add<ParticleSystem>("Flame", add<ParticleSystemsGroup>("FIRE_EFFECT").gameObject);
		FireEffectGUI fire = effects.gameObject.AddComponent<FireEffectGUI>();
		fire.fireButton = child("Fire button");
		load();
		Host.Button("SlowMo", true);
		run(0.1f);
		Assert.InRange(Time.timeScale, 0.26f, 0.99f);
		run(1f);
		Assert.Equal((0.25f, 0.005f), (Time.timeScale, Time.fixedDeltaTime));
		Host.Button("SlowMo", false);
		run(1.1f);
		Assert.Equal((1f, 0.02f), (Time.timeScale, Time.fixedDeltaTime));
		effects.startSpooling();
		run(1.1f);
		Assert.Equal((3f, 0.02f), (Time.timeScale, Time.fixedDeltaTime));
		effects.endTimeFactorizing();
		run(1.1f);
		Assert.Equal(1f, Time.timeScale);

		press("Fog");
		Assert.True(fog.isPlaying);
		press("Fog");
		Assert.False(fog.isPlaying);
		effects.dayNightChanged(0.75f);
		Assert.Equal(18f, dayNight.moveToHourOfDay);
		run(1.1f);
		Assert.Equal(18f, dayNight.hourOfDay);
		Assert.Equal(180f, dayNight.sun.transform.localEulerAngles.y, 1);
		Host.Button("Horn", true);
		Host.Frame();
		Assert.True(horn.isPlaying);
		Host.Button("Horn", false);
		Host.Frame();
		Assert.False(horn.isPlaying);
		fire.startFire();
		Assert.True(flame.isPlaying);
		fire.endFire();
		Assert.False(flame.isPlaying);
		Assert.True(fire.fireButton);
	}

	[Fact]
	public void lightPanelColoursFadesAndFlashesTheSpots() {
		LightController lights = add<LightController>("Lights");
		lights.spots = new[] { add<Light>("Spot 1"), add<Light>("Spot 2") };
		lights.colors = new[] { Color.white, Color.red, Color.green, Color.blue, Color.yellow };
		LightGUI gui = add<LightGUI>("Light GUI");
		ToggleGroup group = add<ToggleGroup>();
		Toggle red = toggle("Red", gui.toggleRed, group), white = toggle("White", gui.toggleWhite, group), soft = toggle("Soft", gui.setSoftFading, group);
		Toggle hard = toggle("Hard", gui.setHardFading, group), strobe = toggle("Strobe", gui.setStrobeMode, group);
		LightGUIKeyboardControl keys = add<LightGUIKeyboardControl>();
		foreach ((string field, Toggle t) in new[] { ("softLightFading", soft), ("hardLightFading", hard), ("strobe", strobe), ("red", red),
				("yellow", toggle("Yellow", gui.toggleYellow)), ("green", toggle("Green", gui.toggleGreen)), ("blue", toggle("Blue", gui.toggleBlue)), ("white", white) }) {
			set(keys, field, t);
		}
		add<ArchivementLightJockey>().togglesThatHaveToBeActivated = new[] { red, white };
		add<SpotlightIntensityAdjuster>();
		PlayerPrefs.SetInt("settings_hqlights", 0);
		FireEffectGUI fire = add<FireEffectGUI>();
		fire.fireButton = child("Fire button");
		load();
		Host.Frame();
		Assert.False(fire.fireButton);
		Assert.Equal(3f, lights.spots[0].intensity);

		press("RedLight");
		Assert.True(red.isOn);
		Assert.All(lights.spots, s => Assert.True(s.enabled && s.color == Color.red));
		soft.isOn = true;
		run(0.5f);
		Assert.Equal(Color.Lerp(Color.white, Color.red, 0.5f).g, lights.spots[0].color.g, 1);
		hard.isOn = true;
		run(1.1f);
		Assert.Equal(Color.red, lights.spots[1].color);
		Host.Button("Strobe", true);
		Host.Frame();
		bool[] flashes = Enumerable.Range(0, 10).Select(i => { Host.Frame(); return lights.spots[0].enabled; }).ToArray();
		Assert.Contains(true, flashes);
		Assert.Contains(false, flashes);
		Host.Button("Strobe", false);
		Host.Frame();
		Assert.True(hard.isOn);
		Assert.False(strobe.isOn);
		Assert.True(lights.spots[0].enabled);
		white.isOn = true;
		Assert.Contains("progress com.syrolin.frs3.arch.lightjockey 100", Social.reported);
		press("LightOnOff");
		Assert.False(white.isOn);
		Assert.All(lights.spots, s => Assert.False(s.enabled));
		press("LightOnOff");
		Assert.True(white.isOn);
		Assert.All(lights.spots, s => Assert.True(s.enabled && s.color == Color.white));
	}
}
