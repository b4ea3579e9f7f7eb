/*
 * Raises image-effect, particle and crowd limits one second after start and again whenever
 * SettingsController calls increaseQuality. Every raise is gated by
 * increaseQualityForThisPlatform, which returns false, so increaseQuality applies nothing. Each
 * raise looks up its targets in the scene and returns early when the owning component is missing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StandaloneQualityIncrease : MonoBehaviour {
	
	private int maxNonInteractivePeople = -1;
	private int maxInteractivePeople = -1;
	
	/// <summary>
	/// Original maximum particle counts, captured at the first call so later calls scale from them
	/// instead of compounding.
	/// </summary>
	private Dictionary<ParticleSystem,int> particleCounts;
	
	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForSeconds(1);
		
		increaseQuality();
	}
	
	public void increaseQuality() {
		
		if ( increaseQualityForThisPlatform() ) {
			increaseSSAO();
			increaseBloom();
			increaseSunShafts();
			increaseParticles();
			increaseNumOfPersons();
		}
	}
	
	
	private void increaseSSAO() {
		
		CameraChange camChanger = FindObjectOfType<CameraChange>(); 
		if (camChanger == null) {
			return;
		}
		camChanger.foreachCamera((c) =>{
			SSAOPro ssao = c.GetComponent<SSAOPro>();
			if (ssao != null) {
				ssao.Samples = SSAOPro.SampleCount.Medium;
				ssao.Downsampling = 1;
			}
		} );
	}
	
	private void increaseBloom() {
		
		CameraChange camChanger = FindObjectOfType<CameraChange>(); 
		if (camChanger == null) {
			return;
		}
		camChanger.foreachCamera((c) =>{
			MobileBloomC bloom = c.GetComponent<MobileBloomC>();
			if (bloom != null) {
				bloom.divisionFactor = 3;
			}
		} );	
	}
	
	
	private void increaseSunShafts() {
		
		CameraChange camChanger = FindObjectOfType<CameraChange>(); 
		if (camChanger == null) {
			return;
		}
		camChanger.foreachCamera((c) =>{
			SunShafts ss = c.GetComponent<SunShafts>();
			if (ss != null) {
				ss.resolution = SunShaftsResolution.High;
			}
		} );	
	}
	
	private void increaseParticles() {
		ParticleSystem[] ps = FindObjectsOfType<ParticleSystem>();
		
		if (particleCounts == null) {
			particleCounts = new Dictionary<ParticleSystem, int>();
			
			foreach( ParticleSystem p in ps ) {
				particleCounts.Add( p, p.maxParticles );
			}
		}
		
		foreach( KeyValuePair<ParticleSystem, int> p in particleCounts ) {
			// E.g. a system starting at 50 becomes 500 and stays 500 on later calls, since Max
			// keeps the larger of the current value and ten times the original.
			p.Key.maxParticles = Mathf.Max(p.Key.maxParticles , p.Value * 10);
		}
	}
	
	private void increaseNumOfPersons() {
		FRS3_SeatPeopleRandIfNoInteractivePeople peopleRand = FindObjectOfType<FRS3_SeatPeopleRandIfNoInteractivePeople>();
		
		if (peopleRand == null) {
			return;
		}
		
		// -1 means not yet captured; recording the originals once makes repeated calls set 20x and
		// 2x of them rather than multiplying again.
		if (maxNonInteractivePeople == -1) {
			maxNonInteractivePeople = peopleRand.maxPeople;
		}
		
		peopleRand.maxPeople = maxNonInteractivePeople * 20;
		
		HumansSpawner humSpawner = FindObjectOfType<HumansSpawner>();
		if (maxInteractivePeople == -1) {
			maxInteractivePeople = humSpawner.maxHumansCountInScene;
		}
		
		humSpawner.maxHumansCountInScene = maxInteractivePeople * 2;
		humSpawner.maxHumansToSpawnPerCheck = 3f;
	}
	
	private bool increaseQualityForThisPlatform() {
		return false;
	}
}
