/*
 * Lazily found or created singleton that stores graphics and audio options in PlayerPrefs and
 * re-applies all of them after any change. Each setter writes one key and then calls
 * enforceSettings. That method reads every option back through the getters and pushes it to the
 * audio listener, lights, camera image effects, screen resolution and helper components found with
 * FindObjectOfType. Most missing helpers are skipped silently. Every pass ends by asking the
 * StandaloneQualityIncrease component added in Awake to raise quality.
 */
using UnityEngine;

public class SettingsController : MonoBehaviour {

	private static SettingsController _instance;
	
	private StandaloneQualityIncrease qualityIncreaser;
	
	private GameObject[] detailedObjects;
	
	/// <summary>
	/// Returns the cached instance, else the first SettingsController in the scene, else one on a
	/// new GameObject; Unity's null check also treats a destroyed instance as missing.
	/// </summary>
	public static SettingsController instance {
		get {
			if( !_instance ) {
				_instance = FindObjectOfType( typeof( SettingsController ) ) as SettingsController;
				if( !_instance ) {
					GameObject go = new GameObject( "SettingsController" );
					_instance = go.AddComponent<SettingsController>();
				}
			}
			return _instance;
		}
	}
	
	void Awake() {
		// Must exist before Start, because enforceSettings, first run there, calls it.
		qualityIncreaser = gameObject.AddComponent<StandaloneQualityIncrease>();
	}
	
	
	/// <summary>
	/// Storage key names; renaming one makes previously saved values unreachable.
	/// </summary>
	private static readonly string volumeKey = "settings_volume";
	private static readonly string interactingPeopleKey = "settings_interactivepeople";
	private static readonly string bloomKey = "settings_bloom";
	private static readonly string halfResolutionKey = "settings_halfresolution";
	private static readonly string detailKey = "settings_detailed_models";
	private static readonly string aaKey = "settings_antialiasing";
	private static readonly string shadowsKey = "settings_shadows";
	private static readonly string hqShadowsKey = "settings_shadows_hq";
	private static readonly string hqLightsKey = "settings_hqlights";
	private static readonly string ssaoKey = "settings_ssao";
	private static readonly string ligthshaftKey = "settings_lightshaft";
	private static readonly string hqMaterialsKey = "settings_hqmaterials";
	

	// Use this for initialization
	void Start () {
		enforceSettings();
	}
	
	public void setVolume(float val ) {
		PlayerPrefs.SetFloat( volumeKey, val );
		enforceSettings();
	}
	
	public void setInteractingPeople( bool val ) {
		PlayerPrefs.SetInt( interactingPeopleKey, val ? 1 : 0 );
		enforceSettings();
	}
	
	public void setBloom( bool val ) {
		PlayerPrefs.SetInt( bloomKey, val ? 1 : 0 );
		enforceSettings();
	}
	
	public void setHalfResolution( bool val ) {
		PlayerPrefs.SetInt( halfResolutionKey, val ? 1 : 0 );
		enforceSettings();
	}
	
	public void setDetailedModels( bool val ) {
		PlayerPrefs.SetInt( detailKey, val ? 1 : 0 );
		enforceSettings();
	}
	
	public void setAntiAliasing( bool val ) {
		PlayerPrefs.SetInt( aaKey, val ? 1 : 0 );
		enforceSettings();
	}
	
	public void setShadows( bool val ) {
		PlayerPrefs.SetInt( shadowsKey, val ? 1 : 0 );
		enforceSettings();
	}
	
	public void setHqShadows( bool val ) {
		PlayerPrefs.SetInt( hqShadowsKey, val ? 1 : 0 );
		enforceSettings();
	}
	
	public void setHQLights( bool val ) {
		PlayerPrefs.SetInt( hqLightsKey, val ? 1 : 0 );
		enforceSettings();
	}
	
	public void setSSAO( bool val ) {
		PlayerPrefs.SetInt( ssaoKey, val ? 1 : 0 );
		enforceSettings();
	}
	
	public void setSunShafts( bool val ) {
		PlayerPrefs.SetInt( ligthshaftKey, val ? 1 : 0 );
		enforceSettings();
	}
	
