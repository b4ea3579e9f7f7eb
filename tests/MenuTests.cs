/*
 * Runs settings, startup and main menu components in SceneTest scenes and checks what they leave
 * in the engine globals the tests read back: RenderSettings, AudioListener, Screen, PlayerPrefs,
 * the loaded level name, Analytics events and Console output. Timing comes from run() and
 * Host.Frame() with explicit times, so each assert holds at the point in simulated time where it
 * sits. menu builds a ride overview menu with its buttons, shop and keyboard controls from (sku,
 * added, isNew) tuples, and the main menu tests share it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest {


	[Fact]
	public void settingsAreStoredAndAppliedToTheScene() {
		CameraChange cameras = add<CameraChange>();
		cameras.cameras = new[] { add<Camera>("Camera 1"), add<Camera>("Camera 2") };
		foreach (Camera c in cameras.cameras) {
			c.gameObject.AddComponent<MobileBloomC>();
			c.gameObject.AddComponent<SSAOPro>();
			c.gameObject.AddComponent<SunShafts>();
		}
		HumansSpawner spawner = add<HumansSpawner>();
		spawner.maxHumansCountInScene = 0;
		add<InteractivePeopleSettingEnforcer>().humanSpawner = spawner;
		GameObject detail = child("Detail");
		detail.tag = "optional_detail";
		Light sun = add<Light>("Sun"), spot = add<Light>("Spot");
		sun.type = LightType.Directional;
		add<SunShaftAdjuster>().directionalLight = sun;
		Material standard = new Material(Shader.Find("Standard")), special = new Material(Shader.Find("Standard"));
		add<MeshRenderer>().sharedMaterials = new[] { standard, special };
		LQExplicitShaderForMaterial explicitShader = add<LQExplicitShaderForMaterial>();
		explicitShader.materialWithStandardShader = special;
		explicitShader.lowQualityShader = Shader.Find("Custom/LQ");
		add<LQShaderSetter>();
		add<SetSkyboxGlobally>().skyboxMaterial = standard;
		SettingsController settings = add<SettingsController>();
		load();
		Host.Frame();
		Assert.Same(standard, RenderSettings.skybox);
		Assert.Equal(1f, AudioListener.volume);
		Assert.All(cameras.cameras, c => Assert.True(c.GetComponent<MobileBloomC>().enabled && c.GetComponent<SSAOPro>().enabled && c.GetComponent<SunShafts>().enabled));
		Assert.Equal((LightShadows.Hard, LightShadows.None, LightRenderMode.ForcePixel), (sun.shadows, spot.shadows, spot.renderMode));

		settings.setVolume(0.3f);
		settings.setBloom(false);
		settings.setHalfResolution(true);
		settings.setDetailedModels(false);
		settings.setShadows(false);
		settings.setHQLights(false);
		settings.setHqMaterials(false);
		settings.setInteractingPeople(false);
		// Each setter acts at once, and setVolume also stores the value under settings_volume.
		// Half resolution gives width 960, and detailed models off deactivates the optional_detail
		// object. Shadows off clears the sun's shadows; HQ lights off sends the spot to vertex and
		// the sun to Auto. Low quality materials get Mobile/Diffuse unless an
		// LQExplicitShaderForMaterial names another shader, as it does for special.
		Assert.Equal((0.3f, 0.3f), (AudioListener.volume, PlayerPrefs.GetFloat("settings_volume")));
		Assert.All(cameras.cameras, c => Assert.False(c.GetComponent<MobileBloomC>().enabled));
		Assert.Equal(960, Screen.width);
		Assert.False(detail.activeSelf);
		Assert.Equal((LightShadows.None, LightRenderMode.ForceVertex, LightRenderMode.Auto), (sun.shadows, spot.renderMode, sun.renderMode));
		Assert.Equal(("Mobile/Diffuse", "Custom/LQ"), (standard.shader.name, special.shader.name));
		Assert.False(spawner.enabled);
		// Switching HQ materials and detailed models back on restores Standard on both materials
		// and reactivates the detail object.
		settings.setHqMaterials(true);
		settings.setDetailedModels(true);
		Assert.Equal(("Standard", "Standard"), (standard.shader.name, special.shader.name));
		Assert.True(detail.activeSelf);

		// setSSAO(true) leaves SSAO off on every camera both for this device model and, back on
		// the default model, when one camera's SSAO shader is unsupported.
		SystemInfo.deviceModel = "samsung GT-P5110";
		settings.setSSAO(true);
		Assert.All(cameras.cameras, c => Assert.False(c.GetComponent<SSAOPro>().enabled));
		SystemInfo.deviceModel = "Host device";
		cameras.cameras[0].GetComponent<SSAOPro>().ShaderSSAO.isSupported = false;
		settings.setSSAO(true);
		Assert.All(cameras.cameras, c => Assert.False(c.GetComponent<SSAOPro>().enabled));
		// After a frame, the second camera's sun shafts copy the sun's colour. With this
		// half-transparent orange sun, the test expects intensity 0.375, low resolution and the
		// effect off.
		sun.color = new Color(1, 0.5f, 0, 0.5f);
		Host.Frame();
		SunShafts shafts = cameras.cameras[1].GetComponent<SunShafts>();
		Assert.Equal((false, 0.375f, SunShaftsResolution.Low), (shafts.enabled, shafts.sunShaftIntensity, shafts.resolution));
		Assert.Equal(sun.color, shafts.sunColor);
		// Bloom's divisionFactor is only expected to be 4 after 1.1 s.
		run(1.1f);
		Assert.Equal(4, cameras.cameras[0].GetComponent<MobileBloomC>().divisionFactor);
	}

	[Fact]
	public void benchmarkSwitchesOffWhatSlowsTheDeviceDown() {
		FRS3_Benchmarker benchmark = add<FRS3_Benchmarker>();
		benchmark.fps = add<FPSCounter>();
		benchmark.delayUnitilStart = 1f;
		SettingsController settings = SettingsController.instance;
		load();
		// The frame time stands for the device's speed: 0.1 s with shadows and HQ materials on,
		// 0.2 s with only HQ materials off, and 0.04 s (25 fps) once shadows are off. Frames run
		// until the benchmark loads a level.
		while (Application.loadedLevelName == "") {
			Host.Frame(!settings.isShadows() ? 0.04f : !settings.isHQMaterials() ? 0.2f : 0.1f);
		}
		Assert.Equal("Main Menu", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt(FRS3_Benchmarker.benchmarkKey()));
		Assert.Equal((false, false, true, true), (settings.isShadows(), settings.isHQMaterials(), settings.isSSAO(), settings.isHqShadows() || settings.isInteractivePeople()));
		Assert.Equal(new[] { "setting_changed_in_benchmark setting=setShadows" }, UnityEngine.Analytics.Analytics.events);
	}

	[Fact]
	public void startupLoadsTheExpansionFileThenTheFirstLevel() {
		string folder = Directory.CreateTempSubdirectory().FullName;
		GooglePlayDownloader.expansionFilePath = folder;
		child("Downloader").AddComponent<GPlayExpansionDownloader>();
		load();
		run(2f);
		Assert.Equal("", Application.loadedLevelName);
		File.WriteAllText(Path.Combine(folder, "main.1.game.obb"), "data");
		run(1f);
		Assert.Equal("Initial Loading", Application.loadedLevelName);

		// After Host.Clear, a downloader created without setting expansionFilePath again loads
		// nothing. With the path set again and the file already there, one frame is enough.
		Host.Clear();
		new GameObject("No storage").AddComponent<GPlayExpansionDownloader>();
		run(1f);
		Assert.Equal("", Application.loadedLevelName);
		Host.Clear();
		GooglePlayDownloader.expansionFilePath = folder;
		new GameObject("Present").AddComponent<GPlayExpansionDownloader>();
		Host.Frame();
		Assert.Equal("Initial Loading", Application.loadedLevelName);
		Directory.Delete(folder, true);
	}

	[Fact]
	public void introLogosPlayThenTheLoadingScreenPicksTheLevel() {
		for (int device = 0; device < 2; device++) {
			Host.Clear();
			if (device == 1) {
				PlayerPrefs.SetInt(FRS3_Benchmarker.benchmarkKey(), 1);
			}
			GameObject gui = new GameObject("GUI");
			// The object stays inactive while the RectTransform fields are filled, so the
			// components are enabled only once every reference is set.
			gui.SetActive(false);
			FRS3IntroductionLogosGUI intro = gui.AddComponent<FRS3IntroductionLogosGUI>();
			FRS3LoadingGUI loading = gui.AddComponent<FRS3LoadingGUI>();
			intro.loadingCircle = loading.loadingCircle = new GameObject("Circle", typeof(RectTransform)).transform as RectTransform;
			intro.symetroLogo = new GameObject("Logo 1", typeof(RectTransform)).transform as RectTransform;
			intro.frsLogo = new GameObject("Logo 2", typeof(RectTransform)).transform as RectTransform;
			gui.SetActive(true);
			run(1f);
			Assert.Equal(1f, intro.symetroLogo.localScale.y, 3);
			Assert.Equal(Vector3.zero, intro.frsLogo.localScale);
			run(3.1f);
			Assert.Equal(0f, intro.symetroLogo.localScale.y, 3);
			Assert.Equal("", Application.loadedLevelName);
			run(0.7f);
			Assert.Equal(1f, loading.loadingCircle.localScale.y, 3);
			Assert.Equal(device == 0 ? "Benchmark" : "Main Menu", Application.loadedLevelName);
		}
	}

	/// <summary>
	/// Button fields are set by name through set. The keyboard controls then get the same Button
	/// objects, read back with GetField, which finds only public fields of RideOverViewController.
	/// Each ride gets a Model child and a level name made of its sku followed by " level".
	/// </summary>
	RideOverViewController menu(params (string sku, float added, bool isNew)[] rides) {
		RideOverViewController m = add<RideOverViewController>("Menu");
		foreach (string b in new[] { "nextRideButton", "previousRideButton", "restoreButton", "buyButton", "rideButton", "rideLockedButton" }) {
			set(m, b, add<Button>(b));
		}
		m.loadingText = add<Text>("Loading");
		m.buyPrice = add<Text>("Price");
		m.currentRideLogo = add<Image>("Logo");
		m.newBadge = add<RectTransform>("New");
		add<PackageSystemController>();
		foreach ((string sku, float added, bool isNew) in rides) {
			RideInfo ride = add<RideInfo>(sku);
			(ride.sku, ride.yearAndMonthAdded, ride.markAsNew) = (sku, added, isNew);
			ride.model = child("Model", ride.gameObject).transform;
			ride.metaInfo.levelName = sku + " level";
		}
		MainMenuKeyboardControlls keys = add<MainMenuKeyboardControlls>();
		foreach ((string field, string button) in new[] { ("nextButton", "nextRideButton"), ("previousButton", "previousRideButton"), ("rideButton", "rideButton"), ("lockedButton", "rideLockedButton") }) {
			set(keys, field, typeof(RideOverViewController).GetField(button).GetValue(m));
		}
		return m;
	}

	[Fact]
	public void mainMenuShowsTheRidesAndOpensOnlyOwnedOnes() {
		PlayerPrefs.SetString("lastActiveRide", "wheel");
		RideOverViewController m = menu(("swing", 201512f, true), ("wheel", 201501f, false), ("drop", 201506f, true));
		load();
		run(0.6f);
		Assert.Equal(new[] { "wheel", "drop", "swing" }, m.rideInfos.Select(r => r.sku));
		Assert.Equal("swing", m.rideInfos[m.rideIndex("swing")].sku);
		Assert.True(m.rideInfos[2].gameObject.activeSelf);
		Assert.NotEqual("Product infos could not be loaded", m.loadingText.text);
		Assert.Equal(0f, m.buyButton.transform.localScale.x);
		// setProducts(null) stands for a failed product query and shows the failure text.
		FRSShopBackend.Instance.setProducts(null);
		Assert.Equal("Product infos could not be loaded", m.loadingText.text);
		// Only swing, the ride shown so far, counts as seen.
		Assert.True(m.rideInfos[2].hasSeenInMenu());
		Assert.False(m.rideInfos[1].hasSeenInMenu());

		FRSShopBackend.Instance.setProducts(new[] { new Product("swing", "1,99 €"), new Product("wheel", "0,99 €") });
		run(1.1f);
		Assert.Equal("1,99 €", m.buyPrice.text);
		Assert.Equal(1f, m.buyButton.transform.localScale.x);
		Assert.Equal(1f, m.newBadge.localScale.x, 3);
		// One frame of Horizontal at 1 moves to the next ride, wrapping from index 2 to wheel at
		// index 0. Wheel's model settles at x 0, and as it is not new the badge hides.
		Host.Axis("Horizontal", 1f);
		Host.Frame();
		Host.Axis("Horizontal", 0f);
		run(1.1f);
		Assert.Equal(0f, m.rideInfos[0].model.localPosition.x);
		Assert.False(m.rideInfos[2].gameObject.activeSelf);
		Assert.Equal(0f, m.newBadge.localScale.x);
		m.previousRideButton.onClick.Invoke();
		run(1.1f);
		Assert.True(m.rideInfos[2].gameObject.activeSelf);

		// Buying without a completed purchase hides the buy button and shows the loading text.
		// After 2.1 s in all, the button and price are back and the loading text is hidden.
		m.buyButton.onClick.Invoke();
		run(0.6f);
		Assert.Equal((0f, 1f), (m.buyButton.transform.localScale.x, m.loadingText.transform.localScale.x > 0.3f ? 1f : 0f));
		run(1.5f);
		Assert.Equal((1f, 0f, "1,99 €"), (m.buyButton.transform.localScale.x, m.loadingText.transform.localScale.x, m.buyPrice.text));
		// The ride button loads nothing while swing is locked. After unlockForTest, the ride
		// button shows and the buy button hides. Submit then loads swing level, stores swing as
		// lastActiveRide and logs one loadRide event.
		m.rideButton.onClick.Invoke();
		Assert.Equal("", Application.loadedLevelName);
		FRSShopBackend.Instance.unlockForTest("swing");
		run(1.1f);
		Assert.Equal((1f, 0f), (m.rideButton.transform.localScale.x, m.buyButton.transform.localScale.x));
		press("Submit");
		Assert.Equal("swing level", Application.loadedLevelName);
		Assert.Equal("swing", PlayerPrefs.GetString("lastActiveRide"));
		Assert.Equal("loadRide name=swing,sku=swing", UnityEngine.Analytics.Analytics.events.Single());
		// Escape pressed and released over two frames requests quit.
		Host.Key(KeyCode.Escape, true);
		Host.Frame();
		Host.Key(KeyCode.Escape, false);
		Host.Frame();
		Assert.True(Application.quitRequested);
	}

	[Theory]
	[InlineData("drop", true, "drop")]
	[InlineData(null, false, "wheel")]
	[InlineData(null, true, "drop")]
	public void mainMenuOpensOnTheAdvertsRideElseTheLastPlayed(string advert, bool played, string expected) {
		FRS_InAppAdvertGUI.skuOfRideToOpen = advert;
		if (played) {
			PlayerPrefs.SetString("lastActiveRide", "drop");
		}
		RideOverViewController m = menu(("swing", 201512f, false), ("wheel", 201501f, false), ("drop", 201506f, false));
		load();
		Host.Frame();
		Assert.True(m.rideInfos[m.rideIndex(expected)].gameObject.activeSelf);
		Assert.Null(FRS_InAppAdvertGUI.getSkuOfRideToOpenAndClear());
	}

	[Fact]
	public void platformServicesGetWhatTheGameHandsThem() {
		StringWriter log = new StringWriter();
		System.IO.TextWriter console = System.Console.Out;
		System.Console.SetOut(log);
		AskForReview review = add<AskForReview>();
		review.AppName = "app_name";
		review.AppNameFallback = "Ride Sim";
		PushNotificationsIOS push = add<PushNotificationsIOS>();
		load();
		Host.Frame();
		Analytics.noteTransaction("swing", 1.99m, "EUR", "receipt", "signature");
		System.Console.SetOut(console);
		Assert.Contains("Please rate Ride Sim / If you enjoy using Ride Sim,", log.ToString());
		Assert.True(push.registered);
		Assert.Equal("transaction swing", UnityEngine.Analytics.Analytics.events.Single());

		// isIpad goes by more than the model string. The first model is not one, and Tablet is
		// while the screen is landscape. Once the width drops to 640, the screen reads as portrait
		// and isIpad turns false.
		SystemInfo.deviceModel = "iPhone7,2";
		Assert.False(DeviceDistinctor.isIpad());
		SystemInfo.deviceModel = "Tablet";
		Assert.True(DeviceDistinctor.isIpad());
		Assert.Equal(ScreenOrientation.Landscape, DeviceDistinctor.currentOrientation());
		Screen.width = 640;
		Assert.False(DeviceDistinctor.isIpad());
		Assert.Equal(ScreenOrientation.Portrait, DeviceDistinctor.currentOrientation());
	}
}
