/*
 * Turns the human spawner on or off; turning it off also passes every active object tagged
 * humanTag to the spawner's removeHuman.
 */
using UnityEngine;

public class InteractivePeopleSettingEnforcer : MonoBehaviour {

	public HumansSpawner humanSpawner;

	public void enforce(bool enabled){
		if (enabled){
			activate();
		}else{
			deactivate();
		}
	}

	public void activate(){
		humanSpawner.enabled = true;
	}

	public void deactivate(){
		humanSpawner.enabled = false;
		removeRemainingHumans();
	}

	public string humanTag = "NavMesh Human";
	private void removeRemainingHumans(){
		GameObject[] humans = findHumans();
		foreach (GameObject h in humans){
			humanSpawner.removeHuman(h.transform);
		}
	}

	private GameObject[] findHumans(){
		return GameObject.FindGameObjectsWithTag(humanTag);
	}
}
