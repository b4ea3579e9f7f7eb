/*
 * Records each spotlight's intensity from LightController at start and resets it every frame to
 * that base times a factor. The factor is 3 by default when HQ materials are on but HQ lights are
 * off, else 1. Starting from the recorded base keeps the factor from compounding frame after
 * frame.
 */
using UnityEngine;

public class SpotlightIntensityAdjuster : MonoBehaviour
{
	private LightController lightController;
	private float[] initialIntensities;
	
	public float intensityFactoryWhenHqMaterialsButNoHqLights = 3f;
	
	void Start()
	{
		lightController = FindObjectOfType<LightController>();
		findInitialIntensities();
	}

	private void findInitialIntensities() 
	{
		initialIntensities = new float[lightController. spots.Length];
		for (int i=0; i<lightController.spots.Length; i++)
		{
			initialIntensities[i]	= lightController.spots[i].intensity;
		}
	}
	
	void Update()
	{
		adjustLights();
	}

	private void adjustLights() 
	{
		float intensityFactor = 1f;
		
		if (SettingsController.instance.isHQMaterials() && !SettingsController.instance.isHQLight()) 
		{
			intensityFactor = intensityFactoryWhenHqMaterialsButNoHqLights;
		}
		
		for (int i=0; i<lightController.spots.Length; i++)
		{
			lightController.spots[i].intensity = initialIntensities[i]	* intensityFactor;
		}
	}
}
