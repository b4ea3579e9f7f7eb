using UnityEngine;

/// <summary>
/// Shows the loading circle, then loads the benchmark level on a device not yet benchmarked, else
/// the main menu.
/// </summary>
public class FRS3LoadingGUI : MonoBehaviour {

	public RectTransform loadingCircle;
	public string benchmarkLevel = "Benchmark";

	public void startLoadAnimation() {
		Go.to(loadingCircle, 0.5f, new GoTweenConfig().scale(Vector3.one).setEaseType(GoEaseType.EaseOutBack)).setOnCompleteHandler(agt => {
			bool benchmarked = PlayerPrefs.GetInt(FRS3_Benchmarker.benchmarkKey(), 0) == 1;
			LevelLoader.Instance.loadLevel(benchmarked ? "Main Menu" : benchmarkLevel);
		});
	}
}
