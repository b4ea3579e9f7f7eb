/*
 * Writes the localized string for key, or fallback, into the sibling Text once at Start, then
 * removes this component.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizedText : MonoBehaviour {

	public string key = string.Empty;

	public string fallback = string.Empty;

	Text myText;
	
	void Start () {
		myText = GetComponent<Text>();
		myText.text = Localization.Instance.s(key, fallback);

		Destroy(this);
	}	
}
