/*
 * Shortly after start, moves the camera's x to the level link last played from this scene, clamped
 * between the "MinPoint" and "MaxPoint" objects. With no saved level, the camera moves to
 * MinPoint; y and z are never changed.
 */
using UnityEngine;

public class ShowLastPlayedLevel : MonoBehaviour 
{
	
	public Camera camera;
	public GameObject levelsList;

	void Start () 
	{
		// Invoke uses scaled time, so with Time.timeScale at 0 the move waits until time runs
		// again.
		Invoke("Move", 0.01f);
	}
	
	void Move()
	{
		GameObject minPoint = GameObject.Find("MinPoint");
		GameObject maxPoint = GameObject.Find("MaxPoint");
		// The key is the current scene's name followed by ".lastLevelPlayed".
		if(PlayerPrefs.HasKey (Application.loadedLevelName + ".lastLevelPlayed"))
		{
			string levelName = PlayerPrefs.GetString(Application.loadedLevelName + ".lastLevelPlayed");

			// Each direct child of levelsList must have a LoadLevel on itself or a child; the
			// first whose levelName matches is used.
			foreach (Transform locationLink in levelsList.transform)
			{
				var level = locationLink.GetComponentInChildren<LoadLevel>();
				if (level.levelName == levelName)
				{
					// With MinPoint at x 0 and MaxPoint at x 20, a link at x 25 puts the camera at
					// x 20.
					if(locationLink.position.x > maxPoint.transform.position.x)
					{
						camera.transform.position = new Vector3(maxPoint.transform.position.x, camera.transform.position.y, camera.transform.position.z);
					}
					else if(locationLink.position.x < minPoint.transform.position.x)
					{
						camera.transform.position = new Vector3(minPoint.transform.position.x, camera.transform.position.y, camera.transform.position.z);
					}
					else
					{
						camera.transform.position = new Vector3(locationLink.position.x, camera.transform.position.y, camera.transform.position.z);
					}

					break;
				}
			}
		}
		else if (minPoint)
		{
			camera.transform.position = new Vector3(minPoint.transform.position.x, camera.transform.position.y, camera.transform.position.z);
		}
	}
}
