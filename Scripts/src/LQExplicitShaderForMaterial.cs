/*
 * Scene marker that pairs a Standard-shader material with the shader LQShaderSetter applies to it
 * in low quality; LQShaderSetter reads these markers and destroys them.
 */
using UnityEngine;

public class LQExplicitShaderForMaterial : MonoBehaviour {

	public Material materialWithStandardShader; 
	public Shader lowQualityShader;
}
