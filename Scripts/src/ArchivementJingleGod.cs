/*
 * Unlocks an achievement once the number of distinct jingle ids reported by JingleController's
 * stop event equals the length of its available jingle list, then destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;


public class ArchivementJingleGod : MonoBehaviour {
	
	private JingleController jingleController;
	
	private HashSet<int> playedJingles = new HashSet<int>();
	
	void Start () {
		jingleController = FindObjectOfType<JingleController>();
		jingleController.OnJingleStopped += HandleOnJingleStopped;
	}

	void OnDisable() {
		jingleController.OnJingleStopped -= HandleOnJingleStopped;
	}

	void HandleOnJingleStopped (int obj) {
		playedJingles.Add(obj);
		
		if (playedJingles.Count == jingleController.availableJingles.Length) {
			FRS3_Social.Instance.unlockArchivement("com.syrolin.frs3.jingle");
			Destroy(this);
		}
	}
}
