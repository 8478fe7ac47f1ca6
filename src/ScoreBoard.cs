/*
 * Shows the saved percentage score of the level named by a LoadLevel found under this object's
 * parent, on the child Label. Destroys itself when there is no level name, no saved score, or a
 * score of zero or less.
 */
using UnityEngine;

public class ScoreBoard : MonoBehaviour 
{
	void Start () 
	{
		string levelName = string.Empty;
		if(transform.parent)
		{
			LoadLevel load = transform.parent.GetComponentInChildren<LoadLevel>();
			if(load)
			{
				levelName = load.levelName;
			}
		}

		if(levelName != string.Empty && PlayerPrefs.HasKey(levelName + ".score"))
		{
			float score = PlayerPrefs.GetFloat(levelName + ".score");
			if(score > 0)
			{
				// The score is truncated, so 87.9 shows as "87%".
				transform.FindChild("Label").GetComponent<TextMesh>().text = ((int)score).ToString() + "%";
			}
			else
			{
				Destroy(gameObject);
			}
		}
		else
		{
			Destroy(gameObject);	
		}
	}
}
