/*
 * Scrolls this renderer's main texture by elapsed time; at 0.5 per second the offset advances one
 * full tile every 2 seconds.
 */
using UnityEngine;

public class ScrollUV : MonoBehaviour {

	public float scrollSpeed_X = 0.5f;
	public float scrollSpeed_Y = 0.5f;
	
	public void Main(){
	}

	void Update() {
		float offset_X = Time.time * scrollSpeed_X;
		float offset_Y = Time.time * scrollSpeed_Y;
        
		renderer.material.mainTextureOffset = new Vector2(offset_X, offset_Y);
	}
}
