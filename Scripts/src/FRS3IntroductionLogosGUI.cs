/*
 * Plays the intro: each logo starts at zero scale and tilted, grows elastically back to upright,
 * then ping-pongs back down. The second logo starts after a delay. When its tween completes, the
 * loading animation on FRS3LoadingGUI starts.
 */
using UnityEngine;

public class FRS3IntroductionLogosGUI : MonoBehaviour {
	public RectTransform loadingCircle;
	public RectTransform symetroLogo;
	public RectTransform frsLogo;
	public float symetroLogoSeconds = 2;
	public float frsLogoSeconds = 2.5f;
	
	private Vector3 initialSymetroLogoScale;

	// Use this for initialization
	void Start () {
		loadingCircle.localScale = Vector3.zero;

		initialSymetroLogoScale = symetroLogo.localScale;
		symetroLogo.localScale = Vector3.zero;
		frsLogo.localScale = Vector3.zero;
		
		GoTweenConfig conf = new GoTweenConfig().scale(initialSymetroLogoScale).setEaseType (GoEaseType.ElasticOut);
		conf.loopType = GoLoopType.PingPong;
		conf.iterations = 2;
		conf.localRotation(Vector3.zero);
		symetroLogo.localEulerAngles = Vector3.forward * 50;

		// The duration is halved because the two ping-pong iterations (grow, then shrink) together
		// take symetroLogoSeconds.
		Go.to(symetroLogo, symetroLogoSeconds / 2.0f, conf);

		// The same config is reused for the second logo, so it also gets this delay; with the
		// defaults it starts at 1.7 seconds.
		conf.delay = symetroLogoSeconds * 0.85f; //wait a little until starting showing
		
		conf.localRotation(Vector3.zero);
		frsLogo.localEulerAngles = Vector3.back * 45;
		Go.to(frsLogo, frsLogoSeconds / 2.0f, conf).setOnCompleteHandler( agt => {
			FindObjectOfType<FRS3LoadingGUI>().startLoadAnimation();
		});
		
		// This removes only this component, once both tweens have been scheduled.
		Destroy(this);
	}
}
