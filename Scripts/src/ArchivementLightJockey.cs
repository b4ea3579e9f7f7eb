/*
 * Listens on each listed toggle and unlocks an achievement once every one has been switched on at
 * least once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ArchivementLightJockey : MonoBehaviour {
	
	private HashSet<Toggle> clickedButtons = new HashSet<Toggle>();
	
	public Toggle[] togglesThatHaveToBeActivated;
	
	void Start () {
		foreach( Toggle go in togglesThatHaveToBeActivated ) {
			Toggle toggle = go;
			
			go.onValueChanged
				.AddListener((bool v)=>{
					// Listeners are never removed, so this check stops them after the component is
					// destroyed; switching off is ignored.
					if (this != null && v) {
						clickedButtons.Add(toggle);
						
						if (clickedButtons.Count == togglesThatHaveToBeActivated.Length) {
							FRS3_Social.Instance.unlockArchivement("com.syrolin.frs3.arch.lightjockey");
							Destroy(this);
						}
					}
				});
		}
	}
}
