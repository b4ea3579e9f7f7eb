/*
 * Fades hintText to transparent over 3 seconds with one reusable tween. showHint rewinds the
 * tween, sets the text (localized by key when localize is set) and plays the fade again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowTextHintGUI : MonoBehaviour {

	public bool localize = true;

	public Text hintText;

	GoTween tween;

	void Start () {
		createTween();
	}

	private void createTween() {
		Color c = hintText.color;
		c.a = 0;
		tween = new GoTween(hintText, 3, new GoTweenConfig().colorProp("color", c, false).setEaseType(GoEaseType.EaseInQuad), null);
		tween.autoRemoveOnComplete = false;
		Go.addTween(tween);

		// Completing at once hides the text until the first hint, and the kept tween can be
		// replayed.
		tween.complete();
	}

	public void showHint(string text, float hideAfterSeconds = 4) {
		tween.rewind(true);

		if (localize) {

			Debug.Log("Localize: " + text);
			text = Localization.Instance.s(text);
		}

		hintText.text = text;

		tween.playForward();
	}
}
