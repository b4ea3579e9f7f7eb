/*
 * Measures frames per second, averaged over updateInterval seconds of real time so that time
 * scaling does not affect it, and can draw the value on screen.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour {
	public float updateInterval = 0.5F; 
	public float fps = 30.0F; 
	private float lastInterval; 
	private int frames = 0; 
	public bool showGUI;
	public bool dontDestroy;

	void  Start ()
	{ 
		lastInterval = Time.realtimeSinceStartup; 
		frames = 0;
		
		if(dontDestroy)
			DontDestroyOnLoad(gameObject);
	}
	
	void  Update ()
	{ 
		++frames; 
		float timeNow = Time.realtimeSinceStartup; 
		if (timeNow > lastInterval + updateInterval)
		{ 
			// For example, 30 frames counted over 0.6 seconds give 50 fps.
			fps = frames / (timeNow - lastInterval); 
			frames = 0; 
			lastInterval = timeNow; 
		} 
	}
	
	void OnGUI()
	{
		if(showGUI) {
			int w = Screen.width, h = Screen.height; 
			GUIStyle style = new GUIStyle(); 
			Rect rect = new Rect(20, 20, w, h * 2 / 100);
			style.alignment = TextAnchor.UpperLeft; 
			// The font size is 10% of the screen height, so a 1080-pixel screen gets size 108.
			style.fontSize = h * 10 / 100; 
			style.normal.textColor = new Color (0.0f, 0.0f, 0.5f, 1.0f); 
			string text = string.Format("{0:0.} fps", fps); 
			GUI.Label(rect, text, style); 
		}
	}
}
