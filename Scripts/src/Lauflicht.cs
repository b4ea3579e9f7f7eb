using UnityEngine;

public class Lauflicht : MonoBehaviour {
}
