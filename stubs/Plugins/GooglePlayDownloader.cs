// Stand-in for the Google Play expansion-file downloader plugin: the expansion folder is a setting
// (expansionFilePath, null where no storage is available); the store's download is only logged.
using System.IO;
using System.Linq;
using UnityEngine;

public static class GooglePlayDownloader {
	public static string expansionFilePath;
	static GooglePlayDownloader() { Host.OnClear += () => expansionFilePath = null; }

	public static string GetExpansionFilePath() { return expansionFilePath; }

	/// <summary>The main .obb file in the folder, or null.</summary>
	public static string GetMainOBBPath(string expansionFilePath) {
		if (!Directory.Exists(expansionFilePath)) return null;
		return Directory.GetFiles(expansionFilePath, "main.*.obb").OrderBy(f => f).FirstOrDefault();
	}

	public static void FetchOBB() { Debug.Log("GooglePlayDownloader: asking the store for the expansion file"); }
}
