// Runs the example as a player would: a scene started, typed commands, the printed lines kept.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class Play
	{
		public readonly List<string> Lines = new List<string>();
		public readonly string PrefsFile;
		readonly Runner runner;

		public Play(string scene, bool lite = false, string prefsFile = null, params string[] prefs)
		{
			PrefsFile = prefsFile ?? Path.GetTempFileName();
			if (prefsFile == null) File.WriteAllLines(PrefsFile, prefs);
			runner = new Runner(lite, PrefsFile, Lines.Add);
			runner.Start(scene);
		}

		public Play Do(params string[] commands)
		{
			foreach (string c in commands) runner.Command(c);
			return this;
		}

		public bool Saw(string text) { return Lines.Any(l => l.Contains(text)); }
		public int Count(string text) { return Lines.Count(l => l.Contains(text)); }
		public string Pref(string key) { return PlayerPrefs.All.Where(p => p.Key == key).Select(p => p.Value).FirstOrDefault(); }
		public static T Find<T>(string name) where T : Component { return Engine.Objects.First(g => g.name == name).GetComponent<T>(); }
		public bool HasQuit { get { return runner.HasQuit; } }
		public string Output { get { return string.Join("\n", Lines); } }
	}
}
