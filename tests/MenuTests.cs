using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest {

	T add<T>(string name = null, GameObject parent = null) where T : Component { return child(name ?? typeof(T).Name, parent).AddComponent<T>(); }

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
		Assert.Equal((0.3f, 0.3f), (AudioListener.volume, PlayerPrefs.GetFloat("settings_volume")));
		Assert.All(cameras.cameras, c => Assert.False(c.GetComponent<MobileBloomC>().enabled));
		Assert.Equal(960, Screen.width);
		Assert.False(detail.activeSelf);
		Assert.Equal((LightShadows.None, LightRenderMode.ForceVertex, LightRenderMode.Auto), (sun.shadows, spot.renderMode, sun.renderMode));
		Assert.Equal(("Mobile/Diffuse", "Custom/LQ"), (standard.shader.name, special.shader.name));
		Assert.False(spawner.enabled);
		settings.setHqMaterials(true);
		settings.setDetailedModels(true);
		Assert.Equal(("Standard", "Standard"), (standard.shader.name, special.shader.name));
		Assert.True(detail.activeSelf);

		SystemInfo.deviceModel = "samsung GT-P5110";
		settings.setSSAO(true);
		Assert.All(cameras.cameras, c => Assert.False(c.GetComponent<SSAOPro>().enabled));
		SystemInfo.deviceModel = "Host device";
		cameras.cameras[0].GetComponent<SSAOPro>().ShaderSSAO.isSupported = false;
		settings.setSSAO(true);
		Assert.All(cameras.cameras, c => Assert.False(c.GetComponent<SSAOPro>().enabled));
		sun.color = new Color(1, 0.5f, 0, 0.5f);
		Host.Frame();
		SunShafts shafts = cameras.cameras[1].GetComponent<SunShafts>();
		Assert.Equal((false, 0.375f, SunShaftsResolution.Low), (shafts.enabled, shafts.sunShaftIntensity, shafts.resolution));
		Assert.Equal(sun.color, shafts.sunColor);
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
}
