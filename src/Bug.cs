/*
 * Runs a pairing mini game in which a bug button named X must be matched with the one named "F"+X.
 * The first click freezes and highlights a bug. A second click either clears the matching pair or
 * releases the selection, and a selection left alone is released by CheckTimer after
 * waitForReleasedBug seconds. Each cleared pair's names are appended to a saved string, which
 * SetDelegate reads on entry to hide cleared bugs and recount progress. Reaching totalBugPair
 * pairs, or pressing Skip, calls MinigameFinished, while Back reloads the previous scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bug : SceneBase 
{
	#region Declaration
		public List<UIButton> bug = new List<UIButton>();
		public List<PackedSprite> bugGlow = new List<PackedSprite>();
		[HideInInspector]
		public float waitForReleasedBug			= 5.0f;
		/// <summary>
		/// Matched pairs needed to finish; CheckWin compares countToWin against this with &gt;=.
		/// </summary>
		protected int totalBugPair 				= 10;
		protected int countToWin				= 0;
		/// <summary>
		/// Names of every cleared bug, two per pair, built with Module.AddItem and mirrored into
		/// miniGameState.bug on each match.
		/// </summary>
		protected string saveData				= string.Empty;
		/// <summary>
		/// The bug chosen by the first click of a pair, or null when nothing is selected.
		/// </summary>
		protected UIButton activeBug;
	#endregion
	
	#region Setup Game
		// Setup some external values for initial scene.
		public override void SetGameMode()
		{
			GlobalDefines.Instance.GAME_MODE = GameMode.onMiniGame;
			interfaceController.beginBringInUI = false;
			
			// SetDelegate attaches handlers to both entries, so they must be assigned before it
			// runs.
			nextLocation[0] = GameObject.Find("Back").GetComponent<UIButton>();
			nextLocation[1] = GameObject.Find("Skip").GetComponent<UIButton>();
		}
		
		public override void PreviousScene()
		{
			interfaceController.beginBringInUI = true;
		}
		
		public override void SetDelegate()
		{
			CustomCursor.HideCursor(false);
			GlobalDefines.Instance.FINISH_MG = false;
			nextLocation[0].SetValueChangedDelegate(LoadLevel);
			nextLocation[1].SetValueChangedDelegate(CheckSkip);
			
			for(int i=0; i<bug.Count; i++)
			{
				// PingPong makes each bug's idle animation play forward and back; CheckBug pauses
				// it by setting state speeds to 0.
				bug[i].GetComponent<Animation>().wrapMode = WrapMode.PingPong;
				bug[i].SetValueChangedDelegate(CheckBug);
				bug[i].SetInputDelegate(CheckClick);
			}
			
			// Check what it's inside the save data and hide the picture.
			saveData = _GameSaveLoad.GameData().miniGameState.bug;
			if(saveData != string.Empty)
			{
				// Each cleared pair stored two names, so halving the item count gives the pairs
				// already won, e.g. 6 names gives 3.
				countToWin = ((Module.GetItemCount(_GameSaveLoad.GameData().miniGameState.bug))/2);
				// Module item positions are taken as 1-based here, hence i+1; every bug whose name
				// is listed is hidden along with its glow.
				for(int i=0; i<Module.GetItemCount(saveData); i++)
				{
					for(int j=0; j<bug.Count; j++)
					{
						if(bug[j].name == Module.GetItemPos(saveData, i+1))
						{
							bug[j].Hide(true);
							SetGlowDisable(bug[j].name);
						}
					}
				}
			}
		
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
			Invoke("CallHelpForMG", 0.2f);
			
			// Check the win state once more, in case the saved pairs already finish the mini game.
			StartCoroutine(CheckWinNow());
		}
	#endregion

	#region Cursor and showText mode
		public override void SetCursorOrShowTextMode(string name)
		{
			if(name == "Bottom Location")
			{
				GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.down;
			}
		}
		#endregion
	
	#region Bug
		public void CheckClick(ref POINTER_INFO ptr)
		{
			// Pointer moves are rewritten as NO_CHANGE, so moving the pointer over a bug does not
			// change its state.
			if(ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE)
			{
				ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
			}
		}
		
		public void CheckBug(IUIObject obj)
		{
			UIButton clickedBug = obj as UIButton;
			bool found = false;
			string pairName = string.Empty;
			
			if(activeBug == null)
			{
				// Assign active bug
				activeBug = clickedBug;
				// Turning the control off keeps the selected bug from being clicked again; layer 3
				// lifts it above unselected bugs at layer 0.
				activeBug.controlIsEnabled = false;
				
				SetGlowVisible(activeBug.name, true);
				
				activeBug.SetDrawLayer(3);
				
				// Stop the animation.
				foreach (AnimationState state in activeBug.GetComponent<Animation>()){
    				state.speed = 0;
				}
				
				// Time until release the bug.
				StartCoroutine("CheckTimer");
				
				found = true;
			}
			else
			{
				// Pairing rule: active "F7" strips the F to "7" and needs a click on "7"; active
				// "7" needs a click on "F7". A disabled clicked bug never matches.
				if(activeBug.name.Substring(0,1) == "F")
				{
					// Pretend to be a F bug.
					pairName = activeBug.name.Substring(1, activeBug.name.Length-1);
				
					// Found a pair.
					if(pairName == clickedBug.name && clickedBug.controlState != UIButton.CONTROL_STATE.DISABLED)
					{
						// Stop the animation.
						foreach (AnimationState state in clickedBug.GetComponent<Animation>()){
		    				state.speed = 0;
						}
						
						SetDisable(activeBug, clickedBug);
						found = true;
					}
				}
				else
				if("F" + activeBug.name == obj.name && clickedBug.controlState != UIButton.CONTROL_STATE.DISABLED)
				{
					// Stop the animation.
					foreach (AnimationState state in clickedBug.GetComponent<Animation>()){
	    				state.speed = 0;
					}
					
					SetDisable(activeBug, clickedBug);
					found = true;
				}
			}
			
			// A second click that is not a match only cancels the selection; the clicked bug does
			// not become the new selection. StopAllCoroutines ends the pending CheckTimer along
			// with any other coroutine on this component.
			if(!found && activeBug != null)
			{
				StopAllCoroutines();
				
				// Play the animation again.
				foreach (AnimationState state in activeBug.GetComponent<Animation>()){
    				state.speed = 1;
				}
				
				// Back to the resting layers: bug at 0, its glow at 1.
				activeBug.SetDrawLayer(0);
				
				SetGlowVisible(activeBug.name, false);
			
				activeBug.controlIsEnabled = true;
				activeBug = null;
			}	
		}
		
		/// <summary>
		/// Set the pair of bugs to disable.
		/// </summary>
		/// <param name='firstBug'>
		/// First bug.
		/// </param>
		/// <param name='secondBug'>
		/// Second bug.
		/// </param>
		void SetDisable(UIButton firstBug, UIButton secondBug)
		{
			interfaceController.PlaySFX("MG_BugPair");
			
			// Play glow effect 1, 2
			Instantiate(Resources.Load("MiniGames/Bug/ParticleObj", typeof(PackedSprite)), new Vector3(firstBug.transform.localPosition.x, firstBug.transform.localPosition.y, 963f), Quaternion.identity);
			Instantiate(Resources.Load("MiniGames/Bug/ParticleObj", typeof(PackedSprite)), new Vector3(secondBug.transform.localPosition.x, secondBug.transform.localPosition.y, 963f), Quaternion.identity);
			
			// Saving right after each match keeps the pair cleared if the scene is left before the
			// game is finished.
			saveData = Module.AddItem(saveData, firstBug.name);
			saveData = Module.AddItem(saveData, secondBug.name);
			
			_GameSaveLoad.GameData().miniGameState.bug = saveData;
			_GameSaveLoad.Save();
			
			countToWin++;

			// Disable pair of bugs
			secondBug.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			// With colliders off and alpha fading to 0 over 0.5 seconds, neither bug can take
			// clicks again.
			firstBug.GetComponent<BoxCollider>().enabled = false;
			secondBug.GetComponent<BoxCollider>().enabled = false;
			
			FadeSprite.Do(secondBug, 
                                            EZAnimation.ANIM_MODE.To,                                            // animation mode
                                            new Color(secondBug.color.r, secondBug.color.g, secondBug.color.b, 0),                                   		 // to what?
                                            EZAnimation.linear,             		 // animation style
                                          	0.5f,                                                        	 		 // duration
                                          	0,                                                        	 		 // delay
                                          	null, null);
			SetGlowDisable(secondBug.name);
			
			FadeSprite.Do(firstBug, 
                                            EZAnimation.ANIM_MODE.To,                                            // animation mode
                                            new Color(firstBug.color.r, firstBug.color.g, firstBug.color.b, 0),                                   		 // to what?
                                            EZAnimation.linear,             		 // animation style
                                          	0.5f,                                                        	 		 // duration
                                          	0,                                                        	 		 // delay
                                          	null, null);
			SetGlowDisable(firstBug.name);
			
			// Clearing the selection lets the next click start a new pair; its pending CheckTimer
			// must not release the next bug chosen.
			StopCoroutine("CheckTimer");
			activeBug = null;
			
			// Check if player's finished the mini game.
			CheckWin();
		}
		
		public void CheckSkip(IUIObject obj)
		{
			// Skip finishes the mini game at once, whatever countToWin is.
			MinigameFinished();
		}
		
		/// <summary>
		/// Reached from SetDisable after each match and from CheckWinNow, which covers a saved
		/// count that already meets the target.
		/// </summary>
		void CheckWin()
		{
			// Check if player's finished the mini game.
			if(countToWin >= totalBugPair)
			{
				MinigameFinished();
			}
		}
		
		void SetGlowVisible(string name, bool visible)
		{
			// Names must be non-empty or Substring throws. The glow name keeps a leading F: "F7"
			// maps to "Fglow7", "7" maps to "glow7".
			string firstLetter = name.Substring(0,1);
			string compName = string.Empty;
			
			if(firstLetter == "F")
			{
				compName = firstLetter + "glow" + name.Substring(1, name.Length-1);
			}
			else
			{
				compName = "glow" + name;
			}
			
			// Only the first glow with that name is changed; if none matches, nothing happens.
			for(int i=0; i<bugGlow.Count; i++)
			{
				if(compName == bugGlow[i].name)
				{
					// Layer 4 keeps the glow above its selected bug at layer 3.
					if(visible)
						bugGlow[i].SetDrawLayer(4);
					else
						bugGlow[i].SetDrawLayer(1);
					
					break;
				}
			}
		}
		
		/// <summary>
		/// Uses the same name mapping as SetGlowVisible, but hides the glow instead of changing its
		/// layer.
		/// </summary>
		void SetGlowDisable(string name)
		{
			string firstLetter = name.Substring(0,1);
			string compName = string.Empty;
			
			if(firstLetter == "F")
			{
				compName = firstLetter + "glow" + name.Substring(1, name.Length-1);
			}
			else
			{
				compName = "glow" + name;
			}
			
			for(int i=0; i<bugGlow.Count; i++)
			{
				if(compName == bugGlow[i].name)
				{
					bugGlow[i].Hide(true);
					break;
				}
			}
		}
		IEnumerator CheckWinNow()
		{
			yield return new WaitForSeconds(1.0f);
			CheckWin();
		}
		
		/// <summary>
		/// Check the bug when freezed.
		/// </summary>
		/// <returns>
		/// The timer.
		/// </returns>
		IEnumerator CheckTimer()
		{
			yield return new WaitForSeconds(waitForReleasedBug);
			
			// A match or a mismatched click may already have cleared the selection before the wait
			// ends, so a null here means nothing to release.
			if(activeBug != null)
			{
				// Play the animation again.
				foreach (AnimationState state in activeBug.GetComponent<Animation>()){
    				state.speed = 1;
				}
				
				SetGlowVisible(activeBug.name, false);
				
				activeBug.SetDrawLayer(0);
				
				activeBug.controlIsEnabled = true;
				activeBug = null;
			}
		}
	#endregion

	#region Load Level
		public override void LoadLevel(string name)
		{
			GlobalDefines.Instance.GAME_MODE = GameMode.onGame2; 
			interfaceController.StopAllCoroutines();
			// The game-mode switch is registered as a temporary transition delegate before Dismiss
			// starts the interface transition.
			interfaceController.interfaceManager.AddTempTransitionDelegate(interfaceController.QueueToSwitchGameMode);
			interfaceController.interfaceManager.Dismiss();
			
			// Back to previous scene.
			loadName = GlobalDefines.Instance.PREVIOUS_SCENE;
			// The scene to return to comes from PREVIOUS_SCENE rather than a fixed name.
			Application.LoadLevel(loadName);
		}
	#endregion
}
