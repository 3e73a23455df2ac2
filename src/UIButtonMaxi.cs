using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A UIButton driven like a timeline of frames (0-based): gotoAndStop shows a frame,
/// gotoAndPlayThenStop plays from one frame to another at framerate and stops there, and
/// playAnimCode plays the scripted animation animCode[code], a comma list of frames passed through
/// in order ("0,6,0" plays 0 up to 6 and back). At the end of a played animation the anim-complete
/// delegates run; listeners added for a frame run each time the animation steps onto it. Pointer
/// events reach the MouseEvent listeners: MOVE is MOUSEOVER, MOVE_OFF and RELEASE_OFF are MOUSEOUT.
/// </summary>
public class UIButtonMaxi : UIButton, IObjMaxi, IFrameAnimatable {
	
	public string[] animCode = new string[0];
	public float framerate = 15f;
	
	protected Dictionary<MouseEvent, MaxiDelegate> eventListeners = new Dictionary<MouseEvent, MaxiDelegate>();
	protected Dictionary<int, MaxiDelegate> frameListeners = new Dictionary<int, MaxiDelegate>();
	protected int[] codeFrames;
	protected int codeStep;
	
	protected AnimCompleteDelegateMaxi animCompleteMaxi;
	protected int animCompleteMaxiData;
	protected AnimCompleteDelegateObjMaxi animCompleteObjMaxi;
	protected int animCompleteObjMaxiData;
	protected ValueChangedDelegateMaxi valueChangedMaxi;
	protected int valueChangedMaxiData;
	
	public IFrameAnimatable prev_IFA { get; set; }
	public IFrameAnimatable next_IFA { get; set; }
	
	/// <summary>
	/// Adds a listener for a pointer event; the same listener is not added twice.
	/// </summary>
	public void addEventListener(MouseEvent evt, MaxiDelegate del)
	{
		MaxiDelegate listeners;
		eventListeners.TryGetValue(evt, out listeners);
		eventListeners[evt] = (listeners - del) + del;
	}
	
	public void removeEventListener(MouseEvent evt)
	{
		eventListeners.Remove(evt);
	}
	
	/// <summary>
	/// Sets the listener of a frame, replacing an earlier one of that frame.
	/// </summary>
	public void addFrameEventListener(int frame, MaxiDelegate del)
	{
		frameListeners[frame] = del;
	}
	
	public void SetAnimCompleteDelegateMaxi(AnimCompleteDelegateMaxi del, int data)
	{
		animCompleteMaxi = del;
		animCompleteMaxiData = data;
	}
	
	public void SetAnimCompleteDelegateObjMaxi(AnimCompleteDelegateObjMaxi del, int data)
	{
		animCompleteObjMaxi = del;
		animCompleteObjMaxiData = data;
	}
	
	/// <summary>
	/// The delegate runs on a click, after the value-changed delegate.
	/// </summary>
	public void SetValueChangedDelegateMaxi(ValueChangedDelegateMaxi del, int data)
	{
		valueChangedMaxi = del;
		valueChangedMaxiData = data;
	}
	
	/// <summary>
	/// The button handles the event first (its input delegate may change it), then the listeners
	/// of the matching MouseEvent run, as long as the button takes input at all.
	/// </summary>
	public override void OnInput(ref POINTER_INFO ptr)
	{
		bool takesInput = !UIManager.instance.InputBlocked && controlIsEnabled && !IsHidden();
		base.OnInput(ref ptr);
		if(!takesInput)
			return;
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE)
			RaiseEvent(MouseEvent.MOUSEOVER);
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
			RaiseEvent(MouseEvent.MOUSEOUT);
		if(ptr.evt == whenToInvoke && valueChangedMaxi != null)
			valueChangedMaxi(this, valueChangedMaxiData);
	}
	
	void RaiseEvent(MouseEvent evt)
	{
		MaxiDelegate listeners;
		if(eventListeners.TryGetValue(evt, out listeners) && listeners != null)
			listeners(this);
	}
	
	public int GetCurrentFrame()
	{
		return curFrame;
	}
	
	public void gotoAndStop(int frame)
	{
		codeFrames = null;
		StopAnim();
		curFrame = frame;
	}
	
	public void gotoAndPlayThenStop(int from, int to)
	{
		PlayFrames(new int[] { from, to });
	}
	
	public void playAnimCode(int code)
	{
		int[] frames = new int[animCode[code].GetItemCount()];
		for(int i = 0; i < frames.Length; i++)
			frames[i] = int.Parse(animCode[code].GetItemPos(i + 1).Trim());
		PlayFrames(frames);
	}
	
	public void playAnimCode(string code)
	{
		playAnimCode(int.Parse(code));
	}
	
	void PlayFrames(int[] frames)
	{
		codeFrames = frames;
		curFrame = frames[0];
		codeStep = 1;
		while(codeStep < codeFrames.Length && codeFrames[codeStep] == curFrame)
			codeStep++;
		StartStepping();
	}
	
	public override bool StepAnim(float time)
	{
		return codeFrames != null ? StepAnimCode(time) : base.StepAnim(time);
	}
	
	/// <summary>
	/// One pump step of a played animation: a frame every 1/framerate seconds towards the next
	/// frame of the list. False once it has stopped.
	/// </summary>
	public bool StepAnimCode(float time)
	{
		if(!animating)
			return false;
		if(animPaused || animStartFrame == Time.frameCount)
			return true;
		timeSinceLastFrame += time;
		float frameTime = 1f / Mathf.Max(framerate, 0.0001f);
		while(animating && codeFrames != null && (codeStep >= codeFrames.Length || timeSinceLastFrame >= frameTime))
		{
			if(codeStep >= codeFrames.Length)
			{
				CodeFinished();
				break;
			}
			timeSinceLastFrame -= frameTime;
			curFrame += codeFrames[codeStep] > curFrame ? 1 : -1;
			while(codeStep < codeFrames.Length && codeFrames[codeStep] == curFrame)
				codeStep++;
			MaxiDelegate listener;
			if(frameListeners.TryGetValue(curFrame, out listener) && listener != null)
				listener(this);
		}
		return animating;
	}
	
	void CodeFinished()
	{
		codeFrames = null;
		animating = false;
		if(animCompleteDelegate != null)
			animCompleteDelegate(this);
		if(animCompleteMaxi != null)
			animCompleteMaxi(this, animCompleteMaxiData);
		if(animCompleteObjMaxi != null)
			animCompleteObjMaxi(this, animCompleteObjMaxiData);
	}
}
