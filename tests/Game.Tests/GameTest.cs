using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine, a fresh run state and a data folder of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string DataFolder;

	protected GameTest()
	{
		DataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataFolder);
		Restart();
	}

	/// <summary>As if the player quit and started the game again on the same data folder.</summary>
	protected void Restart()
	{
		EngineHost.Reset(DataFolder);
		// A pause in an earlier test leaves the sprite pump's own time scale behind.
		SpriteAnimationPump.timeScale = 1f;
		GlobalDefines.Instance = null;
		_GameSaveLoad._GameData = null;
	}

	/// <summary>Hands a control one pointer event, the way EZ GUI's UIManager does.</summary>
	protected static void Pointer(IUIObject control, POINTER_INFO.INPUT_EVENT evt)
	{
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = evt;
		ptr.targetObj = control;
		ptr.devicePos = Input.mousePosition;
		control.OnInput(ref ptr);
	}

	/// <summary>A click: press, then tap.</summary>
	protected static void Click(IUIObject control)
	{
		Pointer(control, POINTER_INFO.INPUT_EVENT.PRESS);
		Pointer(control, POINTER_INFO.INPUT_EVENT.TAP);
	}

	public virtual void Dispose()
	{
		EngineHost.Reset();
		try { Directory.Delete(DataFolder, true); } catch (IOException) { }
	}
}
