/*
 * At Start, reads low-quality shader overrides from the marker components and collects every
 * Standard material from scene mesh renderers and materialsToForce. setShadersOnMaterials then
 * switches the collected materials between Standard and either their override or Mobile/Diffuse,
 * and enables reflection probe updating only for high quality. Shared materials are edited, so
 * every renderer using them changes. Disabling the component restores high quality.
 */
using UnityEngine;
using System.Collections.Generic;

public class LQShaderSetter : MonoBehaviour {
	
	/// <summary>
	/// The HashSet removes duplicates when many renderers share one material.
	/// </summary>
	private HashSet<Material> switchAbleMaterials = new HashSet<Material>();
	private Dictionary<Material, Shader> explicitLqShaders = new Dictionary<Material, Shader>();

	private Shader mobileDiffuse; 
	private Shader standard;

	public Material[] materialsToForce;

	void Start(){
		findExplicitLqShaders();
		findShaders();
		// Must run while materials still use Standard, because materials are selected by shader
		// name.
		findAllMaterials();
	}

	private void findExplicitLqShaders(){
		LQExplicitShaderForMaterial[] explicitShaders = FindObjectsOfType<LQExplicitShaderForMaterial>();

		foreach (LQExplicitShaderForMaterial explicitShader in explicitShaders) {
			// Dictionary.Add throws if two markers name the same material.
			explicitLqShaders.Add(explicitShader.materialWithStandardShader, explicitShader.lowQualityShader);
			Destroy(explicitShader);
		}
	}

	private void findShaders(){
		mobileDiffuse = Shader.Find("Mobile/Diffuse");
		standard = Shader.Find("Standard");
	}

	private void findAllMaterials(){
		MeshRenderer[] renderers = FindObjectsOfType<MeshRenderer>();

		List<Material> materialList = new List<Material>();
		foreach (MeshRenderer m in renderers) {
			materialList.AddRange(m.sharedMaterials);
		}

		//Add in special materials:
		materialList.AddRange(materialsToForce);

		foreach (Material m in materialList) {
			// Selection happens once, so materials created or assigned later are never switched.
			if(m.shader.name == "Standard")
				switchAbleMaterials.Add(m);
		}
	}

	public void setShadersOnMaterials(bool hiqhQuality){
		setReflectionProbes(hiqhQuality);

		foreach (Material m in switchAbleMaterials) {
			setShaderForMaterial(m, hiqhQuality);
		}
	}

	private void setReflectionProbes(bool enabled){
		ReflectionProbeUpdateController[] reflectionProbeUpdateControllers = FindObjectsOfType<ReflectionProbeUpdateController>();
		foreach (ReflectionProbeUpdateController c in reflectionProbeUpdateControllers) {
			c.enabled = enabled;
		}
	}

	private void setShaderForMaterial(Material m, bool highQuality){
		// In low quality an explicit override takes precedence over Mobile/Diffuse; high quality
		// always returns to Standard.
		Shader shader = highQuality ? standard : mobileDiffuse;
		if(!highQuality && explicitLqShaders.ContainsKey(m)){
			shader = explicitLqShaders[m];
		}
		m.shader = shader;
	}

	/// <summary>
	/// Switching back on disable leaves the shared materials on Standard once this component stops.
	/// </summary>
	void OnDisable(){
		setShadersOnMaterials(true);
	}
}
