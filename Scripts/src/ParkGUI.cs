/*
 * Drives the park button. If no ParkingCoordinator exists, the button and this object are
 * destroyed. A click resets the sliders, calls park and blinks the button yellow without end until
 * OnParkStopped fires. Releasing the Park input acts as a click.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParkGUI : MonoBehaviour {

	public Button parkButton;
	public MotorenGUI motorenGUI;
	private ParkingCoordinator parkCoordinator;
	
	private Color initalParkButtonColor;
	private GoTween blinkAnim;

	private void Start () {
		parkCoordinator = FindObjectOfType<ParkingCoordinator>();
		if(parkCoordinator == null) {
			Destroy(parkButton.gameObject); //no park because no SIMON
			Destroy(gameObject);
			return;
		}

		parkButton.onClick.AddListener( () => {
			resetSliders();				
			parkCoordinator.park();
			blinkButton();
		});
		parkCoordinator.OnParkStopped += () => {
			stopBlink();
		};
		// Saved so that stopBlink can restore the button colour when a blink ends.
		initalParkButtonColor = parkButton.targetGraphic.color;
	}

	private void resetSliders() {
		foreach(Scrollbar s in motorenGUI.sliders) {
			if(s.tag != "nopark") {
				// Sliders tagged "nopark" are left alone; middle-based fills reset to 0.5 and the
				// others to 0.
				s.value = s.GetComponentInChildren<ScrollbarFill>().middleBased ? 0.5f : 0f;
			}
		}
	}

	private void blinkButton() {
		// Removes any running blink first, so repeated clicks do not stack tweens.
		stopBlink();
		GoTweenConfig config = new GoTweenConfig();
		config.colorProp("color", Color.yellow);
		config.setEaseType(GoEaseType.StrongIn);
		config.setUpdateType(GoUpdateType.Update);
		// An iteration count of -1 loops the ping-pong until the tween is removed.
		config.iterations = -1;
		config.loopType = GoLoopType.PingPong;
		blinkAnim = Go.to(parkButton.targetGraphic, 0.5f, config);
	}

	private void stopBlink() {
		if(blinkAnim != null) {
			Go.removeTween(blinkAnim);
			parkButton.targetGraphic.color = initalParkButtonColor;
		}
	}

	private void Update() {
		if(Input.GetButtonUp("Park")) {
			parkButton.onClick.Invoke();
		}
	}
}
