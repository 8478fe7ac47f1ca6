/*
 * Fills in a pause window when it starts. It shows the current level name and links the settings
 * button to the Settings object under GUI when the button has no target yet. It also points the
 * map button at a map scene derived from the loaded scene's name. MapButton must exist while
 * autoChangeMapButtonTarget is set.
 */
using UnityEngine;

public class PauseWindow : MonoBehaviour {
    public bool autoChangeMapButtonTarget = true;

	// Use this for initialization
	void Start () {		
			Global global= GameObject.Find("global").GetComponent<Global>();
            if (transform.FindChild("LevelName"))
            {
                transform.FindChild("LevelName").GetComponent<TextMesh>().text = global.currentLevelName;
            }
            if (transform.FindChild("SettingsButton"))
            {
                EnableObject scr = transform.FindChild("SettingsButton").FindChild("Sprite").GetComponent<EnableObject>();
                if (scr.obj == null)
                {
                    Transform trans = GameObject.Find("GUI").transform.FindChild("Settings");
                    if (trans)
                    {
                        scr.obj = trans.gameObject;
                    }
                }
            }

            if (autoChangeMapButtonTarget)
            {                
                string mapName;
                if (!Application.loadedLevelName.Contains("Panorama"))
                {
                    // Splitting on "Level" with empty parts dropped keeps the text before it:
                    // "Section2Level3" gives ["Section2", "3"] and so "Section2", while "Level5"
                    // gives only ["5"] and falls back to "Section1".
                    string[] lvlName = Application.loadedLevelName.Split(new string[] { "Level" }, System.StringSplitOptions.RemoveEmptyEntries);
                    if (lvlName.Length >= 2)
                        mapName = lvlName[0];
                    else
                        mapName = "Section1";
                }
                else
                    mapName = "Map1";
                transform.FindChild("MapButton").FindChild("Sprite").GetComponent<LoadLevel>().levelName = mapName;
            }
            
	}
}
