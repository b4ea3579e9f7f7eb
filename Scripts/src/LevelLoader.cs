using UnityEngine;

public class LevelLoader {

	private static LevelLoader instance;

	public static LevelLoader Instance {
		get {
			if (instance == null) {
				instance = new LevelLoader();
			}
			return instance;
		}
	}

	public void loadLevel(string name) {
		Application.LoadLevel(name);
	}
}
