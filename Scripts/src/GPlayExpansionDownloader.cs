using UnityEngine;
using System.Collections;

/// <summary>
/// Checks for the main expansion (OBB) file at startup and opens the "Initial Loading" level once
/// the file is present, fetching it first if needed.
/// </summary>
public class GPlayExpansionDownloader : MonoBehaviour {

	string expPath;
	bool downloadStarted;
	
	void Start()
	{
		tryStartingDownload();
	}
	
	void loadNextLevel()
	{
		// Load your Opening Level
		Application.LoadLevel("Initial Loading");
	}
	
	/// <summary>
	/// If no storage path is reported, the level is never loaded and the flow stops at the error
	/// status.
	/// </summary>
	void tryStartingDownload() {
		// Get path to OBB file directory
		expPath = GooglePlayDownloader.GetExpansionFilePath ();

		// If path to OBB file directory doesn't exist
		if (expPath == null) {
			setStatusText("Error: External storage is not available!");
		} else {

			// Check if OBB file is available at expected path
			string mainPath = GooglePlayDownloader.GetMainOBBPath (expPath);

			// If OBB not found on external device
			if (mainPath == null) {
				Debug.Log("Starting download of OBB expansion file");
				GooglePlayDownloader.FetchOBB ();
				setStatusText("Starting download of OBB expansion file ...");
				// Polls until the fetched file appears, then loads it before changing level.
				StartCoroutine(checkStatus());
			} else {
				loadNextLevel();
			}
		}
	}
	
	
	/// <summary>
	/// Checks every half second with no timeout, so it keeps waiting as long as the file never
	/// shows up.
	/// </summary>
	IEnumerator checkStatus()
	{
		string mainPath;
		do {
			yield return new WaitForSeconds(0.5f);
			mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            Debug.Log("OBB still not there...");

		} while( mainPath == null );

		// Once file exists during download run, start downloading
		if (!downloadStarted) {

			downloadStarted = true;
			string filepath = "file://"+mainPath;
			// Version 0 is the cache key. The level only changes when this load reports no error.
			WWW www = WWW.LoadFromCacheOrDownload(filepath, 0);
			
			yield return www;
			
			// Check download success
			if(www.error != null) {
				setStatusText("Error:\n"+www.error);
			} else {
				Debug.Log("OBB download finished");
				setStatusText("Finished downloading!");
				loadNextLevel();
			}
			www.Dispose();
		} else {
			loadNextLevel();
		}
	}
	
	void setStatusText(string text) {
		Debug.Log(text);
	}
	
}
