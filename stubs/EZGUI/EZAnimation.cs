// Stand-in for EZ GUI's EZAnimation, its EZAnimator runner and the animation classes the game uses (fades, position, scale, rotation, SmoothCrash).
using System.Collections.Generic;
using UnityEngine;

// An animation changes up to four numbers of its subject (a colour, a volume, a vector) from a
// start by a delta over its duration, after its delay, frame by frame through EZAnimator, then
// calls its completion delegate. A negative duration loops for ever (pingPong: back and forth).
public abstract class EZAnimation
{
	public enum ANIM_MODE { By, To, FromTo }

	public delegate void CompletionDelegate(EZAnimation anim);
	public delegate float Interpolator(float time, float start, float delta, float duration);

	public bool pingPong;
	protected Object subject;
	protected ANIM_MODE mode;
	protected Interpolator interpolator;
	protected float duration, interval, wait, timeElapsed, direction = 1f;
	protected float[] start = new float[4], delta = new float[4], dest = new float[4];
	protected bool waiting = true, running = true, completed;
	protected int startFrame;
	protected CompletionDelegate startDelegate, completedDelegate;

	public object GetSubject()
	{
		return subject;
	}

	// Lets go of the subject, so the animation no longer holds or changes it.
	public void nullifySprite()
	{
		subject = null;
	}

	// Reads the subject's current value into v.
	protected abstract void Get(float[] v);
	// Puts v on the subject.
	protected abstract void Set(float[] v);

	// With FromTo the subject takes the begin value at once; By and To read it when the delay ends.
	protected void Begin(Object sub, ANIM_MODE m, float[] begin, float[] end, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		subject = sub;
		mode = m;
		dest = end;
		interpolator = interp != null ? interp : linear;
		duration = dur;
		interval = Mathf.Abs(dur);
		wait = delay;
		startDelegate = startDel;
		completedDelegate = del;
		startFrame = Time.frameCount;
		if (m == ANIM_MODE.FromTo)
		{
			start = begin;
			for (int i = 0; i < 4; i++)
				delta[i] = dest[i] - start[i];
			if (subject != null)
				Set(start);
		}
		EZAnimator.Add(this);
	}

	protected void WaitDone()
	{
		waiting = false;
		if (mode != ANIM_MODE.FromTo)
		{
			if (subject != null)
				Get(start);
			for (int i = 0; i < 4; i++)
				delta[i] = mode == ANIM_MODE.By ? dest[i] : dest[i] - start[i];
		}
		if (startDelegate != null)
			startDelegate(this);
	}

	// Called by EZAnimator once a frame with the real time passed; false once it has ended. An
	// animation whose subject has been destroyed stops there, without calling its delegate.
	public bool Step(float time)
	{
		if (!ReferenceEquals(subject, null) && subject == null)
			running = false;
		if (!running)
			return false;
		if (startFrame == Time.frameCount)
			return true;
		if (waiting)
		{
			wait -= time;
			if (wait > 0)
				return true;
			time = -wait;
			WaitDone();
		}
		timeElapsed += time * direction;
		if (direction > 0 && timeElapsed >= interval)
		{
			if (interval <= 0 || (duration >= 0 && !pingPong))
			{
				End();
				return false;
			}
			if (pingPong)
			{
				timeElapsed = Mathf.Max(0f, 2 * interval - timeElapsed);
				direction = -1f;
			}
			else
				timeElapsed %= interval;
		}
		else if (direction < 0 && timeElapsed <= 0)
		{
			if (duration >= 0)
			{
				timeElapsed = 0;
				Apply();
				Finish();
				return false;
			}
			timeElapsed = Mathf.Min(interval, -timeElapsed);
			direction = 1f;
		}
		Apply();
		return true;
	}

	// The value at timeElapsed.
	protected virtual void Apply()
	{
		if (subject == null)
			return;
		float[] v = new float[4];
		for (int i = 0; i < 4; i++)
			v[i] = interpolator(timeElapsed, start[i], delta[i], interval);
		Set(v);
	}

	// Stops where it is; the completion delegate is not called.
	public void Stop()
	{
		running = false;
	}

	// Jumps to the end value, stops and calls the completion delegate.
	public void End()
	{
		if (completed)
			return;
		if (waiting)
			WaitDone();
		timeElapsed = interval;
		if (subject != null)
		{
			float[] v = new float[4];
			for (int i = 0; i < 4; i++)
				v[i] = start[i] + delta[i];
			Set(v);
		}
		Finish();
	}

	protected void Finish()
	{
		running = false;
		completed = true;
		if (completedDelegate != null)
			completedDelegate(this);
	}

	public static float linear(float time, float start, float delta, float duration)
	{
		return duration <= 0 ? start + delta : delta * time / duration + start;
	}

