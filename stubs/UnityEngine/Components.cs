// Stand-in for the engine's (UnityEngine) built-in components and assets. Audio, rendering,
// particles and animation only keep their state; a clip or an animation plays for its length
// (one second unless the scene sets another), so isPlaying turns false when it ends, and a sound
// source on an inactive object plays nothing. A clip given curves moves the animated object's
// children each frame, and holds its end pose once it ends.
using System;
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
			get { return gameObject.active && Time.realtimeSinceStartup - startedAt < (loop ? float.PositiveInfinity : playLength); }
		}
		// As in the engine, a source on an inactive object plays nothing.
		bool Disabled()
		{
			if (gameObject.active) return false;
			Debug.LogWarning("Can not play a disabled audio source");
			return true;
		}
		public void Play()
		{
			if (clip == null || Disabled()) return;
			startedAt = Time.realtimeSinceStartup;
			playLength = clip.length;
		}
		public void Stop() { startedAt = float.NegativeInfinity; }
		public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1); }
		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			if (oneShot == null || Disabled()) return;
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

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public sealed class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		/// <summary>The value at this time: straight between the keys, held before the first and after the last.</summary>
		public float Evaluate(float time)
		{
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time < keys[i].time)
					return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
			return keys[keys.Length - 1].value;
		}
	}

	public sealed class AnimationClip : Object
	{
		public float length = 1;
		internal readonly List<(string path, string property, AnimationCurve curve)> curves = new List<(string, string, AnimationCurve)>();

		/// <summary>Animates a localPosition axis ("localPosition.x") of the child at the path; the clip lasts until its last key.</summary>
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			curves.Add((relativePath, propertyName, curve));
			length = curves.Max(c => c.curve.keys[c.curve.keys.Length - 1].time);
		}
	}

	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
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

		public void AddClip(AnimationClip clip, string newName)
		{
			clips[newName] = clip;
			this[newName].length = clip.length;
		}

		/// <summary>Poses the children by the curves of each playing clip; a clip that has ended is held at its end.</summary>
		internal void Sample()
		{
			foreach (AnimationState state in states.Values.Where(s => s.playing && clips.ContainsKey(s.name)).ToList())
			{
				AnimationClip clip = clips[state.name];
				float time = (Time.time - state.startedAt) * Mathf.Abs(state.speed);
				if (time >= state.length) { time = state.length; state.playing = false; }
				foreach (var (path, property, curve) in clip.curves)
				{
					Transform child = transform.Find(path);
					Vector3 pose = child.localPosition;
					float value = curve.Evaluate(time);
					if (property.EndsWith(".x")) pose.x = value;
					else if (property.EndsWith(".y")) pose.y = value;
					else pose.z = value;
					child.localPosition = pose;
				}
			}
		}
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
