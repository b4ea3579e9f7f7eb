/*
 * When its object returns to the pool, restarts its behavior by disabling and then re-enabling it.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

public class HumanPoolReseter : IObjectAddedToPool {

	public override void onAddedObjectToPool ()
	{
		Behavior humanPrefabBehavior = GetComponent<Behavior>();
		humanPrefabBehavior.DisableBehavior ();
		humanPrefabBehavior.EnableBehavior ();
	}
}
