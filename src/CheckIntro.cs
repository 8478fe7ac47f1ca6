/*
 * On activation, shows the loading screen's children and after three seconds loads "Map1(first)"
 * on the first run and "Map1" after that, using the "Intro" key to remember the first run.
 */
using UnityEngine;

public class CheckIntro : Activatable {

	string loadSceneName;
	// Use this for initialization
	public override void Activate() {
        
        ShowLoadingScreen();
		
		if(PlayerPrefs.HasKey("Intro"))
		{
			loadSceneName = "Map1";
			Invoke("Load", 3);
		}
		else
		{
            loadSceneName = "Map1(first)";
            Invoke("Load", 3);
            // Only the key's presence is checked, so the stored value 0 still counts as seen.
            PlayerPrefs.SetInt("Intro", 0);
		}	
	}
    
    void ShowLoadingScreen()
    {
		if (GameObject.Find("LoadingScreen"))
        {
            foreach (Transform child in GameObject.Find("LoadingScreen").transform)
            {
                child.gameObject.SetActive(true);
            }
        }
    }

	void Load()
	{
		Application.LoadLevel(loadSceneName);
	}
}
