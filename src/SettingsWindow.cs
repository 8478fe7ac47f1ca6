/*
 * Removes the attached PauseObjects component on start unless pausing is enabled for this window.
 */
using UnityEngine;

public class SettingsWindow : MonoBehaviour 
{
	public bool enablePausing;

	void Start () 
	{
		if (!enablePausing && GetComponent<PauseObjects>())
		{
			Destroy(GetComponent<PauseObjects>());
		}
	}
}
