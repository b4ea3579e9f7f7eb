using UnityEngine;

/// <summary>
/// Plays and stops every particle system beneath it together.
/// </summary>
public class ParticleSystemsGroup : MonoBehaviour {

	public void Play() {
		foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) {
			p.Play();
		}
	}

	public void Stop() {
		foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) {
			p.Stop();
		}
	}
}
