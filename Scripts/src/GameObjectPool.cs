/*
 * Recycles prefab instances instead of creating new ones each time. requestInstance takes the
 * earliest stored instance for that prefab, or instantiates a new one, and records which prefab it
 * came from. addInstanceToPool notifies listeners, deactivates the instance and files it back
 * under that prefab. Handed-out instances keep whatever active state they had, so callers activate
 * them.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectPool : MonoBehaviour {
	Dictionary<Transform,List<Transform>> prefabPool = new Dictionary<Transform, List<Transform>>();
	Dictionary<Transform,Transform> instanceToPrefabMapping = new Dictionary<Transform, Transform> ();
	public Transform requestInstance(Transform prefab){
		Transform instance = pooledInstanceOfPrefab (prefab);
		if (instance == null) {
			instance = instantiateInstanceOfPrefab(prefab);
		}
		instanceToPrefabMapping [instance] = prefab; //assume theres no need to clear instance mapping - they are supposed to be reused
		return instance;
	}

	Transform pooledInstanceOfPrefab(Transform prefab){
		List<Transform> availableInstances = null;
		if (prefabPool.TryGetValue (prefab, out availableInstances) && availableInstances.Count > 0) {
			Transform result = availableInstances [0];
			availableInstances.RemoveAt (0);
			return result;
		}else{
			return null;
		}
	}
	Transform instantiateInstanceOfPrefab(Transform prefab){
		return Instantiate (prefab);

	}
	public void addInstanceToPool(Transform instance){
		IObjectAddedToPool [] listeners = instance.GetComponentsInChildren<IObjectAddedToPool>();
		if (listeners != null && listeners.Length > 0) {
			foreach(IObjectAddedToPool obj in listeners){
				obj.onAddedObjectToPool();
			}
		}
		instance.gameObject.SetActive (false);
		// Only instances handed out by requestInstance have a mapping, so any other Transform
		// makes this indexer throw.
		Transform prefab = instanceToPrefabMapping [instance];
		if (!prefabPool.ContainsKey (prefab)) {
			prefabPool.Add (prefab, new List<Transform>());
		}
		prefabPool [prefab].Add (instance);
	}
}
