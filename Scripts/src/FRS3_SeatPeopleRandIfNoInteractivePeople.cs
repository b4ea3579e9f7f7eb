/*
 * When the ride's restraints close and interactive people are switched off in the settings, fills
 * the ride with randomly dressed seated figures. Start finds the appearance data, seating helper
 * and restraint controller in the scene and subscribes to the closing event. Each event picks
 * random mesh and material pairs and hands them to the seating helper.
 */
using UnityEngine;

public class FRS3_SeatPeopleRandIfNoInteractivePeople : MonoBehaviour {
	HumanRandomAppearance randomAppearance;
	FRS3_PeopleInRidePlacing peopleInRidePlacing;
	ConstrainedRestraintController restraintController;
	public int maxPeople = 15;
	void Start(){
		randomAppearance = FindObjectOfType<HumanRandomAppearance> ();
		peopleInRidePlacing = FindObjectOfType<FRS3_PeopleInRidePlacing> ();
		restraintController = FindObjectOfType<ConstrainedRestraintController> ();

		restraintController.OnRestraintsClosing += HandleOnRestraintsClosing;
	}
	
	void HandleOnRestraintsClosing () {
		if (applies ()) {
			// Integer Range excludes its upper bound, so maxPeople 15 gives 7 to 14 people.
			int numberOfPeople = UnityEngine.Random.Range (maxPeople/2, maxPeople);
			for (int i = 0; i < numberOfPeople; i++) {
				int randomHumanInd = Random.Range (0, randomAppearance.possibleHumans.Length);
				HumanRandomAppearance.PossibleHuman possibleHuman = randomAppearance.possibleHumans [randomHumanInd];
				Material [] possibleMaterials =  possibleHuman.possibleMaterials;
				Material randomMaterial = possibleMaterials [UnityEngine.Random.Range (0, possibleMaterials.Length)];
				peopleInRidePlacing.SeatPersonRandomly (possibleHuman.mesh, randomMaterial);
			}
		}
	}
	private bool applies(){
		return !SettingsController.instance.isInteractivePeople ();
	}
}
