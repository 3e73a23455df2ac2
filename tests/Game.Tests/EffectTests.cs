using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Scene helpers: the waking-eyes camera effect, animation-clip event hooks, the Bezier mover, the
/// UV scroller, the on-screen debug log and the edit helper.
/// </summary>
public class EffectTests : GameTest
{
	[Fact]
	public void WakingEyesShakeTheCameraBlockInputCloseTwiceForOneExtraThenClearAndUnblock()
	{
		GameObject cam = new GameObject("Main Camera");
		// Components added to an inactive object get Awake and OnEnable only on activation, so the
		// close-eye count set below is already in place when the effect starts.
		cam.SetActive(false);
		cam.AddComponent<Camera>();
		Vignetting vignette = cam.AddComponent<Vignetting>();
		BlurEffect blur = cam.AddComponent<BlurEffect>();
		Camera_Effect effect = cam.AddComponent<Camera_Effect>();
		effect.jessicaCloseEyeTime = 1;
		cam.SetActive(true);

		EngineHost.Frame();
		Assert.Equal(120f, vignette.intensity);
		Assert.True(UIManager.instance.blockInput);

		int closes = 0;
		bool shaken = false;
		float last = vignette.intensity, blurMost = 0f;
		Assert.True(EngineHost.RunUntil(() =>
		{
			// A close counts only on the frame the vignette reaches 50 from another value, so a
			// hold at 50 over several frames counts once; with jessicaCloseEyeTime 1 the effect is
			// expected to close twice.
			if (vignette.intensity == 50f && last != 50f) closes++;
			shaken |= cam.transform.localPosition.x != 0f;
			blurMost = Mathf.Max(blurMost, blur.blurSpread);
			// This is checked on every frame: input may only be free once the vignette is fully
			// clear.
			Assert.True(UIManager.instance.blockInput || vignette.intensity == 0f);
			last = vignette.intensity;
			return effect.stateCamera == StateCamera.None;
		}));

		Assert.Equal(2, closes);
		Assert.True(shaken);
		Assert.Equal(effect.jessicaViewBlurTo, blurMost, 1);
		Assert.Equal(0f, vignette.intensity);
		Assert.False(blur.enabled);
		Assert.False(UIManager.instance.blockInput);
		Assert.Equal(Vector3.zero, cam.transform.localPosition);
	}

