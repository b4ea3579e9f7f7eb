/*
 * Generates one toggle per jingle of the JingleController and waits until a controller exists.
 * Turning a toggle on plays that jingle and turning it off stops it. When the controller reports
 * that a jingle stopped, its toggle is switched off, which runs the click handler with false. The
 * input buttons Jingle1 to Jingle12 flip toggles by index.
 */
using UnityEngine;
using UnityEngine.UI;

public class JingleGUI : AbstractGeneratedElementsInContainerGUI {
	private JingleController jingleController;
	private Toggle[] generatedToggles;
	
	protected override bool readyForCreation() {
		return findJingleController () != null;
	}
	

    protected override int getNumOfElements()
	{
		jingleController = findJingleController();
		if(jingleController != null) {
			int num = jingleController.availableJingles.Length;
			generatedToggles = new Toggle[num];
			
			// Subscribed when the elements are built; OnDestroy removes the handler.
			jingleController.OnJingleStopped += HandleOnJingleStopped;
			
			return num;
		} else {
			// A negative count creates no elements and removes the optional object.
			return -1;
		}
	}

	private void HandleOnJingleStopped (int i) {
		Toggle toggle = generatedToggles[i];
		if(toggle.isOn) {
			toggle.isOn = false;
		}
	}

	private void OnDestroy() {
		if(jingleController != null) {
			jingleController.OnJingleStopped -= HandleOnJingleStopped;
		}
	}

	protected override void customizeElement(int num, RectTransform rect)
	{
		bool first = num == 0;
		
		Toggle t = rect.GetComponent<Toggle>();
		
		Text jingleName = rect.FindChild("Button/Jingle Name").GetComponentInChildren<Text>();
		jingleName.text = jingleController.availableJingles[num].clip.name;
		GameObject separator = rect.Find("Trennstrich").gameObject;
		if(first) {
			// Element 0 is created first, so the base ordering puts it last in the container; that
			// is the one without a separator.
			Destroy(separator);
		}

		t.onValueChanged.AddListener(
			(bool b) => { handleJingleButtonClick(num, b); }
		);
		generatedToggles[num] = t;
	}

	private void handleJingleButtonClick(int i, bool b) {
		if(b) {
			jingleController.playJingle(i);
		} else {
			jingleController.stopPlayJingle(i);
		}
	}

	private JingleController findJingleController() {
		return FindObjectOfType(typeof(JingleController)) as JingleController;
	}

	private void Update() {
		// Stays null until getNumOfElements has run, so keys do nothing before generation.
		if(generatedToggles != null) {
			// Jingle1 to Jingle5 map to indices 18 to 22 (Jingle3 gives 20), and Jingle6 to
			// Jingle12 map to indices 5 to 11. These keys need at least 23 generated toggles.
			int offset = 18;
			for (int i = 1; i <= 5; ++i) { 
				if (Input.GetButtonDown ("Jingle" + i)) {
					int s = (i-1 + offset);
					generatedToggles[s].isOn = !generatedToggles[s].isOn;
				}
			}
			for (int i = 6; i <= 12; ++i) { 
				if (Input.GetButtonDown ("Jingle" + i)) {
					int s = (i-1);
					generatedToggles[s].isOn = !generatedToggles[s].isOn;
				}
            }

        }
    }
}
