/*
 * Scrolls a Scrollbar each frame by a smoothed input axis scaled by speed and frame time, raising
 * OnDown when the raw axis leaves zero and OnUpDelayed half a second after it returns to zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScrollWithKeyboard : MonoBehaviour
{
	[SerializeField] string axisName;
	[SerializeField] Scrollbar scrollbar;
	[SerializeField] float speed = 1;
	public event System.Action OnDown;
	public event System.Action OnUpDelayed;
	bool firedBegin, firedEnd;

	void Start()
	{
		if (scrollbar == null)
			scrollbar = GetComponent<Scrollbar>();
	}

	public void setAxis(string axisName)
	{
		this.axisName = axisName;
	}

	void Update()
	{
		var value = Input.GetAxis(axisName);
		var valueRaw = Input.GetAxisRaw(axisName);
		if (valueRaw == 0 && !firedEnd && firedBegin)
		{
			if (OnUpDelayed != null)
			{
				StopAllCoroutines();
				StartCoroutine(delayedOnUp());
			}
			else
				firedBegin = false;
			firedEnd = true;
		}
		else if (valueRaw != 0 && !firedBegin)
		{
			if (OnDown != null)
				OnDown();
			firedEnd = false;
			firedBegin = true;
		}
		// The smoothed axis eases scrolling; axis 1 and speed 1 at 60 fps add about 0.017 per
		// frame.
		scrollbar.value += value * speed * Time.deltaTime;
	}

	IEnumerator delayedOnUp()
	{
		yield return new WaitForSeconds(0.5f);
		// Until firedBegin clears here, a new press raises no OnDown.
		firedEnd = false;
		OnUpDelayed();
		firedBegin = false;
	}
}
