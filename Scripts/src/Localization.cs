using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The texts from the strings file in Resources, one "key=text" a line.
/// </summary>
public class Localization {

	private static Localization instance;

	public static Localization Instance {
		get {
			if (instance == null) {
				instance = new Localization();
			}
			return instance;
		}
	}

	private Dictionary<string, string> strings = new Dictionary<string, string>();

	private Localization() {
		TextAsset file = Resources.Load<TextAsset>("strings");
		if (file == null) {
			Debug.LogWarning("No strings file in Resources");
			return;
		}
		foreach (string line in file.text.Split('\n')) {
			int separator = line.IndexOf('=');
			if (separator > 0) {
				strings[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim().Replace("\\n", "\n");
			}
		}
	}

	public string s(string key) {
		return getString(key, key);
	}

	public string s(string key, string fallback) {
		return getString(key, fallback);
	}

	/// <summary>
	/// The key's text, else the fallback, else the key.
	/// </summary>
	public string getString(string key, string fallback) {
		string text;
		if (key != null && strings.TryGetValue(key, out text)) {
			return text;
		}
		return string.IsNullOrEmpty(fallback) ? key : fallback;
	}
}
