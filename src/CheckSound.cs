/*
 * Enables or disables an AudioSource according to the "Music" or "Sound" preference chosen by
 * type, where 1 or a missing key means on. Start picks the key and checks once, and Update checks
 * again every frame while update is set. With checkPause, OnPause and OnResume pause and unpause
 * the source, and the paused flag keeps Check from re-enabling it in between.
 */
using UnityEngine;

public enum SoundType
{
    Music,
    Sound
}

public class CheckSound : MonoBehaviour {

    public SoundType type;
    public bool update = true;
    AudioSource audioSource;
    bool paused;
    int value;
	
	string key = "Sound";
	public bool checkPause;
	// Use this for initialization
	public void Start () {
        audioSource = GetComponent<AudioSource>();
        if (!audioSource)
        {
            // Without an AudioSource, the component removes itself and skips the first check.
            Destroy(this);
            return;
        }
        switch (type)
        {
		case SoundType.Music: 
				key = "Music";
			break;
		case SoundType.Sound: 
				key = "Sound";
            break;
        }

        

		Check ();
	}
	
	// Update is called once per frame
	void Update () {
        if (update)
        {
            Check();
        }
	}

    void Check()
    {
        value = 1;

        if(PlayerPrefs.HasKey(key))
		{
			value = PlayerPrefs.GetInt(key);
		}
		
		if(value == 1)
        {
            if (!audioSource.enabled && !paused)
            {
                audioSource.enabled = true;
            }
		}
		else
        {
            if (audioSource.enabled)
            {
                audioSource.enabled = false;
            }
		}
        
    }

    void OnPause()
    {
        if (!checkPause)
        {
            return;
        }
        paused = true;
        audioSource.Pause();
    }

    void OnResume()
    {
        if (!checkPause)
        {
            return;
        }
        paused = false;
        // Resuming unpauses only if the last check found the setting on; any other value leaves
        // the source silent.
        if (value == 1)
        {
            audioSource.UnPause();
        }
    }
}
