/*
 * At Start, installs the given material as the scene skybox, then removes the script.
 */
using UnityEngine;

public class SetSkyboxGlobally : MonoBehaviour {

	public Material skyboxMaterial; 

	void Start () {
		RenderSettings.skybox = skyboxMaterial; 
		Destroy(this);
	}

}
