// Does the engine's part: the project settings, the prefabs, the scenes' builders, the frame loop
// (30 frames a second) and the typed commands turned into input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Example
{
	public class Runner
	{
		/// <summary>
		/// One frame lasts 1/30 s, about 0.0333 s. Wait and Fling convert seconds into frames with
		/// this value.
		/// </summary>
		public const float FrameTime = 1f / 30f;
		readonly bool lite;

		public Runner(bool lite, string prefsFile, Action<string> output)
		{
			this.lite = lite;
			// Engine.Reset runs first, and every setting below is applied after it.
			Engine.Reset();
			Engine.Output = output;
			Application.platform = RuntimePlatform.Android;
			Screen.width = 320;
			Screen.height = 480;
			Time.timeScale = 2;
			// This may be null when no src/Resources folder is found.
			Resources.Folder = FindResources();
			if (prefsFile != null) PlayerPrefs.UseFile(prefsFile);
			// Prefabs are registered before any scene is loaded by Start.
			Engine.Build(Prefabs.Register);
			// Every scene creates the marker objects before its own builder runs.
			Engine.Scenes["Menu"] = () => { Markers(); MenuScene.Build(); };
			Engine.Scenes["Mode_Classic"] = () => { Markers(); KitchenScene.BuildClassic(); };
			Engine.Scenes["Mode_Zen"] = () => { Markers(); KitchenScene.BuildZen(); };
			Engine.Scenes["Mode_BalloonPop"] = () => { Markers(); BalloonPopScene.Build(); };
		}

		public bool HasQuit { get { return Engine.HasQuit; } }

		public void Start(string scene) { Engine.LoadScene(scene); }

		// The build's marker objects: the Google Play build always, the lite flavour with --lite.
		void Markers()
		{
			new GameObject("mgr_AndroidGoogle");
			if (lite) new GameObject("mgr_LiteVersion");
		}

		static string FindResources()
		{
			// The search walks from the app's base directory up through each parent and returns
			// the first src/Resources it finds. It gives null once it passes the root.
			for (string dir = AppContext.BaseDirectory; dir != null; dir = Path.GetDirectoryName(dir))
			{
				string candidate = Path.Combine(dir, "src", "Resources");
				if (Directory.Exists(candidate)) return candidate;
			}
			return null;
		}

		public void Wait(float seconds)
		{
			// Seconds are rounded to whole frames. For example, 1 s gives 30 frames, while 0.01 s
			// rounds to 0 frames and runs none. The loop stops early if the app quits.
			int frames = Mathf.RoundToInt(seconds / FrameTime);
			for (int i = 0; i < frames && !HasQuit; i++) Engine.Frame(FrameTime);
		}

		void Frame() { Engine.Frame(FrameTime); }

		public void Command(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return;
			// The rest is everything after the first word, trimmed, with its inner spacing kept.
			// For example, "press  btn_Play" gives "btn_Play".
			string rest = line.Trim().Substring(words[0].Length).Trim();
			try
			{
				switch (words[0])
				{
					// A missing value raises IndexOutOfRangeException and a non-number raises
					// FormatException. Both are caught below, while any other exception
					// propagates.
					case "wait": Wait(Number(words[1])); break;
					case "fling":
						Fling(new Vector2(Number(words[1]), Number(words[2])), new Vector2(Number(words[3]), Number(words[4])), words.Length > 5 ? Number(words[5]) : 0.1f);
						break;
					case "press": Press(rest); break;
					case "key": Key(rest); break;
					case "shake":
						// A shake lasts exactly one frame of strong acceleration and is then set
						// back to (0, 0, -1).
						Input.acceleration = new Vector3(2, 2, -1);
						Frame();
						Input.acceleration = new Vector3(0, 0, -1);
						break;
					case "alert":
						// A frame runs only when a shown alert has the named button.
						if (!EtceteraAndroidManager.PressAlertButton(rest)) Engine.Print("Error: no alert shows a button " + rest);
						else Frame();
						break;
					case "pause": Engine.Print("The app goes to the background"); Engine.ApplicationPause(true); break;
					case "resume": Engine.Print("The app comes back"); Engine.ApplicationPause(false); Frame(); break;
					case "text": Text(rest); break;
					case "prefs":
						foreach (var pair in PlayerPrefs.All) Engine.Print(pair.Key + " = " + pair.Value);
						break;
					default: Engine.Print("Error: unknown command " + words[0]); break;
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
			{
				Engine.Print("Error: " + line + ": the command's values are missing or wrong");
			}
		}

		/// <summary>
		/// The invariant culture makes "0.5" parse the same whatever the machine's locale.
		/// </summary>
		static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

		static GameObject Named(string name, bool activeOnly)
		{
			// This returns the first match in Engine.Objects order. With activeOnly false it also
			// finds inactive objects, which lets Text read hidden labels.
			return Engine.Objects.FirstOrDefault(g => g.name == name && (g.active || !activeOnly));
		}

		void Press(string name)
		{
			GameObject go = Named(name, true);
			// A control must be active, lie on shown panels and have a UIButton component. Toggles
			// and panel buttons qualify through Control's UIButton constraint.
			UIButton control = go == null || !OnShownPanels(go.transform) ? null : go.GetComponent<UIButton>();
			if (control == null) { Engine.Print("Error: no control named " + name); return; }
			control.Press();
			Frame();
		}

		/// <summary>A panel off the screen can't be touched: each panel above the control must be the one its manager shows.</summary>
		static bool OnShownPanels(Transform control)
		{
			// The walk starts at the control itself and goes up to the root. A panel is checked
			// only when its direct parent holds a UIPanelManager. For example, btn_ParadeApple
			// passes through pnl_MainMenu, which must be UI's current panel.
			for (Transform t = control; t != null; t = t.parent)
			{
				UIPanelBase panel = t.GetComponent<UIPanelBase>();
				UIPanelManager manager = t.parent == null ? null : t.parent.GetComponent<UIPanelManager>();
				if (panel != null && manager != null && manager.CurrentPanel != panel) return false;
			}
			return true;
		}

		void Key(string name)
		{
			KeyCode key;
			// Key names are case-sensitive enum names, and None is refused.
			if (!Enum.TryParse(name, out key) || key == KeyCode.None) { Engine.Print("Error: no key " + name); return; }
			// The key is held for exactly one frame and then released.
			Input.Feed(null, key);
			Frame();
			Input.Feed(null);
		}

		void Text(string name)
		{
			GameObject go = Named(name, false);
			SpriteText text = go == null ? null : go.GetComponent<SpriteText>();
			UIProgressBar bar = go == null ? null : go.GetComponent<UIProgressBar>();
			// A SpriteText wins over a progress bar on the same object. A bar's value is printed
			// with two decimals.
			if (text != null) Engine.Print(name + ": " + text.Text);
			else if (bar != null) Engine.Print(name + ": " + bar.Text + " (" + bar.Value.ToString("0.00", CultureInfo.InvariantCulture) + ")");
			else Engine.Print("Error: no text named " + name);
		}

		// One finger from one point to the other over the time given, a frame at a time.
		void Fling(Vector2 from, Vector2 to, float seconds)
		{
			// A fling has at least one frame. The default 0.1 s gives 3 frames and so 4 touches:
			// Began at from, Moved at 1/3 and 2/3 of the way, and Ended at to.
			int frames = Math.Max(1, Mathf.RoundToInt(seconds / FrameTime));
			for (int i = 0; i <= frames; i++)
			{
				TouchPhase phase = i == 0 ? TouchPhase.Began : i == frames ? TouchPhase.Ended : TouchPhase.Moved;
				Vector2 at = from + (to - from) * ((float)i / frames);
				Input.Feed(new[] { new Touch { position = at, phase = phase } });
				Frame();
			}
			// Touches are cleared after the last frame, so the finger does not stay down.
			Input.Feed(null);
		}
	}
}
