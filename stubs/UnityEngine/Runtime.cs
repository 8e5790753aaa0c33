// Stand-in for the engine's (UnityEngine) runtime services: Time, Input, Screen, Application,
// Resources, PlayerPrefs, Debug, Handheld, SystemInfo and AudioListener. The example feeds Input and
// sets the project settings; what a player would see is printed through Engine.Print.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Gives simple engine services whose state is static and set by the example. Input reports
	/// only the touches and released keys last passed to Feed, and PlayerPrefs and Resources read
	/// from files.
	/// </summary>
	public enum RuntimePlatform { IPhonePlayer, Android }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Escape, Menu }
	public enum ForceMode { Force, Impulse, VelocityChange }
	public enum WrapMode { Default, Loop }

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static float realtimeSinceStartup { get; private set; }

		internal static void Advance(float realDelta)
		{
			realtimeSinceStartup += realDelta;
			// Unlike Unity, deltaTime is not capped by a maximum delta time, so all of a long real
			// frame passes into game time.
			deltaTime = realDelta * timeScale;
			time += deltaTime;
		}
		internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; timeScale = 1; }
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		public static Touch[] touches { get; private set; }
		public static Vector3 acceleration { get; set; }
		public static bool multiTouchEnabled = true;

		static Input() { touches = new Touch[0]; }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

		/// <summary>The example's input for the next frame: touches and keys released.</summary>
		public static void Feed(Touch[] frameTouches, params KeyCode[] released)
		{
			touches = frameTouches ?? new Touch[0];
			keysUp.Clear();
			foreach (KeyCode k in released) keysUp.Add(k);
		}
		internal static void Clear() { Feed(null); acceleration = new Vector3(0, 0, -1); }
	}

	public static class Screen
	{
		public static int width = 320;
		public static int height = 480;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void OpenURL(string url) { Engine.Print("Open URL: " + url); }
		public static void Quit() { Engine.ApplicationQuit(); Engine.Print("Application quits"); }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		/// <summary>The folder the TextAssets are read from (src/Resources).</summary>
		public static string Folder;

		/// <summary>Registers a built object as the prefab that Resources.Load gives for this path.</summary>
		public static void Register(string path, GameObject prefab)
		{
			Engine.MakeAsset(prefab);
			assets[path] = prefab;
		}

		public static Object Load(string path)
		{
			Object found;
			if (assets.TryGetValue(path, out found)) return found;
			if (Folder != null)
			{
				string file = Directory.Exists(Path.Combine(Folder, Path.GetDirectoryName(path)))
					? Directory.GetFiles(Path.Combine(Folder, Path.GetDirectoryName(path)), Path.GetFileName(path) + ".*").FirstOrDefault()
					: null;
				if (file != null) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			// A path with no registered asset and no matching file still gives a new AudioClip
			// named by the path, where Unity returns null.
			return new AudioClip { name = path };
		}
		/// <summary>
		/// This does nothing here, while Unity unloads unreferenced assets and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
		internal static void Clear() { assets.Clear(); }
	}

	public static class PlayerPrefs
	{
		static readonly SortedDictionary<string, string> values = new SortedDictionary<string, string>(StringComparer.Ordinal);
		static string file;

		/// <summary>Keeps the prefs in this file: loads it now and saves it on every change.</summary>
		public static void UseFile(string path)
		{
			file = path;
			values.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v; int i;
			return values.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue)
		{
			string v; float f;
			return values.TryGetValue(key, out v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : defaultValue;
		}
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void DeleteAll() { values.Clear(); Save(); }

		/// <summary>Every key and its value, in key order.</summary>
		public static IEnumerable<KeyValuePair<string, string>> All { get { return values.ToList(); } }

		static void Set(string key, string value) { values[key] = value; Save(); }
		static void Save()
		{
			if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
		}
		internal static void Clear() { values.Clear(); file = null; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(Convert.ToString(message, CultureInfo.InvariantCulture)); }
		public static void LogWarning(object message) { Engine.Print("Warning: " + message); }
		public static void LogError(object message) { Engine.Print("Error: " + message); }
	}

	public static class Handheld
	{
		public static void Vibrate() { Engine.Print("The handset vibrates"); }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in Android handset"; } }
	}

	public static class TouchScreenKeyboard
	{
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
	}

	/// <summary>The engine's web request. There is no network here: every request ends at once with an error.</summary>
	public sealed class WWW : YieldInstruction
	{
		public readonly string url;
		public WWW(string url) { this.url = url; }
		public string error { get { return "no network"; } }
		public string text { get { return ""; } }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}
}
