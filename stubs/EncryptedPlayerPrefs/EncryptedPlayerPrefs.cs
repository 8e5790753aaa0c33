// Small working replacement for the EncryptedPlayerPrefs plug-in: keeps ints under their keys
// through PlayerPrefs, each with a check made from its key, its value and the game's keys. An entry
// whose check does not match (one written by hand) counts as absent.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	public static string[] keys = new string[0];

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key) && PlayerPrefs.HasKey(key + " check")
			&& PlayerPrefs.GetInt(key + " check") == Check(key, PlayerPrefs.GetInt(key));
	}
	public static int GetInt(string key) { return HasKey(key) ? PlayerPrefs.GetInt(key) : 0; }
	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.SetInt(key + " check", Check(key, value));
	}

	static int Check(string key, int value)
	{
		string text = key + "\n" + value + "\n" + string.Join("\n", keys);
		return BitConverter.ToInt32(SHA256.HashData(Encoding.UTF8.GetBytes(text)), 0);
	}
}
