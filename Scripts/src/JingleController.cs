using UnityEngine;

/// <summary>
/// Plays the jingles and tells when one stops, by a call or by reaching its end.
/// </summary>
public class JingleController : MonoBehaviour {

	public AudioSource[] availableJingles;

	public event System.Action<int> OnJingleStopped;

	private bool[] playing;

	void Awake() {
		playing = new bool[availableJingles.Length];
	}

	public void playJingle(int i) {
		availableJingles[i].Play();
		playing[i] = true;
	}

	public void stopPlayJingle(int i) {
		availableJingles[i].Stop();
		stopped(i);
	}

	void Update() {
		for (int i = 0; i < availableJingles.Length; i++) {
			if (playing[i] && !availableJingles[i].isPlaying) {
				stopped(i);
			}
		}
	}

	private void stopped(int i) {
		playing[i] = false;
		if (OnJingleStopped != null) {
			OnJingleStopped(i);
		}
	}
}
