/*
 * Seat placement for rides with several gondolas: free seats are the inactive seat models under
 * the parent of each restraint that MultipleIndependentRestraintsController currently reports as
 * usable. The pool is rebuilt in beforeGetFreeOne at most once per unseat cycle, because the first
 * check sets updateLock and OnPersonsUnseated clears it.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class FRS3_PeopleInSingleGondolaRidesPlacing : FRS3_PeopleInRidePlacing {

	private MultipleIndependentRestraintsController multipleRestraintController;

	private bool updateLock;

	protected override void afterStart(){
		// Drops the seats pooled by the base Start, so the pool is filled only from usable
		// gondolas.
		freeModels.Clear();
		multipleRestraintController = FindObjectOfType<MultipleIndependentRestraintsController>();
		if (multipleRestraintController == null){
			Debug.LogError("This Component should only be used in conjunction with " + typeof(MultipleIndependentRestraintsController));
		}
		OnPersonsUnseated += HandleOnPersonsUnseated;
	}

	void HandleOnPersonsUnseated (int obj)
	{
		updateLock = false;
	}

	protected override IEnumerable<SkinnedMeshRenderer> modelsThatCanBeUnseated(){
		// Only seated (active) models: the empty seats here are never in freeModels.
		return modelsInApplicableGondolas().Where((m) => m.gameObject.activeSelf);
	}

	protected override void beforeGetFreeOne(){
		if (shouldUpdateFreeModelReferences()){
			updateFreeModelReferences();
		}
	}
	
	private bool shouldUpdateFreeModelReferences(){
		// The lock is set even when sitting is not allowed, so a check at that time also blocks
		// the rebuild until the next unseat.
		var shouldUpdate = IsSittingAllowed() && !updateLock;
		updateLock = true;
		return shouldUpdate;
	}
	
	private void updateFreeModelReferences(){
		freeModels.Clear();
		
		var inactiveModels = modelsInApplicableGondolas().Where((m) => !m.gameObject.activeSelf);
		freeModels.AddRange(inactiveModels);
	}
	
	
	private IEnumerable<SkinnedMeshRenderer> modelsInApplicableGondolas(){
		List<SkinnedMeshRenderer> models = new List<SkinnedMeshRenderer>();
		AbstractRestraintController[] restraints = multipleRestraintController.getCurrentRestraintsThatCanBeUsed();
		if (restraints != null){
			foreach (AbstractRestraintController r in restraints){
				// Inactive children are included because empty seats are inactive.
				SkinnedMeshRenderer[] seatModels = r.transform.parent.GetComponentsInChildren<SkinnedMeshRenderer>(true);
				models.AddRange(seatModels);
			}
		}
		
		return models;
	}
}
