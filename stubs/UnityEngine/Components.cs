// Stand-in for the engine's (UnityEngine) built-in components and assets. Audio, rendering,
// particles and animation only keep their state; a clip or an animation plays for its length
// (one second unless the scene sets another), so isPlaying turns false when it ends.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1;
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		float startedAt = float.NegativeInfinity, playLength;

		public bool isPlaying
		{
			get { return Time.realtimeSinceStartup - startedAt < (loop ? float.PositiveInfinity : playLength); }
		}
		public void Play()
		{
			if (clip == null) return;
			startedAt = Time.realtimeSinceStartup;
			playLength = clip.length;
		}
		public void Stop() { startedAt = float.NegativeInfinity; }
		public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1); }
		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			if (oneShot == null) return;
			if (!isPlaying) { startedAt = Time.realtimeSinceStartup; playLength = 0; }
			playLength = Mathf.Max(playLength, Time.realtimeSinceStartup - startedAt + oneShot.length);
		}
	}

	public sealed class AnimationState
	{
		public string name;
		public float speed = 1;
		public float length = 1;
		public int layer;
		public WrapMode wrapMode;
		internal float startedAt = float.NegativeInfinity;
		internal bool playing;

		internal bool IsPlaying
		{
			get { return playing && (wrapMode == WrapMode.Loop || (Time.time - startedAt) * Mathf.Abs(speed) < length); }
		}
	}

	public sealed class AnimationClip : Object
	{
		public float length = 1;
	}

	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;

		/// <summary>The state of the named animation (a placeholder of one second unless the scene sets another).</summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}
		public bool isPlaying { get { return states.Values.Any(s => s.IsPlaying); } }

		public bool Play() { if (clip == null) return false; this[clip.name].length = clip.length; return Play(clip.name); }
		public bool Play(string name)
		{
			foreach (AnimationState s in states.Values) s.playing = false;
			return Blend(name);
		}
		public bool Blend(string name)
		{
			AnimationState state = this[name];
			state.playing = true;
			state.startedAt = Time.time;
			return true;
		}
		public void Stop() { foreach (AnimationState s in states.Values) s.playing = false; }
	}

	public class Texture : Object { }

	public sealed class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Texture mainTexture;
		public Color color = Color.white;
		public int renderQueue;
		public void SetColor(string property, Color c) { colors[property] = c; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public Material sharedMaterial { get { return material; } set { material = value; } }
	}

	public sealed class ParticleRenderer : Renderer { }

	public sealed class ParticleEmitter : Component
	{
		public bool emit;
	}

	public sealed class ParticleSystem : Component
	{
		public float duration = 1;
		float startedAt = float.NegativeInfinity;
		public bool isPlaying { get { return Time.time - startedAt < duration; } }
		public void Play() { startedAt = Time.time; }
		public void Stop() { startedAt = float.NegativeInfinity; }
	}

	public sealed class Camera : Behaviour
	{
		public float depth;
		public Rect rect = new Rect(0, 0, 1, 1);
		public static Camera main
		{
			get
			{
				GameObject tagged = Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Select(c => c.gameObject).FirstOrDefault(g => g.tag == "MainCamera");
				return tagged == null ? null : tagged.GetComponent<Camera>();
			}
		}
	}

	public sealed class GUITexture : Behaviour { }

	public sealed class TextAsset : Object
	{
		readonly string content;
		public TextAsset(string text) { content = text; }
		public string text { get { return content; } }
	}
}
