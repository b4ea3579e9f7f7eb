/*
 * Starts and stops the ParticleSystemsGroup on the object named "FIRE_EFFECT", which is looked up
 * on first use and cached. If none exists at Start, the fire button is destroyed.
 */
using UnityEngine;

public class FireEffectGUI : MonoBehaviour {
	
	private ParticleSystemsGroup _fire;
	public GameObject fireButton;
	
	private void Start() {
		if(fire == null) {
			Destroy(fireButton);
		}
	}
	
	public void startFire() {
		ParticleSystemsGroup fireEffect = fire;
		if(fireEffect != null) {
			fireEffect.Play();
		}
	}
	
	public void endFire() {
		ParticleSystemsGroup fireEffect = fire;
		if(fireEffect != null) {
			Debug.Log ("Stop");
			fireEffect.Stop();
		}
	}
	
	private ParticleSystemsGroup fire {
		get {
			if(_fire == null) {
				GameObject go = GameObject.Find("FIRE_EFFECT");
				if(go != null) {
					_fire = go.GetComponent<ParticleSystemsGroup>();
				}
			}
			return _fire;
		}
	}
}
