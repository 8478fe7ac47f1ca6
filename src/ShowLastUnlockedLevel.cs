/*
 * Shortly after start, moves the camera's x to the child of levelsList whose name matches the
 * saved progress for sectionName. The camera does not move if no progress is saved or no child
 * matches.
 */
using UnityEngine;

public class ShowLastUnlockedLevel : MonoBehaviour 
{
	public string sectionName;
	public Camera camera;
	public GameObject levelsList;
	
	void Start () 
	{
		Invoke("Move", 0.01f);
	}
	
	void Move()
	{
		// The key has the form "Section[" + sectionName + "].progress".
		if(PlayerPrefs.HasKey (@"Section["+ sectionName +"].progress"))
		{
			string lastLevel = PlayerPrefs.GetString(@"Section["+ sectionName +"].progress");
			foreach (Transform locationLink in levelsList.transform)
			{
				if (locationLink.name == lastLevel)
				{
					camera.transform.position = new Vector3(locationLink.position.x, camera.transform.position.y, camera.transform.position.z);
					break;
				}
			}
		}
	}
}
