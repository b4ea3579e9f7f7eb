using UnityEngine;
using UnityEngine.UI;
public class RotateWhenToggleOn : MonoBehaviour {
public Toggle toggle;
	private RectTransform myTransform;
	public float speed = 1f; 

	// Use this for initialization
	void Start () {
	myTransform = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
	if(toggle.isOn){
	// Degrees per second about local Z: speed 90 turns a quarter-turn each second.
	myTransform.Rotate(Vector3.back*Time.deltaTime*speed);
		}
	}
}
