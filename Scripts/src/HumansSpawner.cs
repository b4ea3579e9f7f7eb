/*
 * Keeps the scene populated with pooled humans up to maxHumansCountInScene. A repeating coroutine
 * wakes every checkIntervalInSeconds. While the scene is under the cap, it takes instances from
 * the pool, places each at a random spawn point, activates it and gives it a random appearance,
 * then checks whether its behavior tree gets it moving. removeHuman is the only place the count
 * drops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;

public class HumansSpawner : MonoBehaviour {
	public int maxHumansCountInScene = 20;
	public Transform [] humanPrefabs;
	public Transform [] spawnPoints;
	public float checkIntervalInSeconds = 2;
	public float maxHumansToSpawnPerCheck = 2;
	GameObjectPool pool;
	HumanRandomAppearance randomAppearance;
	private int CurrentHumanCountInScene { set; get;}

	// Use this for initialization
	void Start () {
		pool = gameObject.AddComponent<GameObjectPool> ();
		randomAppearance = GetComponent<HumanRandomAppearance> ();
		StartCoroutine (checkRoutine());
	}

	IEnumerator checkRoutine(){

		while (true) {
			yield return new WaitForSeconds(checkIntervalInSeconds);
			// Disabling the component does not stop this coroutine, so the enabled check is what
			// pauses spawning.
			if (enabled && maxHumansNotReached() ){
				spawnNewHumans();
			}
		}

	}


	private bool maxHumansNotReached(){
		return CurrentHumanCountInScene < maxHumansCountInScene;
	}
	private void spawnNewHumans(){
		// Float Range includes its upper bound, and the loop below runs once for each started
		// unit, so 2.4 spawns three humans. The Min caps this, so at 18 of 20 humans only two
		// spawn.
		float humansToSpawnCount = Random.Range (0, maxHumansToSpawnPerCheck + 1);
		humansToSpawnCount = Mathf.Min (maxHumansCountInScene - CurrentHumanCountInScene, humansToSpawnCount);
		for (int i = 0; i < humansToSpawnCount; i++) {
			Transform humanPref = humanPrefabs[Random.Range(0, humanPrefabs.Length)];
			Transform newHuman = pool.requestInstance (humanPref);
			CurrentHumanCountInScene++;
			positionNewHuman(newHuman);
			newHuman.gameObject.SetActive(true);
			randomAppearance.assignRandomAppearance(newHuman.GetComponentInChildren<SkinnedMeshRenderer>());
			StartCoroutine(delayedBeahaviorEnabling(newHuman.position, newHuman));
		}
		
	}
	IEnumerator delayedBeahaviorEnabling(Vector3 startPosition, Transform instance){
		yield return 0;
		BehaviorTree tree = instance.GetComponent<BehaviorTree> ();
		if (tree == null) {
			Debug.LogWarning ("Why tree null???");
			yield break;
		} else {
			yield return new WaitForSeconds (3);

			if (startPosition == instance.position) {
				instance.name = string.Empty + UnityEngine.Random.Range(0,1000);
				Debug.LogWarning ("Didn't move!!!" + instance.name);
				tree.DisableBehavior ();
				yield return new WaitForSeconds (0.2f);
				tree.EnableBehavior ();
			}
		}
	}
	public void removeHuman(Transform human){
		pool.addInstanceToPool (human);
		CurrentHumanCountInScene -=1;
	}
	void positionNewHuman(Transform newHuman){
		Transform randomSpawnPoint = spawnPoints [Random.Range (0, spawnPoints.Length)];
		Vector3 randomPositionOnSpawnPoint = randomSpawnPoint.position;
		newHuman.position = randomPositionOnSpawnPoint;
	}
}
