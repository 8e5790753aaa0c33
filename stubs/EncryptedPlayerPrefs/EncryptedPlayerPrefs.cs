// Small working replacement for the EncryptedPlayerPrefs plug-in: keeps ints under their keys
// through PlayerPrefs. The keys the game sets are kept and not used.
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	public static string[] keys = new string[0];

	public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
	public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }
	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
}
