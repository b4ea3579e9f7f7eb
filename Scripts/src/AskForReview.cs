/*
 * Builds a localized review prompt, replaces {TITLE} in both title and message with the app name,
 * and passes them with the launch-count and hour thresholds to the Android review prompt on start.
 */
using UnityEngine;
using Prime31;

public class AskForReview : MonoBehaviour {
	public string AppName;
	public string AppNameFallback;
	public string AppleAppId;
	public bool appNameAsLocalizable = true;
	
	public int launchCount = 3;
	public int hoursBetweenPrompts = 5;
	public int hoursToWaitForFirst = 1;
	
	// Use this for initialization
	void Start () {
		string title 	= Localization.Instance.getString("pleaseratetitle","Please rate {TITLE}");
		// When localizable, AppName is a localization key and AppNameFallback its default text;
		// otherwise AppName is shown as given.
		string appName	= appNameAsLocalizable ? Localization.Instance.getString( AppName, AppNameFallback ) : AppName;
		
		title = title.Replace("{TITLE}", appName);
		
		string message	= Localization.Instance.getString("pleaseratemessage", "If you enjoy using {TITLE}, would you mind taking a moment to rate it? It won't take more than a minute. Thanks for your support!");
		
		message = message.Replace("{TITLE}", appName);
				
		bool isLaunchLog	= false;
		
		EtceteraAndroid.askForReview( launchCount, hoursToWaitForFirst, hoursBetweenPrompts, title, message, isLaunchLog );
	}
}
