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
	    // GetKey is true on every frame the key is held, so this can fire repeatedly.
	    if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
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
