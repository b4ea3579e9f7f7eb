// Stand-in for the Prime31 Etcetera plugin's review prompt, a device dialog: logs the prompt it
// would show.
using UnityEngine;

namespace Prime31 {
	public static class EtceteraAndroid {
		public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isLaunchLog) {
			Debug.Log("Review prompt after " + launchesUntilPrompt + " launches, " + hoursUntilFirstPrompt + " h, then every "
				+ hoursBetweenPrompts + " h: " + title + " / " + message);
		}
	}
}
