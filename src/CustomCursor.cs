/*
 * Draws a sprite cursor in place of the system one and moves it to the mouse through a UI camera.
 * The sprite, camera and hidden flag are static so the static methods can reach them from
 * anywhere.
 */
using UnityEngine;

public class CustomCursor : MonoBehaviour {
	protected static Vector3 mousePos;
	protected static Camera uiCam;
	protected static PackedSprite cursor;
	static bool hideCursor = false;

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
		// Requires a GameObject named TextureCustomCursor that carries a PackedSprite.
		cursor = GameObject.Find("TextureCustomCursor").GetComponent<PackedSprite>();

		_GameSaveLoad.CreateGameData();
		// With no last user, the Custom_Cursor pref decides, defaulting to 1; otherwise the saved
		// settings decide. Animation 0 is shown when the custom cursor is on, and 1 otherwise.
		if (GlobalDefines.Instance.LAST_USER_INDEX == -1) {
			int cursorValue = PlayerPrefs.GetInt("Custom_Cursor", 1);
			if (cursorValue == 1) {
				SetCurrentCursor(0);
			} else {
				SetCurrentCursor(1);
			}
		} else {
			if(_SettingSaveLoad.SettingData().customCursor) {
				SetCurrentCursor(0);
			}
			else {
				SetCurrentCursor(1);
			}
		}
		HideCursor(false);
	}

	public static void HideCursor(bool hide)
	{
		hideCursor = hide;
		if(cursor != null)
			cursor.Hide(hideCursor);
	}

	public static bool HideCursor()
	{
		return hideCursor;
	}

	public static void SetCurrentCursor(int idx)
	{
		UnityEngine.Screen.showCursor = false;
		if(cursor != null)
			cursor.PlayAnim(idx);
	}

	// Update is called once per frame
	void LateUpdate () {
		if(cursor != null && uiCam != null)
		{
			// Mouse pixels are mapped to world units, and the sprite keeps its own depth.
			mousePos = uiCam.ScreenToWorldPoint(Input.mousePosition);
			cursor.transform.localPosition = new Vector3(mousePos.x, mousePos.y, cursor.transform.localPosition.z);
		}

		// The camera is fetched lazily from this object, so the sprite starts following the mouse
		// one frame later.
		if(uiCam == null)
		{
			uiCam = gameObject.GetComponent<Camera>();
		}
	}
}
