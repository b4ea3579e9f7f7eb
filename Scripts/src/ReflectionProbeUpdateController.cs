using UnityEngine;

public class ReflectionProbeUpdateController : MonoBehaviour {
}
