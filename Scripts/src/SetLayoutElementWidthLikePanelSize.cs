/*
 * Every physics step, copies sourceRect's sizeDelta plus margin into layoutElement's minimum width
 * and height. A delayUntilDestruction other than -1 removes this component after that many
 * seconds, which freezes the last values.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SetLayoutElementWidthLikePanelSize : MonoBehaviour {

	public LayoutElement layoutElement;
	public RectTransform sourceRect;
	public Vector2 margin;
	public float delayUntilDestruction = -1;

	// Use this for initialization
	void Start () {
		if (delayUntilDestruction != -1) {
			StartCoroutine(destroy());
		}
	}

	IEnumerator destroy() {
		yield return new WaitForSeconds(delayUntilDestruction);
		Destroy(this);
	}

	void FixedUpdate () {
		if (layoutElement != null) {
			layoutElement.minWidth = sourceRect.sizeDelta.x + margin.x;
			layoutElement.minHeight = sourceRect.sizeDelta.y + margin.y;
		}
	}
}
