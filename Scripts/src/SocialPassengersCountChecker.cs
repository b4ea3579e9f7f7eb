/*
 * Keeps a running total of unseated passengers in CryptoPlayerPrefs, posts it as a highscore and
 * requests an achievement from 300 on. Counts from the placing component's event are added only
 * when more than 66 s of real time have passed since the stored timestamp. That timestamp is
 * refreshed on every event and zeroed at start.
 */
using UnityEngine;

public class SocialPassengersCountChecker : MonoBehaviour {

	private const string timestampKey = "unseated_people_timestamp";
	private const string unseatedPeopleKey = "num_unseated_people";
	
	private FRS3_PeopleInRidePlacing peopleInRidePlacing;
	private FRS3_Social social;
	
	private long cachedUnseatedPeopleCount;
	
	// Use this for initialization
	void Start () {
		peopleInRidePlacing = FindObjectOfType<FRS3_PeopleInRidePlacing>();
		peopleInRidePlacing.OnPersonsUnseated += HandleOnPersonsUnseated;
		
		cachedUnseatedPeopleCount = savedUnseatedPeopleCount();
		
		refreshUnseatedPeopleTimestamp(true);
	}

	private void HandleOnPersonsUnseated (int incr)
	{
		// E.g. after start, events at 100 s and 130 s: 100 − 0 > 66 counts, but 130 − 100 does
		// not, and 130 becomes the new timestamp.
		if ( Time.realtimeSinceStartup - getUnseatedPeopleTimestamp() > 66 ) {
			increaseUnseatedPeopleCount(incr);
		}
		
		refreshUnseatedPeopleTimestamp();
	}
	
	private void refreshUnseatedPeopleTimestamp(bool zero = false) {
		CryptoPlayerPrefs.SetFloat(timestampKey, zero ? 0 : Time.realtimeSinceStartup);
	}
	
	private float getUnseatedPeopleTimestamp() {
		return CryptoPlayerPrefs.GetFloat( timestampKey, 0f );
	}

	private void increaseUnseatedPeopleCount( int num) {
		cachedUnseatedPeopleCount += num;
		
		CryptoPlayerPrefs.SetLong(unseatedPeopleKey, cachedUnseatedPeopleCount);
		FRS3_Social social = FRS3_Social.Instance;
		
		if (social != null) {
			// Once reached, the unlock is requested again on every counted event.
			if (cachedUnseatedPeopleCount >= 300) {
				social.unlockArchivement("com.syrolin.frs3.arch.firstpassengers");
			}
			social.postPassengersHighscore( cachedUnseatedPeopleCount );
		}
	}
	
	private long savedUnseatedPeopleCount() {
		return CryptoPlayerPrefs.GetLong(unseatedPeopleKey, 0);
	}
}
