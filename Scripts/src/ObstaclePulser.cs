/*
 * Pulses the obstacle radius between its start value and start plus diff, following |sin(time)|
 * and repeating every π seconds.
 */
using UnityEngine;

public class ObstaclePulser : MonoBehaviour {

	NavMeshObstacle obstacle;
	public float diff = -0.5f;
	float initialRadius;

	void Start () {
		obstacle = GetComponent<NavMeshObstacle>();
		initialRadius = obstacle.radius;
	}

	void Update () {
		obstacle.radius = initialRadius + Mathf.Abs(Mathf.Sin(Time.time)) * diff;
	}
}