	[Fact]
	public void AnimationEventHooksPlayTheirSoundOrParticleShowTheCaptionAndEndTheWindowClip()
	{
		UserInterface face = SceneKit.BuildUserInterface();
		GameObject window = new GameObject("Window Anim");
		window.AddComponent<AnimationEvent>();
		ParticleEmitter sparks = new GameObject("Sparks").AddComponent<ParticleEmitter>();
		sparks.emit = false;
		// Scene 5 with the window pop-up that its hint points at.
		SceneKit.BuildScene<Scene5>("Scene 5", s => SceneKit.Button("PopUp Window", s.transform.parent, 0f, 0f, true));
		EngineHost.Run(0.5f);

		window.SendMessage("PlaySFXKnifeAnim");
		window.SendMessage("PlaySound", "S5_RodLine");
		window.SendMessage("PlayParticle", "Sparks");
		// An unknown object name must not throw; the log is searched for "Exception" at the end.
		window.SendMessage("PlayParticle", "No Such Object");
		// Only objects named "One shot audio" are counted. Their clips show that the two sound
		// hooks played, while the particle hooks added none.
		Assert.Equal(new[] { "HOG_KnifeAnim", "S5_RodLine" }, Array.ConvertAll(
			Array.FindAll(UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)), a => a.name == "One shot audio"),
			a => ((AudioSource)a).clip.name));
		Assert.True(sparks.emit);

		window.SendMessage("PlayCommentWindowScene5Anim");
		StaticComment caption = GameObject.Find("User Interface").GetComponentInChildren<StaticComment>();
		Assert.Equal(TextManager.GetText("Jessica_5_2", true), caption.textShow.Text);
		// Text that differs from the key shows the caption went through TextManager and does not
		// print the key.
		Assert.NotEqual("Jessica_5_2", caption.textShow.Text);
		Assert.False(caption.bar1.IsHidden());
		Assert.False(face.screenGrabCam.enabled);

		window.SendMessage("AnimWindowScene5Finished");
		Assert.True(face.screenGrabCam.enabled);
		EngineHost.Run(0.5f);
		Assert.Equal("MiniGame Window", EngineHost.LastLevelRequested);
		Assert.DoesNotContain("Exception", EngineHost.LogText);
	}

	[Fact]
	public void BezierMoverFollowsTheCurveAndStopsOnDestAfterTimeToEnd()
	{
		UIButton dest = new GameObject("Dest").AddComponent<UIButton>();
		dest.transform.position = new Vector3(-150, -450, 0);
		Bezier mover = new GameObject("Mover").AddComponent<Bezier>();
		mover.transform.position = new Vector3(100, 100, 5);
		mover.dest = dest;
		mover.timeToEnd = 0.75f;
		mover.moveBezier = true;

		EngineHost.Run(0.36f);
		// Worked example: 0.36 s of 0.75 s gives t = 0.48, so a = 0.2704, b = 0.4992 and c =
		// 0.2304. The quadratic curve from (100, 100) through control (50, 300) to the destination
		// then puts the mover at x = 17.44, y = 73.12.
		float t = mover.bezierTime, a = (1 - t) * (1 - t), b = 2 * t * (1 - t), c = t * t;
		Assert.Equal(0.48f, t, 3);
		Assert.Equal(a * 100 + b * 50 + c * -150, mover.transform.position.x, 3);
		Assert.Equal(a * 100 + b * 300 + c * -450, mover.transform.position.y, 3);
		Assert.True(mover.moveBezier);

		dest.transform.position = new Vector3(-100, -400, 0);	// a moving target is followed
		// 0.36 s plus 0.5 s passes timeToEnd, so the mover has stopped on the moved destination
		// while keeping its own z of 5.
		EngineHost.Run(0.5f);
		Assert.False(mover.moveBezier);
		Assert.Equal(new Vector3(-100, -400, 5), mover.transform.position);
	}

	[Fact]
	public void UvScrollerOffsetFollowsTimeTimesSpeed()
	{
		GameObject water = new GameObject("Water");
		water.AddComponent<MeshRenderer>();
		ScrollUV scroll = water.AddComponent<ScrollUV>();
		scroll.scrollSpeed_Y = 0.25f;

		EngineHost.Run(2f);
		Assert.Equal(2f, Time.time, 3);
		// Worked example: after 2 s the expected offset is (1, 0.5); the X rate of 0.5 is never
		// set here.
		Assert.Equal(new Vector2(Time.time * 0.5f, Time.time * 0.25f), water.renderer.material.mainTextureOffset);
	}

	[Fact]
	public void EditModeRemovesTheOldUIButtonOfEachListedCheckPixelButtonOnce()
	{
		UIButtonCheckPixel[] items = new UIButtonCheckPixel[2];
		for (int i = 0; i < items.Length; i++)
		{
			GameObject item = new GameObject("item" + i);
			item.AddComponent<UIButton>();
			items[i] = item.AddComponent<UIButtonCheckPixel>();
		}
		EditMode edit = new GameObject("Edit").AddComponent<EditMode>();
		edit.edit = items;
		edit.beginMode = true;

		EngineHost.Frame();
		// The check-pixel button is itself a UIButton, so once the plain one is gone
		// GetComponent<UIButton> returns it.
		foreach (UIButtonCheckPixel item in items)
			Assert.Same(item, item.GetComponent<UIButton>());
		Assert.False(edit.beginMode);

		EngineHost.Run(0.1f);
		// A destroyed Unity object compares false, so this shows that the check-pixel buttons
		// themselves were left in place.
		foreach (UIButtonCheckPixel item in items)
			Assert.True(item);
	}

	// A left click at a point given in GUI coordinates (from the screen's top left).
	static void ClickGui(float x, float y)
	{
		// GUI y runs down from the top while mouse y runs up from the bottom, so (1200, 20)
		// becomes y = Screen.height - 20.
		EngineHost.mousePosition = new Vector3(x, Screen.height - y, 0);
		EngineHost.SetMouseButton(0, true);
		EngineHost.Frame();
		EngineHost.SetMouseButton(0, false);
		EngineHost.Frame();
		EngineHost.Frame();
	}

	[Fact]
	public void DebugLogKeepsTheLastMessagesWithExceptionStacksAndShowHideAndClearWork()
	{
		DebugLogAdv.Instance.Init(4);
		Debug.Log("first");
		Debug.Log("second");
		Debug.LogWarning("third");
		new GameObject("Anim").AddComponent<AnimationEvent>();	// its Start throws: no "InterfaceController"
		EngineHost.Frame();
		// The log starts collapsed and draws only its Show button.
		Assert.Equal("Show\n", EngineHost.GuiText);

		ClickGui(1200, 20);
		// The text opens with the separator, so the first piece is empty; "first" no longer
		// appears among the entries kept after Init(4).
		string[] shown = EngineHost.GuiText.Split("\n [");
		Assert.Equal(new[] { "", "Log] : second", "Warning] : third" }, shown[..3]);
		Assert.StartsWith("Exception] : NullReferenceException", shown[3]);
		Assert.Contains("at AnimationEvent.Start()", shown[3]);
		Assert.EndsWith("\nHide\nClear\n", shown[3]);

		ClickGui(1200, 20);
		Assert.Equal("Show\n", EngineHost.GuiText);

		ClickGui(1200, 20);
		// Show is clicked again, then Clear at (1200, 50) empties the list but leaves it open.
		ClickGui(1200, 50);
		Assert.Equal("\nHide\nClear\n", EngineHost.GuiText);
		Debug.Log("fourth");
		EngineHost.Frame();
		Assert.Equal("\n [Log] : fourth\nHide\nClear\n", EngineHost.GuiText);
	}
}
