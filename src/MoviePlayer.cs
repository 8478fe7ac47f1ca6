/*
 * Plays the movie at moviePath full screen as soon as the object starts.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class MoviePlayer : MonoBehaviour 
{
	public string moviePath;

	private void Start() 
	{
		// Hidden shows no controls, and AspectFill keeps the aspect ratio while cropping to fill
		// the screen.
		Handheld.PlayFullScreenMovie(moviePath, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);
	}

	private IEnumerator PlayStreamingVideo(string path)	
	{
		path = Path.Combine(Application.streamingAssetsPath, path);
		yield return new WaitForEndOfFrame();

		yield return new WaitForEndOfFrame();

		
		Debug.Log("Video playback completed.");	
	}
}
