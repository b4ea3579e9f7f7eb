using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each motor slider writes its value into the SimpleFloatValueProvider at the same index.
/// </summary>
public class MotorenGUI : MonoBehaviour {

	public Scrollbar[] sliders;
	public SimpleFloatValueProvider[] valueProviders;

	void Start() {
		for (int i = 0; i < sliders.Length; i++) {
			SimpleFloatValueProvider provider = valueProviders[i];
			sliders[i].onValueChanged.AddListener((float v) => { provider.value = v; });
			provider.value = sliders[i].value;
		}
	}
}
