/*
 * Builds a UI list by cloning a prefab into a layout container once the subclass reports it is
 * ready. Start runs onStart, then either generates at once or polls readyForCreation every half
 * second in a coroutine. Generation asks the subclass for a count, then clones, customizes,
 * parents and orders each element in turn. A count of zero or less creates nothing and destroys
 * the optional removeIfNothingToGenerate object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public abstract class AbstractGeneratedElementsInContainerGUI : MonoBehaviour {
	public RectTransform elementPrefab;
	public LayoutGroup targetContainer;
	public RectTransform scrollContainer;
	public GameObject removeIfNothingToGenerate;

	void Start() {
		onStart ();
		if (readyForCreation ()) {
			generateButtons ();
		} else {
			StartCoroutine(waitUntilReady ());
		}
	}
	
	IEnumerator waitUntilReady() {
		while(!readyForCreation ()) {
			yield return new WaitForSeconds(0.5f);
		}
		generateButtons ();
	}

	protected virtual void onStart() {

	}
		
	private void generateButtons() {
		int num = getNumOfElements();
		if (num <= 0 && removeIfNothingToGenerate != null) {
			Destroy(removeIfNothingToGenerate);
		}
		for (int i = 0; i < num; i++) {
			RectTransform e = generateNewElement(i);
			addRectToContainer(e);
			setOrderInContainer(i, e);
		}
	}

	private RectTransform generateNewElement(int num) {
		RectTransform e = Instantiate (elementPrefab);
		customizeElement(num, e);
		return e;
	}
	
	private void addRectToContainer(RectTransform newChild) {
		// Passing false keeps the prefab's local layout values instead of its world position.
		newChild.SetParent (targetContainer.GetComponent<RectTransform>(), false);
	}

	protected virtual void setOrderInContainer(int i, RectTransform newChild) {
		// Each new element goes to the front, so with three elements the container order ends up
		// 2, 1, 0.
		newChild.SetAsFirstSibling ();
	}
	
	protected abstract int getNumOfElements();
	
	protected abstract void customizeElement(int num, RectTransform rect);

	protected virtual bool readyForCreation() {
		return true;
	}

}
