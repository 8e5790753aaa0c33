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

		/// <summary>Classic from the menu, as a player reaches it (back from a game, so no intro).</summary>
		public static Play Mode(string button, bool lite = false, params string[] prefs)
		{
			var play = new Play("Menu", lite, null, new[] { "pf_fromGame\t1", "pf_WhatsNew_1_5_1\t1" }.Concat(prefs).ToArray());
			return play.Do("wait 0.5", "press btn_Play", "press " + button, "wait 1.6");
		}

		/// <summary>Waits a frame at a time, at most the seconds given, until the condition holds.</summary>
		public Play Until(System.Func<bool> condition, float seconds)
		{
			bool met = condition();
			for (int i = 0; i < seconds * 30 && !met; i++)
			{
				runner.Command("wait 0.0333");
				met = condition();
			}
			Xunit.Assert.True(met, "waited " + seconds + " s in vain\n" + Output);
			return this;
		}

		public Play Do(params string[] commands)
		{
			foreach (string c in commands) runner.Command(c);
			return this;
		}

		/// <summary>A fling from the bottom centre whose end x on screen sends the fruit to world x at the target's depth (fullTiltX: where a full tilt goes).</summary>
		public static string Aimed(float worldX, float fullTiltX, int endY)
		{
			float tilt = UnityEngine.Mathf.Clamp(worldX / fullTiltX, -1, 1);
			return "fling 160 20 " + (int)(160 + 160 * tilt) + " " + endY;
		}

		/// <summary>The strong fling that meets the balloon on its row, or null while that point is out of reach or in the vent grate's column (x 2.5 to 4.5), which would bank the fruit on into a blender.</summary>
		public static string BalloonFling(Transform balloon)
		{
			float x = balloon.position.x + (balloon.position.x < 0 ? 1 : -1) * 2 * 0.8f;
			return x > -4 && x < 2 ? Aimed(x, 4.8f, 320) : null;
		}

		public bool Saw(string text) { return Lines.Any(l => l.Contains(text)); }
		public int Count(string text) { return Lines.Count(l => l.Contains(text)); }
		public string Pref(string key) { return PlayerPrefs.All.Where(p => p.Key == key).Select(p => p.Value).FirstOrDefault(); }
		public static T Find<T>(string name) where T : Component { return Engine.Objects.First(g => g.name == name).GetComponent<T>(); }
		public bool HasQuit { get { return runner.HasQuit; } }
		public string Output { get { return string.Join("\n", Lines); } }
	}
}