	public static float sinusOut(float time, float start, float delta, float duration)
	{
		return duration <= 0 ? start + delta : delta * Mathf.Sin(time / duration * (Mathf.PI / 2f)) + start;
	}

	public static float expInOut(float time, float start, float delta, float duration)
	{
		if (time <= 0)
			return start;
		if (time >= duration)
			return start + delta;
		time /= duration / 2f;
		if (time < 1)
			return delta / 2f * Mathf.Pow(2f, 10f * (time - 1f)) + start;
		return delta / 2f * (-Mathf.Pow(2f, -10f * (time - 1f)) + 2f) + start;
	}

	protected static float[] F(Color c)
	{
		return new float[] { c.r, c.g, c.b, c.a };
	}

	protected static float[] F(Vector3 v)
	{
		return new float[] { v.x, v.y, v.z, 0 };
	}

	protected static float[] F(float f)
	{
		return new float[] { f, 0, 0, 0 };
	}
}

// Runs every animation and panel transition once a frame by real time (unaffected by timeScale).
public class EZAnimator : MonoBehaviour
{
	static EZAnimator instance;
	static List<EZAnimation> anims = new List<EZAnimation>();
	static List<UIPanelBase> panels = new List<UIPanelBase>();
	float lastTime;

	static void Make()
	{
		if (instance != null)
			return;
		// A new runner (the engine was reset) starts with nothing left over from the old one.
		anims.Clear();
		panels.Clear();
		GameObject go = new GameObject("EZAnimator");
		DontDestroyOnLoad(go);
		instance = go.AddComponent<EZAnimator>();
	}

	public static void Add(EZAnimation anim)
	{
		Make();
		anims.Add(anim);
	}

	public static void AddTransition(UIPanelBase panel)
	{
		Make();
		if (!panels.Contains(panel))
			panels.Add(panel);
	}

	void Awake()
	{
		lastTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float dt = now - lastTime;
		lastTime = now;
		foreach (EZAnimation a in anims.ToArray())
			if (!a.Step(dt))
				anims.Remove(a);
		foreach (UIPanelBase p in panels.ToArray())
			if (p == null || !p.StepTransition())
				panels.Remove(p);
	}
}

public class FadeSprite : EZAnimation
{
	protected override void Get(float[] v)
	{
		F(((SpriteRoot)subject).color).CopyTo(v, 0);
	}

	protected override void Set(float[] v)
	{
		((SpriteRoot)subject).SetColor(new Color(v[0], v[1], v[2], v[3]));
	}

	public static FadeSprite Do(SpriteRoot sprt, ANIM_MODE mode, Color begin, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		FadeSprite a = new FadeSprite();
		a.Begin(sprt, mode, F(begin), F(dest), interp, dur, delay, startDel, del);
		return a;
	}

	public static FadeSprite Do(SpriteRoot sprt, ANIM_MODE mode, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		return Do(sprt, mode, dest, dest, interp, dur, delay, startDel, del);
	}
}

// Fades only the sprite's alpha.
public class FadeSpriteAlpha : FadeSprite
{
	protected override void Set(float[] v)
	{
		Color c = ((SpriteRoot)subject).color;
		((SpriteRoot)subject).SetColor(new Color(c.r, c.g, c.b, v[3]));
	}

	public static new FadeSpriteAlpha Do(SpriteRoot sprt, ANIM_MODE mode, Color begin, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		FadeSpriteAlpha a = new FadeSpriteAlpha();
		a.Begin(sprt, mode, F(begin), F(dest), interp, dur, delay, startDel, del);
		return a;
	}
}

public class FadeText : EZAnimation
{
	protected override void Get(float[] v)
	{
		F(((SpriteText)subject).color).CopyTo(v, 0);
	}

	protected override void Set(float[] v)
	{
		((SpriteText)subject).SetColor(new Color(v[0], v[1], v[2], v[3]));
	}

	public static FadeText Do(SpriteText text, ANIM_MODE mode, Color begin, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		FadeText a = new FadeText();
		a.Begin(text, mode, F(begin), F(dest), interp, dur, delay, startDel, del);
		return a;
	}

	public static FadeText Do(SpriteText text, ANIM_MODE mode, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		return Do(text, mode, dest, dest, interp, dur, delay, startDel, del);
	}
}

// Fades only the text's alpha.
public class FadeTextAlpha : FadeText
{
	protected override void Set(float[] v)
	{
		Color c = ((SpriteText)subject).color;
		((SpriteText)subject).SetColor(new Color(c.r, c.g, c.b, v[3]));
	}

