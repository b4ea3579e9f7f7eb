// Stand-in for the CryptoPlayerPrefs plugin (not the plugin): floats and longs kept in PlayerPrefs.
using UnityEngine;

public static class CryptoPlayerPrefs {
	public static float GetFloat(string key, float defaultValue) { return PlayerPrefs.GetFloat(key, defaultValue); }
	public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
	public static long GetLong(string key, long defaultValue) {
		return long.TryParse(PlayerPrefs.GetString(key, ""), out long value) ? value : defaultValue;
	}
	public static void SetLong(string key, long value) { PlayerPrefs.SetString(key, value.ToString()); }
}
