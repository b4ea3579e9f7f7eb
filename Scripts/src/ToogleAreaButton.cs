/*
 * Opens and closes panelToOpen with one 0.5 second scale tween from openedScale to closedScale,
 * played forward to close and backwards to open. The tween is kept after completion so it can
 * replay. Opening first closes each listed other area, and a click sets the button animator's
 * Activated flag before toggling.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToogleAreaButton : MonoBehaviour {

	public Vector3 closedScale = new Vector3(1,0,1);

	public Button button;

	public RectTransform panelToOpen;

	public GoEaseType easeType = GoEaseType.EaseOutBack;

	public ToogleAreaButton[] otherAreasToCloseOnOpen; 

	public bool instantCloseOnStart = true;

	public Vector3 openedScale = Vector3.zero;

	public bool IsPanelOpened {
		get {
			// The panel counts as open only at a y scale of exactly 1, so a panel mid-tween, or
			// one opened to another y, counts as closed.
			return panelToOpen.localScale.y == 1;
		}
	}

	Animator buttonAnimator;
	
	GoTween tween;

	void Start () {
		buttonAnimator = button.GetComponent<Animator>();
		registerEvents();

		// Zero means the panel's scale as set in the scene is used.
		if (openedScale == Vector3.zero) {
			openedScale = panelToOpen.localScale;
		}

		createPanelAnimations();
		if (instantCloseOnStart) {
			tween.complete();
		}
	}

	void registerEvents() {
		button.onClick.AddListener(buttonClicked);
	}

	void createPanelAnimations() {
		panelToOpen.localScale = openedScale;
		GoTweenConfig closeCfg = new GoTweenConfig().scale(closedScale, false).setEaseType(easeType);

		tween = Go.to(panelToOpen, 0.5f, closeCfg);
		tween.autoRemoveOnComplete = false;
	}

	void buttonClicked() {
		setButtonAnimationState();
		togglePanel();
	}

	public void close() {
		if (tween != null) {
			tween.playForward();
			setButtonAnimationState();
		}
	}

	public void open() {
		if (tween != null) {
			foreach(ToogleAreaButton tab in otherAreasToCloseOnOpen) {
				if (tab != null) {
					tab.close();
				}
			}

			tween.playBackwards();
		}
	}

	void setButtonAnimationState() {
		buttonAnimator.SetBool("Activated", !IsPanelOpened);
	}

	void togglePanel() {
		if (IsPanelOpened) {
			close();
		} else {
			open();
		}

	}
}
