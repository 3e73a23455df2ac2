/*
 * Animates the Vignetting intensity and BlurEffect spread on this camera to play an eye-opening
 * effect. Start sets the state to JessicaView. The first Update then sets both effects to their
 * starting values, starts a SmoothCrash shake and blocks UI input. Later frames step through
 * sequence: blur rises while the vignette drops to jessicaViewEyeTo, then both go back toward
 * jessicaViewEyeFrom. This cycle repeats jessicaCloseEyeTime extra times. Finally the vignette
 * fades to zero, the blur is disabled and input is released.
 */
using UnityEngine;
public class Camera_Effect : MonoBehaviour {
	
	public int jessicaCloseEyeTime;
	public StateCamera stateCamera = StateCamera.None;
	protected int sequence;
	
	public float jessicaViewEyeFrom = 120f;
	public float jessicaViewEyeTo = 50f;
	public float jessicaViewBlurTo = 0.6f;
	
	// Use this for initialization
	protected bool firstCall = true;
	void Start () {
		stateCamera = StateCamera.JessicaView;
	}
	
	// Update is called once per frame
	void Update () {
		if(firstCall) {
			if(stateCamera == StateCamera.JessicaView) {
				// Set Stuff
				gameObject.GetComponent<Vignetting>().intensity = jessicaViewEyeFrom;
				gameObject.GetComponent<BlurEffect>().blurSpread = 0;
				
				SmoothCrash.Do(this.gameObject,new Vector3(5,2,0),new Vector3(4,0,0),8f,0f);
				UIManager.instance.blockInput = true;
				
				firstCall = false;
			}
			// Returns even when the state is not JessicaView, so no sequence step runs until the
			// setup above has been done.
			return;
		}
		
		
		if(stateCamera == StateCamera.JessicaView) {
			
			switch(sequence) {
				case 0:
					if(gameObject.GetComponent<BlurEffect>().blurSpread < jessicaViewBlurTo) {
						gameObject.GetComponent<BlurEffect>().blurSpread += 1f * Time.deltaTime;
					} else {
						gameObject.GetComponent<BlurEffect>().blurSpread = jessicaViewBlurTo;
					}
						
					if(gameObject.GetComponent<Vignetting>().intensity > jessicaViewEyeTo) {
						// At 30 per second, the default drop from 120 to 50 takes about 2.3
						// seconds.
						gameObject.GetComponent<Vignetting>().intensity -= 30 * Time.deltaTime;
					} else {
						gameObject.GetComponent<Vignetting>().intensity = jessicaViewEyeTo;
						sequence = 20;
					}
					break;
				case 20:
					if(gameObject.GetComponent<BlurEffect>().blurSpread > 0) {
						gameObject.GetComponent<BlurEffect>().blurSpread -= 1f * Time.deltaTime;
					} else {
						gameObject.GetComponent<BlurEffect>().blurSpread = 0;
					}
						
					if(gameObject.GetComponent<Vignetting>().intensity < jessicaViewEyeFrom) {
						gameObject.GetComponent<Vignetting>().intensity += 20 * Time.deltaTime;
						
						// perlahan2 so kelihatan sempet buka mata dikit
						gameObject.GetComponent<BlurEffect>().blurSpread -= 0.5f * Time.deltaTime;
					} else {
						gameObject.GetComponent<Vignetting>().intensity = jessicaViewEyeFrom;
						sequence = 30;
					}
					break;
				case 30:
					// Each remaining count sends the cycle back to step 0 for another pass. At 0
					// it goes straight to the final fade-out in step 40.
					if(jessicaCloseEyeTime > 0) {
						jessicaCloseEyeTime--;
						sequence = 0;
					} else {
						sequence = 40;
					}
					break;
				case 40:
					if(gameObject.GetComponent<Vignetting>().intensity > 0) {
						gameObject.GetComponent<Vignetting>().intensity -= 40 * Time.deltaTime;
					} else {
						gameObject.GetComponent<Vignetting>().intensity = 0;
						gameObject.GetComponent<BlurEffect>().enabled = false;
						UIManager.instance.blockInput = false;
						stateCamera = StateCamera.None;
						sequence = 50;
					}
					break;
				case 50:
					break;
			}
		}
	}
	
}
