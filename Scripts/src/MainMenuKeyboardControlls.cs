using UnityEngine;
using UnityEngine.UI;
public class MainMenuKeyboardControlls : MonoBehaviour {

    [SerializeField]
    Button nextButton;
    [SerializeField]
    Button previousButton;
    [SerializeField]
    Button rideButton;
    [SerializeField]
    Button lockedButton;

    float lastRideSwitch = 0;
    float lastHorizontalAxis = 0;

    [SerializeField]
    float pauseBetweenRideSwitches = 1f;

    /// <summary>
    /// A new push of the horizontal axis switches the ride at once; held, it switches at most once
    /// a pauseBetweenRideSwitches.
    /// </summary>
    void Update() {
        float horizontalAxis = Input.GetAxisRaw("Horizontal");
        if (horizontalAxis != 0 && (lastHorizontalAxis == 0 || Time.time - lastRideSwitch >= pauseBetweenRideSwitches)) {
            (horizontalAxis > 0 ? nextButton : previousButton).onClick.Invoke();
            lastRideSwitch = Time.time;
        }
        lastHorizontalAxis = horizontalAxis;

        if (Input.GetButtonDown("Submit")) {
            // The ride button is shown (scaled up) only for a ride the player owns.
            (rideButton.transform.localScale.x > 0 ? rideButton : lockedButton).onClick.Invoke();
        }
    }


}
