/*
 * Lists the saved locked flag and star count for levels 1 to 6 at the right of the screen. Levels
 * whose PlayerPrefs keys are absent show 1 and 0.
 */
using UnityEngine;

public class DebugInfoLevels : MonoBehaviour {

	private void OnGUI(){
		GUI.Label(new Rect(Screen.width*0.8f, 20, 200, 25), "Name | Locked | Stars");
		for (int i = 0; i < 6; i++){
			int locked;
			if (PlayerPrefs.HasKey("Level" + (i + 1).ToString() + ".locked")){
				locked = PlayerPrefs.GetInt("Level" + (i + 1).ToString() + ".locked");
			} else {
				locked = 1;
			}
			int stars;
			if (PlayerPrefs.HasKey("Level" + (i + 1).ToString() + ".stars")){
				stars = PlayerPrefs.GetInt("Level" + (i + 1).ToString() + ".stars");
			} else {
				stars = 0;
			}
			GUI.Label(new Rect(Screen.width*0.8f, 20 + 25*(i+1), 200, 25), "Level" + (i + 1).ToString() + " | " + locked + " | " + stars);
		}
	}

}
