/*
 * Each frame, resets this object's local position to fixedLocalPos, in Update or LateUpdate
 * depending on the lateUpdate flag, so other movement is overridden.
 */
using UnityEngine;

public class FixedLocalPosition : MonoBehaviour {

    public Vector3 fixedLocalPos;
    /// <summary>
    /// Cached in Start; fixPos assumes Start has already run.
    /// </summary>
    Transform myTransform;
    public bool lateUpdate = true;

	// Use this for initialization
	void Start () {
        myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
        if (!lateUpdate)
        {
            fixPos();
        }
	}

    void LateUpdate()
    {
        if (lateUpdate)
        {
            fixPos();
        }
    }

    void fixPos()
    {
        myTransform.localPosition = fixedLocalPos;
    }
}
