/*
 * Shows and hides person models in ride seats. Start pools every seat as free and hides it;
 * FindSeat or SeatPersonRandomly takes a random seat out of freeModels, and SeatPerson swaps in a
 * mesh and material and scales the seat up with a tween. When the restraint controller reports
 * opened restraints, each occupied seat tweens to zero and goes back to the pool on completion.
 * takenSeatsButPersonsStillSearching counts seats reserved through FindSeat that the
 * renderer-taking SeatPerson overload has not yet filled.
 */
using UnityEngine;
using System.Collections.Generic;

public class FRS3_PeopleInRidePlacing : MonoBehaviour {

	public AbstractRestraintController restraintController;
	public List<SkinnedMeshRenderer> seatedModels;

	private float initalScale;
	private GoTweenConfig showGoConfig;
	private bool isUnseating = false;

	public List<SkinnedMeshRenderer> freeModels = new List<SkinnedMeshRenderer>();

	public event System.Action<int> OnPersonsUnseated;

	public int takenSeatsButPersonsStillSearching { get; private set; }

	void Start(){
		freeModels.AddRange(seatedModels);
		
		// Captures the first seat's scale as the show target before hideAll zeroes it; in the
		// reverse order seated people would appear at scale zero.
		showGoConfig = new GoTweenConfig().setEaseType(GoEaseType.ElasticInOut).scale(seatedModels[0].transform.localScale).setUpdateType(GoUpdateType.Update);
		hideAll();
		restraintController.OnRestraintsOpened += HandleOnRestraintsOpened;
	
		afterStart();
	}

	protected virtual void afterStart(){
	}

	protected virtual void HandleOnRestraintsOpened(){
		StartUnseatAll();
	}

	private void hideAll(){
		foreach (SkinnedMeshRenderer r in seatedModels){
			r.transform.localScale = Vector3.zero;
			r.gameObject.SetActive(false);
		}
	}

	public bool FindSeat(out Transform seatTransform){
		SkinnedMeshRenderer free = getFreeOne();
		if (free != null){
			seatTransform = free.transform;
			takenSeatsButPersonsStillSearching++;
			return true;
		}
		seatTransform = null;
		return false;
	}

	public bool SeatPersonRandomly(Mesh mesh, Material material){
		SkinnedMeshRenderer free = getFreeOne();
		if (free == null){
			return false;
		}
		SeatPerson(free.transform, mesh, material);

		return true;
	}

	public void SeatPerson(Transform targetTrans, SkinnedMeshRenderer skin){
		takenSeatsButPersonsStillSearching--;
		SeatPerson(targetTrans, skin.sharedMesh, skin.sharedMaterial);	
	}

	public void SeatPerson(Transform targetTrans, Mesh mesh, Material material){
		SkinnedMeshRenderer newSkin = targetTrans.GetComponent<SkinnedMeshRenderer>();
		newSkin.sharedMesh = mesh;
		newSkin.sharedMaterial = material;
		newSkin.gameObject.SetActive(true);

		showSeatAnimation(newSkin);
	}
	
	protected virtual void afterSeatedPerson(SkinnedMeshRenderer renderer){

	}
	
	private SkinnedMeshRenderer getFreeOne(){
		beforeGetFreeOne();

		int freeSeatCount = getFreeSeatCount();
		if (freeSeatCount > 0){
			// The upper bound is exclusive, so the index runs from 0 to count minus one; removing
			// the pick stops the same seat being handed out twice.
			int targetIndex = Random.Range(0, freeSeatCount);
			SkinnedMeshRenderer free = freeModels[targetIndex];
			freeModels.Remove(free);
			return free;
		}
		return null;
	}

	protected virtual void beforeGetFreeOne(){

	}

	private void showSeatAnimation(SkinnedMeshRenderer seatedRenderer){
		Transform seatTransform = seatedRenderer.transform;
		Go.killAllTweensWithTarget(seatTransform);
		Go.to(seatTransform, 0.5f, showGoConfig);
	}

	public bool IsASeatFree(){
		return getFreeSeatCount() > 0;
	}

	protected virtual int getFreeSeatCount(){
		return freeModels.Count;
	}

	public void StartUnseatAll(){
		// Each hide waits 2 seconds and then shrinks over 1 second.
		var hideGoConfig = new GoTweenConfig().setEaseType(GoEaseType.ElasticInOut).scale(Vector3.zero).setDelay(2f).setUpdateType(GoUpdateType.Update);
		int unseated = 0;
		IEnumerable<SkinnedMeshRenderer> renderers = modelsThatCanBeUnseated();
		foreach (SkinnedMeshRenderer r in renderers){
			if (!freeModels.Contains(r)){
				isUnseating = true;
				Transform t = r.transform;
				Go.killAllTweensWithTarget(t);
				var tween = Go.to(t, 1f, hideGoConfig);
				SkinnedMeshRenderer modelReference = r;
				// On completion the seat returns to freeModels and is deactivated; isUnseating
				// clears as soon as any one of these tweens finishes.
				tween.setOnCompleteHandler(delegate (AbstractGoTween agt){
						freeModels.Add(modelReference);
						t.gameObject.SetActive(false);
						isUnseating = false;
					});
				unseated++;
			}
		}
		// Fires at once with the number of hide tweens started, before any has completed.
		if (OnPersonsUnseated != null){
			OnPersonsUnseated.Invoke(unseated);
		}
	}

	protected virtual IEnumerable<SkinnedMeshRenderer> modelsThatCanBeUnseated(){
		return seatedModels;
	}

	public bool IsSittingAllowed(){
		return isUnseating == false && restraintController.isOpened();
	}
}
