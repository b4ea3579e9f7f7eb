// Stand-in for the camera image effects (SSAO Pro, mobile bloom, sun shafts): a renderer's work,
// not rebuilt; the fields the scripts set are kept.
using UnityEngine;

public class SSAOPro : MonoBehaviour {
	public enum SampleCount { VeryLow, Low, Medium, High, Ultra }
	public Shader ShaderSSAO = Shader.Find("Hidden/SSAO Pro");
	public bool HighPrecision;
	public SampleCount Samples = SampleCount.Low;
	public int Downsampling = 2;
}

public class MobileBloomC : MonoBehaviour {
	public int divisionFactor = 4;
}

public enum SunShaftsResolution { Low, Normal, High }
public enum ShaftsScreenBlendMode { Screen, Add }

public class SunShafts : MonoBehaviour {
	public Shader sunShaftsShader = Shader.Find("Hidden/SunShaftsComposite");
	public SunShaftsResolution resolution = SunShaftsResolution.Normal;
	public ShaftsScreenBlendMode screenBlendMode;
	public int radialBlurIterations = 2;
	public float sunShaftBlurRadius = 2.5f;
	public Color sunColor = Color.white;
	public float sunShaftIntensity = 1.15f;
}
