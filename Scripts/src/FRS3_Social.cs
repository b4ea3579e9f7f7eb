using UnityEngine;

/// <summary>
/// Achievements and the passengers leaderboard, reported through the platform's Social service.
/// </summary>
public class FRS3_Social {

	public const string passengersLeaderboard = "com.syrolin.frs3.passengers";

	private static FRS3_Social instance;

	public static FRS3_Social Instance {
		get {
			if (instance == null) {
				instance = new FRS3_Social();
			}
			return instance;
		}
	}

	public void unlockArchivement(string id) {
		Social.ReportProgress(id, 100.0, (bool success) => { });
	}

	public void postPassengersHighscore(long count) {
		Social.ReportScore(count, passengersLeaderboard, (bool success) => { });
	}
}
