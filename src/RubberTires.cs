/*
 * Runs a drag-and-drop minigame with rubber tires. While a drag is active, OnGUI moves objToDrag
 * to the mouse each frame and records the raycast hit point. CheckDropItem tests the drop and
 * recomputes isFree, and SnapObject places the dragged object and ends the drag. Skip finishes the
 * minigame, and LoadLevel returns to the previous scene.
 */
using UnityEngine;

public class RubberTires : SceneBase 
{
	public UIButton[] checkRect; 
	public UIButton rubber;
	[HideInInspector]public UIButton objToDrag;
	public LayerMask mask;
	
	protected Vector3 mousePos = Vector3.zero;
	protected bool objectFollowMouse = false;
	protected Camera uiCam;
	protected bool isFree;
	protected Vector3 clickPoint;
	
	protected string rubberLoc;
	
	#region MouseAction
	public void CheckSkip(IUIObject obj)
	{
		MinigameFinished();
	}
	
	private void CheckDropItem(UIButton obj)
	{
		if(CheckDropItemReturn(obj))
		{
			isFree = true;
			// isFree stays true only if no checkRect slot listed for rubberLoc has Data set. Item
			// positions are read from index 1, and each position is parsed into a checkRect index.
			for(int i=0; i < Module.GetItemCount(rubberLoc); i++)
			{
				if((bool)checkRect[int.Parse(Module.GetItemPos(rubberLoc,(i+1)))].Data)
				{
					isFree = false;
					break;
				}
			}
			interfaceController.PlaySFX("MG_RubberTire_Drop");
			rubber.GetComponent<BoxCollider>().enabled = true;
		}		
	}
	
	private void SnapObject(Vector3 pos)
	{
		objToDrag.transform.localPosition = pos;
		objToDrag.GetComponent<BoxCollider>().enabled = true;
		objToDrag.SetDrawLayer(objToDrag.drawLayer-1);
		// Clearing objToDrag and objectFollowMouse stops OnGUI from moving the object.
		objToDrag = null;
		objectFollowMouse = false;
	}
	#endregion
	
	//start override
	public override void SetGameMode()
	{
		GlobalDefines.Instance.GAME_MODE = GameMode.onMiniGame;
	}
	
	public override void SetDelegate()
	{
		base.SetDelegate();
		GameObject.Find("Skip").GetComponent<UIButton>().SetValueChangedDelegate(CheckSkip);
	}
	
	public override void LoadLevel(string name)
	{
		GlobalDefines.Instance.GAME_MODE = GameMode.onGame3;
		
		interfaceController.StopAllCoroutines();
		interfaceController.interfaceManager.AddTempTransitionDelegate(interfaceController.QueueToSwitchGameMode);
		interfaceController.interfaceManager.Dismiss();
		
		loadName = GlobalDefines.Instance.PREVIOUS_SCENE;
		Application.LoadLevel(loadName);
	}
	//end override
	
	
	void OnGUI()
	{
		if(objectFollowMouse && objToDrag != null && Time.timeScale != 0)
		{
			//set position of object to mouse pos
			mousePos = uiCam.ScreenToWorldPoint(Input.mousePosition);
			// The object keeps the mouse's x and y, with z pushed 1000 units further.
			objToDrag.transform.position = new Vector3(mousePos.x,mousePos.y,mousePos.z+1000f);	
			
			RaycastHit hit;
			// Only layers in mask count. On a miss, clickPoint keeps its previous value.
			if(Physics.Raycast (uiCam.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, mask))
			{
				clickPoint = hit.point;
			}
		}
	}
}