	public void setHqMaterials( bool val ) {
		PlayerPrefs.SetInt( hqMaterialsKey, val ? 1 : 0 );
		enforceSettings();
	}
	
	/// <summary>
	/// Each inner setter enforces too, so one call runs enforceSettings four times.
	/// </summary>
	public void setImageEffects( bool val ) {
		setSSAO(val);
		setBloom( val );
		setSunShafts( val );
		enforceSettings();
	}
	
	/// <summary>
	/// Defaults when no key is stored: volume 1, half resolution off, every other option on.
	/// </summary>
	public float getVolume() {
		return PlayerPrefs.GetFloat( volumeKey, 1f );
	}
	
	public bool isInteractivePeople() {
		return PlayerPrefs.GetInt( interactingPeopleKey, 1 ) == 1;
	}
	
	public bool isBloom() {
		return PlayerPrefs.GetInt( bloomKey, 1 ) == 1;
	}
	
	public bool isHalfResolution() {
		return PlayerPrefs.GetInt( halfResolutionKey, 0 ) == 1;
	}
	
	public bool isDetailedModels() {
		return PlayerPrefs.GetInt( detailKey, 1 ) == 1;
	}
	
	public bool isAntiAliasing() {
		return PlayerPrefs.GetInt( aaKey, 1 ) == 1;
	}
	
	public bool isShadows() {
		return PlayerPrefs.GetInt( shadowsKey, 1 ) == 1;
	}
	
	/// <summary>
	/// True only when shadows are also on, whatever the HQ shadow key holds.
	/// </summary>
	public bool isHqShadows() {
		return isShadows() && 
			PlayerPrefs.GetInt( hqShadowsKey, 1 ) == 1;
	}
	
	public bool isHQLight() {
		return PlayerPrefs.GetInt( hqLightsKey, 1 ) == 1;
	}
	
	public bool isSSAO() {
		return PlayerPrefs.GetInt( ssaoKey, 1 ) == 1;
	}
	
	public bool isSunShafts() {
		return PlayerPrefs.GetInt( ligthshaftKey, 1 ) == 1;
	}
	
	public bool isHQMaterials() {
		return PlayerPrefs.GetInt( hqMaterialsKey, 1 ) == 1;
	}
	
	/// <summary>
	/// enforceShadows already runs enforceHqShadows, so it runs twice per pass. The quality
	/// increase runs last so its values win, e.g. sun shaft resolution set Low here becomes High
	/// there.
	/// </summary>
	private void enforceSettings() {
		enforceVolume();
		enforceInteractingPeople();
		enforceBloom();
		enforceHalfResolution();
		enforceAntiAliasing();
		enforceShadows();
		enforceHQLights();
		enforceSSAO();
		enforceLightShafts();
		enforceHQMaterials();
		enforceDetailedModels();
		enforceHqShadows();
		qualityIncreaser.increaseQuality();
	}

	private void enforceVolume() {
		float v = getVolume();
		AudioListener.volume = v;
	}
	
	private void enforceInteractingPeople() {
		bool v = isInteractivePeople();
		// Skipped when the scene has no enforcer.
		InteractivePeopleSettingEnforcer ipe = FindObjectOfType<InteractivePeopleSettingEnforcer>();
		if (ipe != null) {
			ipe.enforce( v );
		}
	}
	
	private void enforceBloom() {
		bool b = isBloom();
		CameraChange camChanger = FindObjectOfType<CameraChange>();
		if (camChanger != null) {
			// Cameras without a bloom component are left untouched.
			camChanger.foreachCamera( (cam) => {
				MobileBloomC bloom = cam.GetComponent<MobileBloomC>();
				if ( bloom != null ) {
					bloom.enabled = b;
				}
			} );
		}
	}
	
