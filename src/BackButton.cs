using UnityEngine;

/// <summary>
/// On Android, Escape runs this object's Activatables and then, if set, loads prevScene.
/// </summary>
public class BackButton : MonoBehaviour {

    public string prevScene;
    private bool paused;

	void Update ()
	{
		// OnPause/OnResume messages turn handling off while paused.
		if (paused) {
			return;
		}
	    // GetKeyUp is true only on the frame the key is let go, so a held key acts once.
	    if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
	    {
			foreach (Activatable act in transform.GetComponents<Activatable>())
            {
				act.Activate();
			}
            if (prevScene != string.Empty)
            {
                Application.LoadLevel(prevScene); 
            }
	    }
	}

	void OnPause(){
		paused = true;
	}

	void OnResume(){
		paused = false;
	}
}
