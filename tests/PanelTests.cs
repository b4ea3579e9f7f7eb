/*
 * Exercises the in-ride panels for effects, lights, jingles and cameras, plus the achievements and
 * layout helpers, in SceneTest scenes. Results are read back from Time, Social.reported,
 * CryptoPlayerPrefs and the components themselves. Scenes are wired before load(), then run()
 * advances simulated time, so each assert checks the state at a given second. toggle attaches
 * handlers as persistent listeners, and area builds a ToogleAreaButton with its button, Animator
 * and panel.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests : SceneTest {


	/// <summary>
	/// Handlers go in as persistent listeners, the kind GetPersistentEventCount counts and an
	/// instantiated copy keeps. A group, if given, makes the toggles exclusive through the stub's
	/// isOn setter.
	/// </summary>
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
		// Holding SlowMo blends timeScale down, not in one step: after 0.1 s it lies between 0.26
		// and 0.99, and after 1.1 s it is 0.25 with fixedDeltaTime 0.02 x 0.25 = 0.005. Spooling
		// later raises timeScale to 3 but keeps fixedDeltaTime at 0.02.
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

		// Each Fog press toggles the particle system named FOG.
		press("Fog");
		Assert.True(fog.isPlaying);
		press("Fog");
		Assert.False(fog.isPlaying);
		// 0.75 of a 24-hour day is 18 h, set at once as the target. The hour and the sun's 180
		// degree yaw follow within 1.1 s.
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
		// The fire button survives here because a FIRE_EFFECT group exists; the light panel test,
		// which has none, expects it destroyed.
		Assert.True(fire.fireButton);
	}

	[Fact]
	public void lightPanelColoursFadesAndFlashesTheSpots() {
		LightController lights = add<LightController>("Lights");
		lights.spots = new[] { add<Light>("Spot 1"), add<Light>("Spot 2") };
		lights.colors = new[] { Color.white, Color.red, Color.green, Color.blue, Color.yellow };
		LightGUI gui = add<LightGUI>("Light GUI");
		ToggleGroup group = add<ToggleGroup>();
		// Red, white, soft, hard and strobe share one group, so turning one on turns the others
		// off. Yellow, green and blue have no group.
		Toggle red = toggle("Red", gui.toggleRed, group), white = toggle("White", gui.toggleWhite, group), soft = toggle("Soft", gui.setSoftFading, group);
		Toggle hard = toggle("Hard", gui.setHardFading, group), strobe = toggle("Strobe", gui.setStrobeMode, group);
		LightGUIKeyboardControl keys = add<LightGUIKeyboardControl>();
		foreach ((string field, Toggle t) in new[] { ("softLightFading", soft), ("hardLightFading", hard), ("strobe", strobe), ("red", red),
				("yellow", toggle("Yellow", gui.toggleYellow)), ("green", toggle("Green", gui.toggleGreen)), ("blue", toggle("Blue", gui.toggleBlue)), ("white", white) }) {
			set(keys, field, t);
		}
		add<ArchivementLightJockey>().togglesThatHaveToBeActivated = new[] { red, white };
		add<SpotlightIntensityAdjuster>();
		// With HQ lights off in the settings, the spots sit at intensity 3 once the adjuster has
		// run.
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
		// Soft fading blends from white to red: after 0.5 s the green channel is about halfway, 1
		// towards 0 giving 0.5.
		soft.isOn = true;
		run(0.5f);
		Assert.Equal(Color.Lerp(Color.white, Color.red, 0.5f).g, lights.spots[0].color.g, 1);
		// Hard fading reaches the full colour within 1.1 s, and through the group it also switches
		// soft off.
		hard.isOn = true;
		run(1.1f);
		Assert.Equal(Color.red, lights.spots[1].color);
		Host.Button("Strobe", true);
		Host.Frame();
		// Ten frames of strobe must show the first spot both on and off. Releasing Strobe returns
		// to hard fading with the spots on.
		bool[] flashes = Enumerable.Range(0, 10).Select(i => { Host.Frame(); return lights.spots[0].enabled; }).ToArray();
		Assert.Contains(true, flashes);
		Assert.Contains(false, flashes);
		Host.Button("Strobe", false);
		Host.Frame();
		Assert.True(hard.isOn);
		Assert.False(strobe.isOn);
		Assert.True(lights.spots[0].enabled);
		// Having had both red and white on completes the light jockey achievement.
		white.isOn = true;
		Assert.Contains("progress com.syrolin.frs3.arch.lightjockey 100", Social.reported);
		// LightOnOff turns white and the spots off, and a second press restores white and white
		// spots.
		press("LightOnOff");
		Assert.False(white.isOn);
		Assert.All(lights.spots, s => Assert.False(s.enabled));
		press("LightOnOff");
		Assert.True(white.isOn);
		Assert.All(lights.spots, s => Assert.True(s.enabled && s.color == Color.white));
	}

	[Fact]
	public void jinglePanelBuildsAToggleAJingleThatFollowsPlayback() {
		JingleController jingles = add<JingleController>("Jingles");
		jingles.availableJingles = Enumerable.Range(0, 6).Select(i => {
			AudioSource a = add<AudioSource>("Jingle " + i);
			// Each clip is 10 samples at 10 Hz, so 1 s long: after 1.1 s a started jingle has
			// ended and its toggle is back off.
			a.clip = AudioClip.Create("Jingle " + i, 10, 1, 10, false);
			return a;
		}).ToArray();
		add<ArchivementJingleGod>();
		JingleGUI gui = add<JingleGUI>();
		GameObject container = new GameObject("Container", typeof(RectTransform));
		container.transform.SetParent(root.transform, false);
		gui.targetContainer = container.AddComponent<VerticalLayoutGroup>();
		GameObject prefab = new GameObject("Jingle toggle", typeof(RectTransform));
		prefab.AddComponent<Toggle>();
		GameObject button = new GameObject("Button", typeof(RectTransform));
		button.transform.SetParent(prefab.transform, false);
		new GameObject("Jingle Name", typeof(RectTransform), typeof(Text)).transform.SetParent(button.transform, false);
		new GameObject("Trennstrich", typeof(RectTransform)).transform.SetParent(prefab.transform, false);
		gui.elementPrefab = (RectTransform) prefab.transform;
		load();
		Host.Frame();
		Assert.Equal(6, container.transform.childCount);
		// The container lists the jingles in reverse: child 0 shows Jingle 5, and child 5 holds
		// jingle 0, which has no separator.
		Transform last = container.transform.GetChild(0), first = container.transform.GetChild(5);
		Assert.Equal("Jingle 5", last.Find("Button/Jingle Name").GetComponent<Text>().text);
		Assert.Null(first.Find("Trennstrich"));
		Assert.NotNull(last.Find("Trennstrich"));

		Toggle firstToggle = first.GetComponent<Toggle>();
		firstToggle.isOn = true;
		Assert.True(jingles.availableJingles[0].isPlaying);
		run(1.1f);
		Assert.False(firstToggle.isOn);
		// Jingle6 plays and then stops availableJingles[5].
		press("Jingle6");
		Assert.True(jingles.availableJingles[5].isPlaying);
		press("Jingle6");
		Assert.False(jingles.availableJingles[5].isPlaying);
		Assert.DoesNotContain("progress com.syrolin.frs3.jingle 100", Social.reported);
		// Children 4 to 1 hold jingles 1 to 4, so with 0 and 5 already played all six have played,
		// and the jingle achievement follows.
		foreach (int i in new[] { 1, 2, 3, 4 }) {
			container.transform.GetChild(5 - i).GetComponent<Toggle>().isOn = true;
		}
		run(1.1f);
		Assert.Contains("progress com.syrolin.frs3.jingle 100", Social.reported);
	}

	[Fact]
	public void camerasChangeOnTheirButtonAndTheFreeCameraToggleFollows() {
		Camera[] cameras = new[] { "Overview", "InRide 1", "Free" }.Select(n => add<Camera>(n, child(n + " rig")))
			.Append(new GameObject("At the scene root").AddComponent<Camera>()).ToArray();
		foreach (Camera c in cameras) c.tag = "MainCamera";
		FreeCamera free = cameras[2].transform.parent.gameObject.AddComponent<FreeCamera>();
		CameraChange change = add<CameraChange>();
		change.cameras = cameras;
		add<ArchivementCameraman>();
		FreeCameraGUI gui = add<FreeCameraGUI>();
		gui.freeCamToggle = add<Toggle>("Free toggle");
		load();
		run(0.6f);
		Assert.Same(cameras[0], Camera.main);
		Assert.False(gui.freeCamToggle.gameObject.activeSelf);
		press("CameraChange");
		Assert.Same(cameras[1], Camera.main);
		Assert.False(cameras[0].enabled);
		press("CameraChange");
		Assert.True(gui.freeCamToggle.gameObject.activeSelf);
		Assert.True(gui.freeCamToggle.isOn);
		Assert.True(free.enabled);
		// Mouse X at 1 for 0.5 s turns the free camera 45 degrees. Once the toggle is off,
		// FreeCamera is disabled and the angle stays.
		Host.Axis("Mouse X", 1f);
		run(0.5f);
		Assert.Equal(45f, free.transform.eulerAngles.y, 1);
		gui.freeCamToggle.isOn = false;
		Assert.False(free.enabled);
		run(0.5f);
		Assert.Equal(45f, free.transform.eulerAngles.y, 1);
		// Reaching the root camera, after all four have been shown, reports the cameraman
		// achievement.
		press("CameraChange");
		Assert.Same(cameras[3], change.getCamera());
		Assert.False(gui.freeCamToggle.gameObject.activeSelf);
		Assert.Contains("progress com.syrolin.frs3.arch.cameraman 100", Social.reported);
	}

	[Fact]
	public void playTimeAchievementsAddUpAcrossSessions() {
		// The stored totals start 10 s and 5 s short of an hour.
		CryptoPlayerPrefs.SetFloat("whole_played_time", 3590f);
		CryptoPlayerPrefs.SetFloat("whole_inride_time", 3595f);
		add<ArchivementWholePlayeTimeCheck>();
		add<ArchivementIFeelSick>();
		Camera camera = add<Camera>("Overview");
		camera.tag = "MainCamera";
		load();
		// Nothing is reported and in-ride time stays 3595 while the main camera is Overview.
		// Renamed to InRide 2, it counts, and 10 s more takes it to 3605, over an hour.
		run(10.1f);
		Assert.Empty(Social.reported);
		Assert.Equal(3595f, CryptoPlayerPrefs.GetFloat("whole_inride_time", 0));
		camera.name = "InRide 2";
		run(10f);
		Assert.Equal(new[] { "progress com.syrolin.frs3.arch.ifeelill 100" }, Social.reported);
		// firsthour is only expected after 40 s more, when stored played time is 3590 + 60 = 3650.
		run(40f);
		Assert.Contains("progress com.syrolin.frs3.arch.firsthour 100", Social.reported);
		Assert.Equal(3650f, CryptoPlayerPrefs.GetFloat("whole_played_time", 0), 0);
		Host.Clear();
		// 36000 s is ten hours, and only tenhour is expected after Host.Clear.
		CryptoPlayerPrefs.SetFloat("whole_played_time", 36000f);
		new GameObject("Check").AddComponent<ArchivementWholePlayeTimeCheck>();
		run(60.1f);
		Assert.Equal(new[] { "progress com.syrolin.frs3.arch.tenhour 100" }, Social.reported);
	}

	[Fact]
	public void passengersAreCountedAtMostOnceInSixtySixSeconds() {
		CryptoPlayerPrefs.SetLong("num_unseated_people", 295);
		ConstrainedRestraintController restraints = add<ConstrainedRestraintController>();
		FRS3_PeopleInRidePlacing placing = add<FRS3_PeopleInRidePlacing>("Placing");
		placing.restraintController = restraints;
		placing.seatedModels.AddRange(Enumerable.Range(0, 4).Select(i => add<SkinnedMeshRenderer>("Seat", placing.gameObject)));
		add<SocialPassengersCountChecker>();
		load();
		string refusal;
		System.Action ride = () => {
			restraints.setOpened(false, out refusal);
			for (int i = 0; i < 3; i++) placing.SeatPersonRandomly(new Mesh(), null);
			restraints.setOpened(true, out refusal);
		};
		run(70f);
		ride();
		Assert.Equal(new[] { "score com.syrolin.frs3.passengers 298" }, Social.reported);
		run(60f);
		ride();
		Assert.Single(Social.reported);
		run(67f);
		ride();
		Assert.Equal("progress com.syrolin.frs3.arch.firstpassengers 100", Social.reported[1]);
		Assert.Equal("score com.syrolin.frs3.passengers 301", Social.reported[2]);
	}

	/// <summary>
	/// The no-op persistent listener gives the button a scene listener. The panel test expects
	/// UnusedButtonDestroyer to keep such buttons, keeping used and removing unused.
	/// </summary>
	ToogleAreaButton area(string name) {
		ToogleAreaButton a = add<ToogleAreaButton>(name);
		a.button = add<Button>(name + " button");
		a.button.gameObject.AddComponent<Animator>();
		a.button.onClick.AddPersistentListener(() => { });
		a.panelToOpen = add<RectTransform>(name + " panel");
		return a;
	}

	[Fact]
	public void panelHelpersFollowTheirToggleOrPanel() {
		ToogleAreaButton lights = area("Lights"), effects = area("Effects");
		lights.otherAreasToCloseOnOpen = new[] { effects };
		Text label = add<LocalizedText>("Label").GetComponent<Text>();
		label.GetComponent<LocalizedText>().key = "ride_has_to_be_parked";
		Toggle on = add<Toggle>("On");
		RotateWhenToggleOn rotate = add<RotateWhenToggleOn>("Spinner");
		rotate.gameObject.AddComponent<RectTransform>();
		rotate.toggle = on;
		rotate.speed = 90f;
		SetActiveOfComponentByToggleStatus follower = add<SetActiveOfComponentByToggleStatus>();
		follower.myToggle = on;
		follower.targetComponent = add<FreeCamera>();
		SetLayoutElementWidthLikePanelSize width = add<SetLayoutElementWidthLikePanelSize>();
		width.layoutElement = width.gameObject.AddComponent<LayoutElement>();
		width.sourceRect = lights.panelToOpen as RectTransform;
		((RectTransform) width.sourceRect).sizeDelta = new Vector2(100, 50);
		width.margin = new Vector2(10, 5);
		width.delayUntilDestruction = 1f;
		ScrollRect scroll = add<ScrollRect>();
		add<GenericScrollSpeedIncreaseForPanels>();
		Button used = add<Button>("Used"), unused = add<Button>("Unused");
		used.onClick.AddPersistentListener(() => { });
		Toggle unusedToggle = add<Toggle>("Unused toggle");
		add<UnusedButtonDestroyer>();
		add<UnusedToggleDestroyer>();
		load();
		Host.Frame();
		Assert.False(lights.IsPanelOpened);
		Assert.Equal(new Vector3(1, 0, 1), lights.panelToOpen.localScale);
		Assert.Equal("The ride has to be parked first", label.text);
		Assert.Null(label.GetComponent<LocalizedText>());
		Assert.False(follower.targetComponent.enabled);

		// Clicking lights sets the button Animator's Activated bool, opens lights and closes
		// effects, which is listed in otherAreasToCloseOnOpen.
		effects.open();
		run(0.6f);
		Assert.True(effects.IsPanelOpened);
		lights.button.onClick.Invoke();
		Assert.True(lights.button.GetComponent<Animator>().GetBool("Activated"));
		run(0.6f);
		Assert.True(lights.IsPanelOpened);
		Assert.False(effects.IsPanelOpened);
		// The scroll helper raises the ScrollRect's sensitivity from 1 to 5. The destroyers remove
		// the button and the toggle that have no persistent listener.
		Assert.Equal(5f, scroll.scrollSensitivity);
		Assert.False(unused);
		Assert.False(unusedToggle);
		Assert.True(used);
		// The layout element takes the panel size plus the margin: 100 + 10 and 50 + 5.
		Assert.Equal((110f, 55f), (width.layoutElement.minWidth, width.layoutElement.minHeight));

		// Turning on enables the follower's target and spins the RectTransform at 90 degrees per
		// second, so 0.5 s gives -45, read back as 315.
		on.isOn = true;
		run(0.5f);
		Assert.True(follower.targetComponent.enabled);
		Assert.Equal(315f, rotate.transform.localEulerAngles.z, 0);
		// The width helper is expected gone after its 1 s delayUntilDestruction.
		run(0.5f);
		Assert.Null(width.GetComponent<SetLayoutElementWidthLikePanelSize>());
	}

	[Fact]
	public void guiScaleFollowsResolutionAndDensity() {
		Screen.width = 2048;
		Screen.height = 1536;
		Screen.dpi = 264;
		InGameGUIScaler scaler = add<InGameGUIScaler>();
		scaler.scaler = scaler.gameObject.AddComponent<CanvasScaler>();
		FPSCounter fps = add<FPSCounter>();
		fps.showGUI = true;
		SpriteRenderer sprite = add<SpriteRenderer>("Highlight");
		sprite.sharedMaterial = new Material(null);
		RideHighlightEffect highlight = sprite.gameObject.AddComponent<RideHighlightEffect>();
		highlight.sprite = sprite;
		highlight.colors = new[] { Color.red, Color.blue };
		load();
		Host.Frame();
		Assert.Equal(0.5f, scaler.scaler.scaleFactor, 3);
		ScreenManager.instance.SetResolution(0.5f, 0.5f);
		Assert.Equal(0.25f, scaler.scaler.scaleFactor, 3);
		// One second of 0.05 s frames is 20 frames, so FPSCounter shows 20 fps. The highlight
		// sprite is mid-fade, and its material colour lies between red and blue.
		Host.Run(1f, 0.05f);
		Assert.Equal(20f, fps.fps, 0);
		Assert.Equal("20 fps", GUI.lastLabel);
		Assert.InRange(sprite.color.a, 0.01f, 0.99f);
		Assert.True(sprite.sharedMaterial.color.b > 0 && sprite.sharedMaterial.color.g < 1);

		Host.Clear();
		Screen.width = 1536;
		Screen.height = 2048;
		Screen.dpi = 264;
		scaler = new GameObject("Portrait").AddComponent<InGameGUIScaler>();
		scaler.scaler = scaler.gameObject.AddComponent<CanvasScaler>();
		Host.Frame();
		Assert.Equal(0.5f, scaler.scaler.scaleFactor, 3);
	}
}
