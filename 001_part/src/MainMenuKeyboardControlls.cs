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



}
