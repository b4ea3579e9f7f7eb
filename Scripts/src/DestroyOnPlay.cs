/*
 * Removes its whole game object as soon as play starts.
 */
using UnityEngine;

public class DestroyOnPlay : MonoBehaviour {

	void Awake(){
		Destroy(gameObject);
	}

}
