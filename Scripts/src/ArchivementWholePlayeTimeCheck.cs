/*
 * Accumulates total real play time across sessions in CryptoPlayerPrefs by adding the elapsed real
 * time every checkInterval seconds. After each addition it requests the highest reached of three
 * hour-based achievements, and it never stops checking.
 */
using UnityEngine;
using System.Collections;

public class ArchivementWholePlayeTimeCheck : MonoBehaviour {
	
	
	private const string timeKey = "whole_played_time";
	
	private float wholePlayedTime;
	private float lastStart;
	
	public float checkInterval = 60;
	
	void Start () {	
		StartCoroutine(check());
		
		refreshWholePlayedTime();
		lastStart = Time.realtimeSinceStartup;
	}

	private IEnumerator check() {
	
		while (true) {
			yield return new WaitForSeconds( checkInterval );

			updateWholePlayedTime();
			
			int oneHourInSeconds = 60 * 60;
			
			// Only one tier is requested per check, e.g. 18000 s (5 h) requests the five-hour one
			// but not the first-hour one; the same request repeats on every later check.
			if (wholePlayedTime >= oneHourInSeconds*10) {
				FRS3_Social.Instance.unlockArchivement("com.syrolin.frs3.arch.tenhour");
			} else if ( wholePlayedTime >= oneHourInSeconds * 5) {
				FRS3_Social.Instance.unlockArchivement("com.syrolin.frs3.arch.fivehour");
			} else if ( wholePlayedTime >= oneHourInSeconds) {
				FRS3_Social.Instance.unlockArchivement("com.syrolin.frs3.arch.firsthour");
			}
		}
	}

	private void refreshWholePlayedTime() {
		wholePlayedTime = CryptoPlayerPrefs.GetFloat(timeKey, 0f);
	}

	private void updateWholePlayedTime() 
	{
		// Counts all real time since the last sample, including time the game was paused.
		wholePlayedTime += Time.realtimeSinceStartup - lastStart;
		
		CryptoPlayerPrefs.SetFloat(timeKey, wholePlayedTime);
		
		lastStart = Time.realtimeSinceStartup;
	}
}
