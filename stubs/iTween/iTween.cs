// Small working replacement for the iTween tweening library: each call adds a tween to its object
// that moves, rotates, scales, shakes, punches, fades, changes audio or counts a value over `time`
// (game time, or real time with `ignoretimescale`), after `delay`, with its ease and loop type, and
// sends onstart / onupdate / oncomplete to their targets with their params.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each call adds one iTween component that reads its Hashtable of options at launch. It begins,
/// capturing start and end values and sending onstart, when Start runs or its delay ends. After
/// that, each Update eases progress from 0 to 1 and applies it, then at the end loops, reverses, or
/// destroys itself and sends oncomplete.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeOutExpo, linear, easeInBounce, easeOutBounce, easeInOutBounce }
	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, Rotate, Scale, Punch, Shake, Fade, Audio, Value }

	Kind kind;
	Hashtable args;
	Vector3 from, to, shakeAmount;
	Vector3[] path;
	float fromValue, toValue, time = 1, delay, elapsed;
	bool isLocal, realTime, begun, reverse;
	EaseType ease = EaseType.easeOutExpo;
	LoopType loop;
	float lastReal;

	public static Hashtable Hash(params object[] pairs)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < pairs.Length; i += 2) table[pairs[i]] = pairs[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args, false, false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, Kind.Move, args, true, false); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.Move, args, false, true); }
	public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args, false, false); }
	public static void RotateBy(GameObject target, Vector3 amount, float time) { Launch(target, Kind.Rotate, Hash("amount", amount * 360f, "time", time), false, true); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args, false, false); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args, true, false); }
	public static void PunchScale(GameObject target, Vector3 amount, float time) { PunchScale(target, Hash("amount", amount, "time", time)); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, Kind.Punch, args, false, false); }
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { ShakePosition(target, Hash("amount", amount, "time", time)); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, Kind.Shake, args, false, false); }
	public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("alpha", alpha, "time", time)); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, Kind.Fade, args, false, false); }
	public static void AudioTo(GameObject target, float volume, float pitch, float time) { Launch(target, Kind.Audio, Hash("volume", volume, "pitch", pitch, "time", time), false, false); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args, false, false); }

	public static void Stop(GameObject target) { Stop(target, false); }
	public static void Stop(GameObject target, bool includeChildren)
	{
		if (target == null) return;
		IEnumerable<iTween> tweens = includeChildren ? target.GetComponentsInChildren<iTween>(true) : target.GetComponents<iTween>();
		foreach (iTween t in tweens) { t.enabled = false; Destroy(t); }
	}

	static void Launch(GameObject target, Kind kind, Hashtable args, bool fromMode, bool byMode)
	{
		if (target == null) return;
		// Earlier tweens on the object keep running, unlike iTween, which removes an older tween
		// of the same kind. Two moves on one object then both write its position each frame.
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.isLocal = Flag(args, "islocal");
		t.realTime = Flag(args, "ignoretimescale");
		if (args.ContainsKey("time")) t.time = Convert.ToSingle(args["time"]);
		if (args.ContainsKey("delay")) t.delay = Convert.ToSingle(args["delay"]);
		if (args.ContainsKey("easetype")) t.ease = ParseEnum(args["easetype"], EaseType.easeOutExpo);
		if (args.ContainsKey("looptype")) t.loop = ParseEnum(args["looptype"], LoopType.none);
		t.lastReal = Time.realtimeSinceStartup;
		t.fromMode = fromMode;
		t.byMode = byMode;
		if (fromMode) t.Begin();
	}

	bool fromMode, byMode;

	static bool Flag(Hashtable args, string key) { return args.ContainsKey(key) && (bool)args[key]; }
	static T ParseEnum<T>(object value, T fallback) where T : struct
	{
		if (value is T) return (T)value;
		T parsed;
		return Enum.TryParse(Convert.ToString(value), true, out parsed) ? parsed : fallback;
	}

	Vector3 Current
	{
		get
		{
			switch (kind)
			{
				case Kind.Move: return isLocal ? transform.localPosition : transform.position;
				case Kind.Rotate: return isLocal ? transform.localEulerAngles : transform.eulerAngles;
				default: return transform.localScale;
			}
		}
		set
		{
			switch (kind)
			{
				case Kind.Move: case Kind.Shake: if (isLocal) transform.localPosition = value; else transform.position = value; break;
				case Kind.Rotate: if (isLocal) transform.localEulerAngles = value; else transform.eulerAngles = value; break;
				default: transform.localScale = value; break;
			}
		}
	}

	// The end value from "position" / "rotation" / "scale" (a vector or a transform), "amount", or x, y, z.
	Vector3 Target(Vector3 start)
	{
		string key = kind == Kind.Move ? "position" : kind == Kind.Rotate ? "rotation" : "scale";
		object v = args[key];
		if (v is Transform)
		{
			Transform tr = (Transform)v;
			return kind == Kind.Move ? (isLocal ? tr.localPosition : tr.position) : kind == Kind.Rotate ? tr.eulerAngles : tr.localScale;
		}
		if (v is Vector3) return (Vector3)v;
		Vector3 end = byMode ? Vector3.zero : start;
		if (args["amount"] is Vector3) end = (Vector3)args["amount"];
		if (args.ContainsKey("x")) end.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) end.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) end.z = Convert.ToSingle(args["z"]);
		return byMode ? start + end : end;
	}

	void Begin()
	{
		begun = true;
		switch (kind)
		{
			case Kind.Move: case Kind.Rotate: case Kind.Scale:
				from = Current;
				if (args["path"] is Vector3[])
				{
					path = (Vector3[])args["path"];
					if (Flag(args, "movetopath") || !args.ContainsKey("movetopath")) path = new[] { from }.Concat(path).ToArray();
					to = path[path.Length - 1];
				}
				else to = Target(from);
				if (fromMode) { Vector3 swap = from; from = to; to = swap; Current = from; }
				if (args.ContainsKey("speed") && !args.ContainsKey("time")) time = Vector3.Distance(from, to) / Convert.ToSingle(args["speed"]);
				break;
			case Kind.Punch: case Kind.Shake:
				from = kind == Kind.Punch ? transform.localScale : (isLocal ? transform.localPosition : transform.position);
				shakeAmount = Target(Vector3.zero);
				break;
			case Kind.Fade:
				fromValue = Alpha; toValue = args.ContainsKey("alpha") ? Convert.ToSingle(args["alpha"]) : 0;
				break;
			case Kind.Audio:
				if (audio != null) { from = new Vector3(audio.volume, audio.pitch); to = new Vector3(Convert.ToSingle(args["volume"]), Convert.ToSingle(args["pitch"])); }
				break;
			case Kind.Value:
				fromValue = Convert.ToSingle(args["from"]); toValue = Convert.ToSingle(args["to"]);
				break;
		}
		Callback("onstart");
	}

	float Alpha
	{
		get { Renderer r = renderer; return r != null ? r.material.color.a : 1; }
		set
		{
			foreach (Renderer r in GetComponentsInChildren<Renderer>(true)) { Color c = r.material.color; c.a = value; r.material.color = c; }
		}
	}

	// An undelayed tween begins (and sends onstart) as it starts, before the frame's Updates.
	void Start() { if (!begun && delay <= 0) Begin(); }

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float dt = realTime ? now - lastReal : Time.deltaTime;
		lastReal = now;
		elapsed += dt;
		if (elapsed < delay) return;
		if (!begun) Begin();
		float t = time <= 0 ? 1 : Mathf.Clamp01((elapsed - delay) / time);
		Apply(reverse ? 1 - t : t);
		Callback("onupdate");
		if (t < 1) return;
		if (loop == LoopType.none)
		{
			enabled = false;
			Destroy(this);
			Callback("oncomplete");
			return;
		}
		elapsed = delay;
		if (loop == LoopType.pingPong) reverse = !reverse;
	}

	void Apply(float t)
	{
		float e = Ease(t);
		switch (kind)
		{
			case Kind.Move: case Kind.Rotate: case Kind.Scale:
				// Rotations interpolate raw Euler angles, so going from 350 to 10 degrees turns
				// back through 340 degrees, while iTween takes the shorter way round.
				Current = path != null ? PointOnPath(e) : Vector3.LerpUnclamped(from, to, e);
				break;
			case Kind.Punch:
				transform.localScale = from + shakeAmount * (Mathf.Sin(t * Mathf.PI) * (1 - t));
				break;
			case Kind.Shake:
				Vector3 offset = t >= 1 ? Vector3.zero : new Vector3(shakeAmount.x * UnityEngine.Random.Range(-1f, 1f), shakeAmount.y * UnityEngine.Random.Range(-1f, 1f), shakeAmount.z * UnityEngine.Random.Range(-1f, 1f)) * (1 - t);
				Current = from + offset;
				break;
			case Kind.Fade:
				Alpha = fromValue + (toValue - fromValue) * e;
				break;
			case Kind.Audio:
				if (audio != null) { Vector3 v = Vector3.LerpUnclamped(from, to, e); audio.volume = v.x; audio.pitch = v.y; }
				break;
		}
	}

	/// <summary>
	/// Walks straight segments between nodes, spread by node count. With four nodes, t 0.5 gives
	/// scaled 1.5, which is halfway from node 1 to node 2. iTween follows a curved spline through
	/// the nodes instead.
	/// </summary>
	Vector3 PointOnPath(float t)
	{
		float scaled = Mathf.Clamp01(t) * (path.Length - 1);
		int i = Math.Min((int)scaled, path.Length - 2);
		return Vector3.LerpUnclamped(path[i], path[i + 1], scaled - i);
	}

	float Ease(float t)
	{
		switch (ease)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return t * (2 - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
			case EaseType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
			case EaseType.easeOutBounce: return Bounce(t);
			case EaseType.easeInBounce: return 1 - Bounce(1 - t);
			case EaseType.easeInOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) / 2 : (1 + Bounce(2 * t - 1)) / 2;
			default: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
		}
	}
	static float Bounce(float t)
	{
		if (t < 1 / 2.75f) return 7.5625f * t * t;
		if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
	}

	void Callback(string name)
	{
		string method = args[name] as string;
		if (string.IsNullOrEmpty(method)) return;
		GameObject target = args[name + "target"] as GameObject ?? gameObject;
		object value = kind == Kind.Value && name == "onupdate" ? (object)(fromValue + (toValue - fromValue) * Ease(Mathf.Clamp01((elapsed - delay) / Mathf.Max(time, 1e-6f))))
			: args[name + "params"];
		target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>A named path of nodes, found by name with GetPath once its object is enabled.</summary>
public class iTweenPath : MonoBehaviour
{
	static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	void OnEnable() { paths[pathName.ToLowerInvariant()] = this; }

	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath p;
		if (requestedName != null && paths.TryGetValue(requestedName.ToLowerInvariant(), out p) && p != null) return p.nodes.ToArray();
		Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
		return null;
	}
}