	private void enforceSSAO() {
		bool v = isSSAO();
		
		// On these exact device model strings SSAO is forced off whatever the stored option says.
		string[] problemDevices = new string[] { "LENOVO Lenovo B6000-H", "samsung GT-P5110", "samsung GT-P3113" };
		
		foreach( string dev in problemDevices ) {
			if (SystemInfo.deviceModel.Equals(dev)) {
				v = false;
			}
		}
		
		CameraChange camChanger = FindObjectOfType<CameraChange>();
		if (camChanger != null) {
			camChanger.foreachCamera( (cam) => {
				SSAOPro ssao = cam.GetComponent<SSAOPro>();
				if ( ssao != null ) {
					// v is shared across cameras, so once one camera's shader is unsupported,
					// every later camera also gets SSAO off.
					v = v && ssao.ShaderSSAO.isSupported;
					ssao.enabled = true; ssao.enabled = false; ssao.enabled = true;
					ssao.enabled = v;
					ssao.HighPrecision = false;
				}
			} );
		}
		
	}
	
	private void enforceLightShafts() {
		bool v = isSunShafts();
		CameraChange camChanger = FindObjectOfType<CameraChange>();
		if (camChanger != null) {
			camChanger.foreachCamera( (cam) => {
				SunShafts ss = cam.GetComponent<SunShafts>();
				if ( ss != null ) {
					// Same shared v as in enforceSSAO; resolution is always reset to Low before
					// enabling.
					v = v && ss.sunShaftsShader.isSupported;
					ss.resolution = SunShaftsResolution.Low;
					ss.enabled = v;
				}
			} );
		}
	}
	
	

	private void enforceHalfResolution() {
		bool v = isHalfResolution();
		if (v) {
			ScreenManager.instance.SetResolution( 0.5f, 0.5f );
		} else {
			ScreenManager.instance.SetResolution( 1f, 1f );
		}
	}
	
	private void enforceDetailedModels() {
		bool v = isDetailedModels();
		
		// Looked up once and cached, because FindGameObjectsWithTag returns only active objects
		// and this method deactivates them, so a later lookup would miss them.
		if (detailedObjects == null) {
			detailedObjects = GameObject.FindGameObjectsWithTag("optional_detail");
		}
		
		foreach( GameObject o in detailedObjects ) {
			o.SetActive( v );
		}
	}
	
	private void enforceAntiAliasing() {
	}
	
	private void enforceShadows() {
		bool v = isShadows();
		
		Light[] lights = FindObjectsOfType<Light>();
		foreach (Light l in lights) {
			// Only directional lights follow this option; other lights are handled by
			// enforceHqShadows.
			if (l.type == LightType.Directional) {
				l.shadows = v ? shadowType() : UnityEngine.LightShadows.None;
			}
		}
		
		enforceHqShadows();
	}
	
	private void enforceHqShadows() {
		bool v = (isShadows() && isHqShadows());
		// The computed value is overwritten, so every non-directional light ends up with shadows
		// off and strength 0.5.
		v = false;
		Light[] lights = FindObjectsOfType<Light>();
		
		foreach (Light l in lights) {
			if (l.type != LightType.Directional) {
				l.shadows = v ? shadowType() : UnityEngine.LightShadows.None;
				l.shadowStrength = 0.5f;
			}
		}
	}
	
	private LightShadows shadowType() {
		return LightShadows.Hard;
	}

	private void enforceHQLights() {
		bool v = isHQLight();
		Light[] lights = FindObjectsOfType(typeof(Light)) as Light[];
		
		foreach (Light l in lights) {
			// Lights of any type but directional and area switch between forced per-pixel and
			// per-vertex rendering.
			if (l.type != LightType.Directional && l.type != LightType.Area ) {
				l.renderMode = v ? LightRenderMode.ForcePixel : LightRenderMode.ForceVertex;
			}
		}
	}

	private void enforceHQMaterials() {
		bool v = isHQMaterials();
		LQShaderSetter shaderSetter = FindObjectOfType<LQShaderSetter>();
		// Unlike the other helpers, a missing shader setter logs a warning.
		if (shaderSetter == null) {
			Debug.LogWarning("Shader Setter not found in SettignsController?");
			return;
		}
		
		shaderSetter.setShadersOnMaterials( v );
	}
	
}
