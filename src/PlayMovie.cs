using UnityEngine;

/// <summary>
/// Plays the movie Resources/Movie/&lt;movieName&gt; on this object's renderer. mTex is set at
/// once by Play and is null when there is no movie.
/// </summary>
public class PlayMovie : MonoBehaviour {
	
	public string movieName = string.Empty;
	public MovieTexture mTex;
	
	public void Play()
	{
		mTex = Resources.Load("Movie/" + movieName, typeof(MovieTexture)) as MovieTexture;
		if(mTex == null)
			return;
		if(renderer != null)
			renderer.material.mainTexture = mTex;
		mTex.Play();
	}
	
	/// <summary>Stops the movie and lets it go.</summary>
	public void DestroyMovie()
	{
		if(mTex != null)
			mTex.Stop();
		mTex = null;
	}
}
