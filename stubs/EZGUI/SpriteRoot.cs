// Stand-in for SpriteManager 2's sprites: SpriteRoot, SpriteBase, AutoSpriteBase, PackedSprite, UVAnimation, SpriteAnimationPump and SpriteManager.
using System.Collections.Generic;
using UnityEngine;

public abstract class SpriteRoot : MonoBehaviour
{
	public Color color = Color.white;
	public float width;
	public float height;
	public int drawLayer;
	[SerializeField] protected bool m_hidden;

	public virtual void SetColor(Color c)
	{
		color = c;
	}

	public virtual void SetDrawLayer(int layer)
	{
		drawLayer = layer;
	}

	// The panel whose dismiss hid the sprite: its bring-in shows the sprite again unless a script
	// has hidden or shown it since.
	internal UIPanelBase hiddenBy;

	// Hiding turns the renderer off; the sprite keeps its other state.
	public virtual void Hide(bool tf)
	{
		hiddenBy = null;
		m_hidden = tf;
		Renderer r = GetComponent<Renderer>();
		if (r != null)
			r.enabled = !tf;
	}

	public bool IsHidden()
	{
		return m_hidden;
	}
}

// One sprite animation: its frames are stepped at framerate; loopCycles -1 loops for ever.
[System.Serializable]
public class UVAnimation
{
	public string name;
	public int frameCount;
	public float framerate = 15f;
	public int loopCycles;
	public bool loopReverse;

	public UVAnimation(string n, int frames) { name = n; frameCount = frames; }

	public int GetFrameCount()
	{
		return frameCount;
	}
}

public abstract class SpriteBase : SpriteRoot
{
	public delegate void AnimCompleteDelegate(SpriteBase sprite);

	protected UVAnimation curAnim;
	protected int curFrame;
	protected int stepDir = 1;
	protected int cyclesDone;
	protected float timeSinceLastFrame;
	protected bool animating;
	protected bool animPaused;
	protected int animStartFrame;
	protected AnimCompleteDelegate animCompleteDelegate;

	public void SetAnimCompleteDelegate(AnimCompleteDelegate del)
	{
		animCompleteDelegate = del;
	}

	public UVAnimation GetCurAnim()
	{
		return curAnim;
	}

	public virtual void PlayAnim(UVAnimation anim)
	{
		curAnim = anim;
		curFrame = 0;
		stepDir = 1;
		cyclesDone = 0;
		StartStepping();
	}

	// Hands the sprite to the pump, which steps its frames from this frame on.
	protected void StartStepping()
	{
		timeSinceLastFrame = 0;
		animPaused = false;
		animStartFrame = Time.frameCount;
		if (!animating)
		{
			animating = true;
			SpriteAnimationPump.Add(this);
		}
	}

	public virtual void StopAnim()
	{
		animating = false;
		SpriteAnimationPump.Remove(this);
	}

	public void PauseAnim()
	{
		animPaused = true;
	}

	public void UnpauseAnim()
	{
		animPaused = false;
	}

	public bool IsAnimating()
	{
		return animating;
	}

	// Called by the pump once a frame; false once the animation has stopped.
	public virtual bool StepAnim(float time)
	{
		if (!animating || curAnim == null)
			return false;
		if (animPaused || animStartFrame == Time.frameCount)
			return true;
		int count = curAnim.GetFrameCount();
		if (count <= 1)
		{
			AnimFinished();
			return animating;
		}
		timeSinceLastFrame += time;
		float frameTime = 1f / Mathf.Max(curAnim.framerate, 0.0001f);
		while (animating && timeSinceLastFrame >= frameTime)
		{
			timeSinceLastFrame -= frameTime;
			int next = curFrame + stepDir;
			if (next >= 0 && next < count)
			{
				curFrame = next;
				continue;
			}
			if (curAnim.loopReverse && stepDir > 0)
			{
				stepDir = -1;
				curFrame = count - 2;
				continue;
			}
			if (curAnim.loopCycles < 0 || cyclesDone < curAnim.loopCycles)
			{
				cyclesDone++;
				stepDir = 1;
				curFrame = curAnim.loopReverse ? 1 : 0;
				continue;
			}
			AnimFinished();
		}
		return animating;
	}

	protected virtual void AnimFinished()
	{
		animating = false;
		if (animCompleteDelegate != null)
			animCompleteDelegate(this);
	}
}

// A sprite with a list of named animations, played by index or name. A missing animation plays
// as one without frames, which finishes after one frame step.
public abstract class AutoSpriteBase : SpriteBase
{
	public UVAnimation[] animations = new UVAnimation[0];

	public virtual void PlayAnim(int index)
	{
		if (index >= 0 && index < animations.Length && animations[index] != null)
			PlayAnim(animations[index]);
		else
			PlayAnim(new UVAnimation(index.ToString(), 0));
	}

	public virtual void PlayAnim(string name)
	{
		UVAnimation anim = GetAnim(name);
		PlayAnim(anim != null ? anim : new UVAnimation(name, 0));
	}

	public UVAnimation GetAnim(string name)
	{
		for (int i = 0; i < animations.Length; i++)
			if (animations[i] != null && animations[i].name == name)
				return animations[i];
		return null;
	}
}

public class PackedSprite : AutoSpriteBase
{
}

// Steps every animating sprite once a frame by real time, scaled by timeScale.
public class SpriteAnimationPump : MonoBehaviour
{
	public static float timeScale = 1f;
	static SpriteAnimationPump instance;
	static List<SpriteBase> sprites = new List<SpriteBase>();
	float lastTime;

	public static void Add(SpriteBase s)
	{
		if (instance == null)
		{
			sprites.Clear();
			GameObject go = new GameObject("SpriteAnimationPump");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<SpriteAnimationPump>();
		}
		if (!sprites.Contains(s))
			sprites.Add(s);
	}

	public static void Remove(SpriteBase s)
	{
		sprites.Remove(s);
	}

	void Awake()
	{
		lastTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float dt = (now - lastTime) * timeScale;
		lastTime = now;
		foreach (SpriteBase s in sprites.ToArray())
			if (s == null || !s.StepAnim(dt))
				sprites.Remove(s);
	}
}

// Makes sprites from prefabs.
public class SpriteManager : MonoBehaviour
{
	public SpriteRoot CreateSprite(GameObject prefab)
	{
		GameObject go = (GameObject)Instantiate(prefab);
		return go.GetComponent<SpriteRoot>();
	}
}
