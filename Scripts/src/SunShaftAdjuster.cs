/*
 * At Awake, finds the SunShafts effect on each camera that CameraChange iterates. Then, every
 * frame while the sun shafts setting is on, it copies the directional light's color into them and
 * enables them only when the light's alpha is at least 0.75.
 */
using UnityEngine;
using System.Collections.Generic;

public class SunShaftAdjuster : MonoBehaviour {

	public Light directionalLight;
	
	public SunShafts[] sunShafts;

	void Awake(){
		findSunShafts();
	}

	private void findSunShafts(){
		CameraChange cc = FindObjectOfType<CameraChange>();

		List<SunShafts> tmpSS = new List<SunShafts>();
		cc.foreachCamera( c => {
			SunShafts ss = c.GetComponent<SunShafts>();
			if(ss != null){
				tmpSS.Add(ss);
			}
		});
		sunShafts = tmpSS.ToArray();
		tmpSS = null;
	}
	
	// Update is called once per frame
	void Update () {
		if(sunShafts.Length != 0)
			adjustSunShafts();
	}

	private void adjustSunShafts(){

		// When the setting is off, the effects keep whatever state they already have.
		if(SettingsController.instance.isSunShafts()){
			foreach (SunShafts s in sunShafts) {
				s.screenBlendMode = ShaftsScreenBlendMode.Screen;
				s.radialBlurIterations = 1;
				s.sunShaftBlurRadius = 10;
				s.sunColor = directionalLight.color;

				// Intensity scales with the light's alpha; for example, alpha 0.8 gives 0.6. Below
				// 0.75 the effect is switched off instead.
				s.sunShaftIntensity = 0.75f * directionalLight.color.a;

				if(directionalLight.color.a < 0.75){
					s.enabled = false;
				}else{
					s.enabled = true;
				}
			}
		}

	}
}
