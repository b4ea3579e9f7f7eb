/*
 * Runs a one-time benchmark. Every listed quality setting is enabled; then, while measured FPS
 * stays below the threshold, settings are tried off one at a time in list order, and each is kept
 * or restored depending on the FPS change. Afterwards completion is stored under a device-specific
 * PlayerPrefs key and the main menu loads. All waits use real time, so Time.timeScale does not
 * affect them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class FRS3_Benchmarker : MonoBehaviour {

	public FPSCounter fps;
	private SettingsController settings;
	private float oldFPS;

	public float reactIfFPSLowerThan = 18;
	public float minFPSIncreaseToDisableSetting = 1;

	public float delayUnitilStart = 5;

	void Start(){
		// A one-second counter interval sets the length of every measurement wait below.
		fps.updateInterval = 1;
		settings = SettingsController.instance;
		StartCoroutine(benchmark());
	}

	private IEnumerator benchmark(){
		List<Action<bool>> settingsToTry = new List<Action<bool>>();
		settingsToTry.Add(settings.setImageEffects);
		settingsToTry.Add(settings.setHqMaterials);
		settingsToTry.Add(settings.setSSAO);
		settingsToTry.Add(settings.setSunShafts);
		settingsToTry.Add(settings.setBloom);
		settingsToTry.Add(settings.setHQLights);
		settingsToTry.Add(settings.setDetailedModels);
		settingsToTry.Add(settings.setShadows);
		settingsToTry.Add(settings.setHqShadows);
		settingsToTry.Add(settings.setInteractingPeople);

		// Every setting starts on, so the loop works down from the full configuration.
		foreach (Action<bool> s in settingsToTry) {
			s.Invoke(true);
		}

		yield return waitRealSeconds(delayUnitilStart);
		yield return waitRealSeconds(fps.updateInterval);

		// Settings are tried in list order. The first check that finds acceptable FPS ends the
		// loop, and any remaining settings stay on.
		foreach (Action<bool> s in settingsToTry) {
			yield return waitRealSeconds(fps.updateInterval);
			if( fpsNotGood() ){
				Debug.Log("FPS not good");
				yield return StartCoroutine( trySettingOff(s) );
			}else{
				break;
			}
		}

		// Because the key includes the device model, each model records its own benchmark.
		PlayerPrefs.SetInt(benchmarkKey(), 1);

		LevelLoader.Instance.loadLevel("Main Menu");

	}



	/// <summary>
	/// Uses realtimeSinceStartup, so a changed timeScale does not stretch or shrink the wait.
	/// </summary>
	private IEnumerator waitRealSeconds(float secondsToWait){
		float start = Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup - start < secondsToWait )
			yield return 0;
	}

	private bool fpsNotGood(){
		return fps.fps < reactIfFPSLowerThan;
	}

	/// <summary>
	/// Re-enables the setting and records a baseline FPS. It then disables the setting and measures
	/// again after four intervals, giving the counter time to settle.
	/// </summary>
	private IEnumerator trySettingOff(Action<bool> settingAction){
		settingAction.Invoke(true);
		yield return waitRealSeconds(fps.updateInterval);
		oldFPS = fps.fps;
		
		yield return 0;

		settingAction.Invoke(false);
		
		yield return waitRealSeconds(fps.updateInterval * 4);

		string actionName = settingAction.Method.Name;
		Debug.Log (actionName);

		// A rise above minFPSIncreaseToDisableSetting keeps the setting off and logs an analytics
		// event. A rise from 0 up to that margin turns the setting back on. A drop leaves it off.
		// With baseline 15 and margin 1: 17 keeps it off, 15.5 restores it, 14 leaves it off.
		if(didSettingsIncreaseFPS()){
			Debug.Log("Setting changed: " + actionName);

			string eventTitle = "setting_changed_in_benchmark";
			Dictionary<string, object> properties = new Dictionary<string, object>();
			properties.Add("setting", actionName);
			Analytics.noteEvent(eventTitle, properties);
		}else if(!didSettingLowerFPS()){
			settingAction.Invoke(true);
		}
	}

	private bool didSettingsIncreaseFPS(){
		float fpsIncrease = fps.fps - oldFPS;
		if(fpsIncrease > minFPSIncreaseToDisableSetting){
			return true;
		}

		return false;
	}

	private bool didSettingLowerFPS(){
		float fpsIncrease = fps.fps - oldFPS;
		Debug.Log ("FPS DIFF: " + fpsIncrease);
		if(fpsIncrease < 0){
			return true;
		}
		return false;
	}

	public static string benchmarkKey(){
		return "frs3_did_new_benchmark_" + SystemInfo.deviceModel;
	}
}
