// Stand-in for the UI kit's (EZ GUI) animation helpers: AnimatePosition, AnimateScale, FadeSprite and
// FadeSpriteAlpha move their value over the duration in real time and then call the completion
// delegate. A negative duration runs for ever, back and forth when pingPong is set.
using System.Collections.Generic;
using UnityEngine;

public abstract class EZAnimation
{
	public enum ANIM_MODE { FromTo, To, By, Loop }
	public delegate float Interpolator(float time, float start, float delta, float duration);
	public delegate void CompletionDelegate(EZAnimation anim);

	public bool pingPong;
	protected Interpolator interpolator;
	protected float duration, delay, elapsed;
	protected CompletionDelegate startDelegate, endDelegate;
	internal bool running = true;
	bool started;

	public static float linear(float t, float b, float c, float d) { return c * t / d + b; }
	public static float quadraticIn(float t, float b, float c, float d) { t /= d; return c * t * t + b; }
	public static float cubicIn(float t, float b, float c, float d) { t /= d; return c * t * t * t + b; }
	public static float quarticIn(float t, float b, float c, float d) { t /= d; return c * t * t * t * t + b; }
	public static float quinticIn(float t, float b, float c, float d) { t /= d; return c * t * t * t * t * t + b; }
	public static float sinusIn(float t, float b, float c, float d) { return -c * Mathf.Sin((1 - t / d) * Mathf.PI / 2 + Mathf.PI / 2) + c + b; }
	public static float expIn(float t, float b, float c, float d) { return t == 0 ? b : c * Mathf.Exp((t / d - 1) * 6.931472f) + b; }

	protected void Setup(GameObject target, Interpolator interp, float dur, float wait, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		interpolator = interp; duration = dur; delay = wait; startDelegate = startDel; endDelegate = endDel;
		EZAnimator runner = target.GetComponent<EZAnimator>() ?? target.AddComponent<EZAnimator>();
		runner.Add(this);
	}

	protected float Progress
	{
		get
		{
			float d = Mathf.Abs(duration);
			if (d <= 0) return 1;
			float t = elapsed - delay;
			if (duration > 0) return Mathf.Clamp01(interpolator(Mathf.Min(t, d), 0, 1, d));
			float cycle = t % (pingPong ? 2 * d : d);
			return interpolator(cycle > d ? 2 * d - cycle : cycle, 0, 1, d);
		}
	}

	internal void Step(float dt)
	{
		elapsed += dt;
		if (elapsed < delay) return;
		if (!started) { started = true; if (startDelegate != null) startDelegate(this); }
		Apply(Progress);
		if (duration >= 0 && elapsed - delay >= duration)
		{
			running = false;
			if (endDelegate != null) endDelegate(this);
		}
	}

	protected abstract void Apply(float t);
	public void Stop() { running = false; }
}

public class EZAnimator : MonoBehaviour
{
	readonly List<EZAnimation> animations = new List<EZAnimation>();
	float last = -1;

	internal void Add(EZAnimation anim) { animations.Add(anim); if (last < 0) last = Time.realtimeSinceStartup; anim.Step(0); }
	void Update()
	{
		float now = Time.realtimeSinceStartup, dt = last < 0 ? 0 : now - last;
		last = now;
		foreach (EZAnimation a in animations.ToArray()) if (a.running) a.Step(dt);
		animations.RemoveAll(a => !a.running);
	}
}

/// <summary>A vector of a transform moved from a start to an end (By: the end is the start plus the amount).</summary>
public abstract class AnimateVector : EZAnimation
{
	protected Transform target;
	protected Vector3 from, to;

	protected void Begin(GameObject go, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		target = go.transform;
		from = start;
		to = mode == ANIM_MODE.By ? start + dest : dest;
		Setup(go, interp, dur, delay, startDel, endDel);
	}
}

public class AnimatePosition : AnimateVector
{
	public static AnimatePosition Do(GameObject go, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		return Do(go, mode, go.transform.localPosition, dest, interp, dur, delay, startDel, endDel);
	}
	public static AnimatePosition Do(GameObject go, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		var a = new AnimatePosition();
		a.Begin(go, mode, start, dest, interp, dur, delay, startDel, endDel);
		return a;
	}
	protected override void Apply(float t) { target.localPosition = Vector3.LerpUnclamped(from, to, t); }
}

public class AnimateScale : AnimateVector
{
	public static AnimateScale Do(GameObject go, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		var a = new AnimateScale();
		a.Begin(go, mode, start, dest, interp, dur, delay, startDel, endDel);
		return a;
	}
	protected override void Apply(float t) { target.localScale = Vector3.LerpUnclamped(from, to, t); }
}

public class FadeSprite : EZAnimation
{
	protected SpriteRoot sprite;
	protected Color from, to;

	public static FadeSprite Do(SpriteRoot s, ANIM_MODE mode, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		var a = new FadeSprite { sprite = s, from = s.color, to = dest };
		a.Setup(s.gameObject, interp, dur, delay, startDel, endDel);
		return a;
	}
	protected override void Apply(float t) { sprite.SetColor(Color.Lerp(from, to, t)); }
}

public class FadeSpriteAlpha : FadeSprite
{
	public static FadeSpriteAlpha Do(SpriteRoot s, ANIM_MODE mode, Color start, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		var a = new FadeSpriteAlpha { sprite = s, from = start, to = dest };
		a.Setup(s.gameObject, interp, dur, delay, startDel, endDel);
		return a;
	}
	protected override void Apply(float t)
	{
		Color c = sprite.color;
		c.a = from.a + (to.a - from.a) * t;
		sprite.SetColor(c);
	}
}
