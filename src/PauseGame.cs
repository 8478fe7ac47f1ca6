/*
 * Presses this object's Button whenever the application is paused.
 */
using UnityEngine;

public class PauseGame : MonoBehaviour {
	
	
	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
		{
			GetComponent<Button>().Press();
		}
	}
}