	public static new FadeTextAlpha Do(SpriteText text, ANIM_MODE mode, Color begin, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		FadeTextAlpha a = new FadeTextAlpha();
		a.Begin(text, mode, F(begin), F(dest), interp, dur, delay, startDel, del);
		return a;
	}
}

// Fades an AudioSource's volume.
public class FadeAudio : EZAnimation
{
	protected override void Get(float[] v)
	{
		v[0] = ((AudioSource)subject).volume;
	}

	protected override void Set(float[] v)
	{
		((AudioSource)subject).volume = v[0];
	}

	public static FadeAudio Do(AudioSource audio, ANIM_MODE mode, float begin, float dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		FadeAudio a = new FadeAudio();
		a.Begin(audio, mode, F(begin), F(dest), interp, dur, delay, startDel, del);
		return a;
	}

	public static FadeAudio Do(AudioSource audio, ANIM_MODE mode, float dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		return Do(audio, mode, dest, dest, interp, dur, delay, startDel, del);
	}

	public static FadeAudio Do(AudioSource audio, ANIM_MODE mode, float dest, Interpolator interp, float dur, float delay)
	{
		return Do(audio, mode, dest, dest, interp, dur, delay, null, null);
	}
}

// Moves a GameObject's localPosition.
public class AnimatePosition : EZAnimation
{
	protected override void Get(float[] v)
	{
		F(((GameObject)subject).transform.localPosition).CopyTo(v, 0);
	}

	protected override void Set(float[] v)
	{
		((GameObject)subject).transform.localPosition = new Vector3(v[0], v[1], v[2]);
	}

	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		AnimatePosition a = new AnimatePosition();
		a.Begin(sub, mode, F(begin), F(dest), interp, dur, delay, startDel, del);
		return a;
	}

	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		return Do(sub, mode, dest, dest, interp, dur, delay, startDel, del);
	}
}

// Scales a GameObject (localScale).
public class AnimateScale : EZAnimation
{
	protected override void Get(float[] v)
	{
		F(((GameObject)subject).transform.localScale).CopyTo(v, 0);
	}

	protected override void Set(float[] v)
	{
		((GameObject)subject).transform.localScale = new Vector3(v[0], v[1], v[2]);
	}

	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		AnimateScale a = new AnimateScale();
		a.Begin(sub, mode, F(begin), F(dest), interp, dur, delay, startDel, del);
		return a;
	}

	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		return Do(sub, mode, dest, dest, interp, dur, delay, startDel, del);
	}

	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay)
	{
		return Do(sub, mode, begin, dest, interp, dur, delay, null, null);
	}
}

// Turns a GameObject through its local Euler angles.
public class AnimateRotationEuler : EZAnimation
{
	protected override void Get(float[] v)
	{
		F(((GameObject)subject).transform.localEulerAngles).CopyTo(v, 0);
	}

	protected override void Set(float[] v)
	{
		((GameObject)subject).transform.localEulerAngles = new Vector3(v[0], v[1], v[2]);
	}

	public static AnimateRotationEuler Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		AnimateRotationEuler a = new AnimateRotationEuler();
		a.Begin(sub, mode, F(begin), F(dest), interp, dur, delay, startDel, del);
		return a;
	}

	public static AnimateRotationEuler Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		return Do(sub, mode, dest, dest, interp, dur, delay, startDel, del);
	}
}

// Shakes a GameObject about its localPosition: each axis swings by up to its magnitude, its
// oscillations times over the duration, dying away, and ends back where it started.
public class SmoothCrash : EZAnimation
{
	protected float[] magnitude, oscillations;

	protected override void Get(float[] v)
	{
		F(((GameObject)subject).transform.localPosition).CopyTo(v, 0);
	}

	protected override void Set(float[] v)
	{
		((GameObject)subject).transform.localPosition = new Vector3(v[0], v[1], v[2]);
	}

	protected override void Apply()
	{
		if (subject == null)
			return;
		float t = interval > 0 ? Mathf.Clamp01(timeElapsed / interval) : 1f;
		float[] v = new float[4];
		for (int i = 0; i < 3; i++)
			v[i] = start[i] + magnitude[i] * (1f - t) * Mathf.Sin(oscillations[i] * 2f * Mathf.PI * t);
		Set(v);
	}

	public static SmoothCrash Do(GameObject sub, Vector3 mag, Vector3 oscill, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		SmoothCrash a = new SmoothCrash();
		a.magnitude = F(mag);
		a.oscillations = F(oscill);
		a.Begin(sub, ANIM_MODE.By, F(Vector3.zero), F(Vector3.zero), linear, dur, delay, startDel, del);
		return a;
	}

	public static SmoothCrash Do(GameObject sub, Vector3 mag, Vector3 oscill, float dur, float delay)
	{
		return Do(sub, mag, oscill, dur, delay, null, null);
	}
}
