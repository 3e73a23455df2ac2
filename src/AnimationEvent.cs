/*
 * Turns animation-event calls into sounds, particles or scene actions. Most handlers pass a fixed
 * clip name to the UserInterface that Start finds on the InterfaceController object. PlaySound and
 * PlayParticle take the name from the event instead, and the two Scene5 handlers look up their
 * targets by object name each time they run.
 */
using UnityEngine;

public class AnimationEvent : MonoBehaviour {

	protected UserInterface userInterface;
	
	// Use this for initialization
	void Start () {
		// The fixed-name handlers below depend on this cached reference.
		userInterface = GameObject.Find("InterfaceController").GetComponent<UserInterface>();
	}
	
	public void PlaySFXKnifeAnim() {
		userInterface.PlaySFX("HOG_KnifeAnim");
	}
	
	public void PlaySound(string name) {
		// Looks the controller up again on every call instead of using the cached field, so this
		// handler does not depend on Start having run.
		GameObject.Find("InterfaceController").GetComponent<UserInterface>().PlaySFX(name);
	}
	
	public void PlayParticle(string name) {
		try {
			// Setting emit starts the named object's ParticleEmitter. If no object has that name
			// or it has no emitter, the exception is caught and the call does nothing.
			GameObject.Find(name).GetComponent<ParticleEmitter>().emit = true;
		}
		catch(System.Exception e) {
			e.ToString();
		}
	}
	
	public void PlaySFXWeddingRingAnim() {
		userInterface.PlaySFX("HOG_WeddingRingAnim");
	}
	
	public void PlaySFXHammer1Anim() {
		userInterface.PlaySFX("S7_UseHammer1");
	}
	
	public void PlaySFXHammer2Anim() {
		userInterface.PlaySFX("S7_UseHammer2");
	}
	
	public void PlaySFXPourWaterCauldronAnim() {
		userInterface.PlaySFX("S7_PourWaterCauldron");
	}
	
	public void PlaySFXPourWaterBucketAnim() {
		userInterface.PlaySFX("S7_PourWaterBucket");
	}
	
	public void PlaySFXUseCutterAnim() {
		userInterface.PlaySFX("S3_Cutter");
	}
	
	public void PlaySFXUseCutter1Anim() {
		userInterface.PlaySFX("S1_UseCutter1");
	}
	
	public void PlaySFXUseCutter2Anim() {
		userInterface.PlaySFX("S1_UseCutter1");
	}
	
	public void PlaySFXUseWrenchRag1Anim() {
		userInterface.PlaySFX("S3_UseWrenchRag1");
	}
	
	public void PlaySFXUseWrenchRag2Anim() {
		userInterface.PlaySFX("S3_UseWrenchRag2");
	}
	
	public void PlaySFXUseWrenchRag3Anim() {
		userInterface.PlaySFX("S3_UseWrenchRag3");
	}
	
	public void PlaySFXUseCrowbarAnim() {
		userInterface.PlaySFX("S12_UseCrowBar");
	}
	
	public void PlaySFXUseOilcanAnim() {
		userInterface.PlaySFX("S8_Spray");
	}
	
	public void PlayCommentWindowScene5Anim() {
		GameObject.Find("User Interface").GetComponentInChildren<StaticComment>().ShowStaticComment("Jessica_5_2");
	}
	
	public void AnimWindowScene5Finished() {
		GameObject.Find("Controller").GetComponent<Scene5>().AnimWindowFinished();
	}

}
