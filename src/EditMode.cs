/*
 * Also runs in the editor. Ticking beginMode removes the UIButton from each listed object once,
 * then clears the flag.
 */
using UnityEngine;

[ExecuteInEditMode] 
public class EditMode : MonoBehaviour {
	
	public UIButtonCheckPixel[] edit;
	public SpriteManager man;
	public bool beginMode;
	// Use this for initialization
	void Start () {
	
	}
	
	void LateUpdate () {
		if (edit.Length>0 && beginMode) 
		{
			for (int i=0;i< edit.Length; i++)
				DestroyImmediate(edit [i].GetComponent<UIButton>());
			beginMode = false;
		}

	}
}
