// Stand-in for EZ GUI's UIManager: the scene's input gate (blockInput, LockInput/UnlockInput) and keyboard focus.
using UnityEngine;

public class UIManager : MonoBehaviour
{
	static UIManager s_Instance;

	// While true, no pointer event reaches any control.
	public bool blockInput;
	protected int inputLockCount;
	protected IUIObject focusObj;

	// The scene's UIManager; one is made (GameObject "UIManager") when the scene has none.
	public static UIManager instance
	{
		get
		{
			if (s_Instance == null)
				s_Instance = (UIManager)FindObjectOfType(typeof(UIManager));
			if (s_Instance == null)
				s_Instance = new GameObject("UIManager").AddComponent<UIManager>();
			return s_Instance;
		}
	}

	public bool InputBlocked
	{
		get { return blockInput || inputLockCount > 0; }
	}

	// The control that takes keyboard input (a UITextField); Return commits it.
	public IUIObject FocusObject
	{
		get { return focusObj; }
		set { focusObj = value; }
	}

	protected virtual void Awake()
	{
		if (s_Instance == null)
			s_Instance = this;
	}

	public void LockInput()
	{
		inputLockCount++;
	}

	public void UnlockInput()
	{
		if (inputLockCount > 0)
			inputLockCount--;
	}

	void Update()
	{
		IKeyFocusable field = focusObj as IKeyFocusable;
		if (field != null && !InputBlocked && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)))
			field.Commit();
	}
}
