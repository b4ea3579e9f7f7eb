/*
 * Routes button input and public UI calls to scene effects: time scaling, fog particles, horn
 * audio and time of day. Each target is looked up on first use, by type or by the object names
 * "FOG" and "HORN SOUND", and cached in a private field. A missing target makes the matching calls
 * do nothing.
 */
using UnityEngine;

public class EffectsGUI : MonoBehaviour {

	private TimeFactorizing _timeFactorizing;
	private ParticleSystem _fog;
	private DayNight _daynight;
	private AudioSource _horn;
	[SerializeField] private string slowMoButton = "SlowMo";
	[SerializeField] private string fastForwardButton = "FastForward";

	private void Update() {
		// Slow motion and fast forward share one release branch, so releasing either button stops
		// time factorizing. Because of the else-if chain, a press takes precedence over a release
		// in the same frame.
		if (Input.GetButtonDown(slowMoButton)) {
			startSlowMo();
		} else if (Input.GetButtonDown(fastForwardButton)) {
			startSpooling();
		} else if (Input.GetButtonUp(slowMoButton) || Input.GetButtonUp(fastForwardButton)) {
			endTimeFactorizing();
		}

		if (Input.GetButtonDown("Horn")) {
			startHorn();
		} else if (Input.GetButtonUp("Horn")) {
			endHorn();
		}

		if (Input.GetButtonUp("Fog") && fog != null) {
			// Fog is found by the object name "FOG"; without it the key does nothing.
			setFog(!fog.isPlaying);
		}
	}

	public void startSlowMo() {
		TimeFactorizing timeFactorizing = TimeFactorizing;
		if(timeFactorizing != null) {
			timeFactorizing.startSlowMo ();
		}
	}
	
	public void startSpooling() {
		TimeFactorizing timeFactorizing = TimeFactorizing;
		if(timeFactorizing != null) {
			timeFactorizing.startSpooling ();
		}
	}
	
	public void endTimeFactorizing() {
		TimeFactorizing timeFactorizing = TimeFactorizing;
		if(timeFactorizing != null) {
			timeFactorizing.stopFactorizing ();
		}
	}
	
	private TimeFactorizing TimeFactorizing {
		get {
			// Until an instance is found, the scene search is repeated on every access.
			if(_timeFactorizing == null) {
				_timeFactorizing = FindObjectOfType(typeof(TimeFactorizing)) as TimeFactorizing;
			}
			return _timeFactorizing;
		}
	}

	public void setFog(bool val) {
		if(fog == null) {
			return;
		}
		if(val) {
			fog.Play();
		} else {
			fog.Stop();
		}
	}
	
	private ParticleSystem fog {
		get {
			if(_fog == null) {
				GameObject go = GameObject.Find("FOG");
				if(go != null) {
					_fog = go.GetComponent<ParticleSystem>();
				}
			}
			return _fog;
		}
	}

	public void dayNightChanged(float val) {
		DayNight daynight = DayNight;
		if(daynight != null) {
			// Maps a fraction of the day to hours, so 0.5 becomes 12 and 1 becomes 24.
			daynight.moveToHourOfDay = val * 24f;
		}
	}
	
	private DayNight DayNight {
		get {
			if(_daynight == null) {
				_daynight = FindObjectOfType(typeof(DayNight)) as DayNight;
			}
			return _daynight;
		}
	}

	public void startHorn() {
		AudioSource hornSnd = hornSound;
		if(hornSnd != null) {
			hornSnd.Play();
		}
	}

	public void endHorn() {
		AudioSource hornSnd = hornSound;
		if(hornSnd != null) {
			hornSnd.Stop();
		}
	}
	
	private AudioSource hornSound {
		get {
			if(_horn == null) {
				GameObject go = GameObject.Find("HORN SOUND");
				if(go != null) {
					_horn = go.GetComponent<AudioSource>();
				}
			}
			return _horn;
		}
	}
}
