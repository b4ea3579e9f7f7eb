/*
 * Base for components GameObjectPool calls when their object is pooled.
 */
using UnityEngine;

abstract public class IObjectAddedToPool : MonoBehaviour {
	public abstract void onAddedObjectToPool();
}
