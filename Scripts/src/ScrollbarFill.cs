using UnityEngine;

/// <summary>
/// The fill of a motor slider; middleBased marks a slider whose neutral is its middle.
/// </summary>
public class ScrollbarFill : MonoBehaviour {
	public bool middleBased;
}
