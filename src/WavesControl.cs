/*
 * Runs a level's enemy waves in order: each child is a wave, activated once the previous wave has
 * no active children and delay seconds have passed. Finishing a wave presses its Button if present
 * and tells ProgressBar how many children the next wave has. After the last wave it presses the
 * end window button unless its parent is named "Enemies", records wavesEnded and deactivates
 * itself. Pause and resume are forwarded to every creature in every wave.
 */
using UnityEngine;

public class WavesControl : MonoBehaviour {

    public float delay;

    Transform[] waves;
    int currentWaveIndex = 0;
    float _delay;
    bool paused = false;
    
    GameObject progressBar;
    bool wavesEnded = false;

	void Start () {
        waves = new Transform[transform.childCount];
        GameObject dialogManager = GameObject.FindGameObjectWithTag("DialogManager");
        for (int i = 0; i < waves.Length; i++) {
            // Waves are looked up by name, so children must be named 1 up to childCount.
            waves[i] = transform.FindChild((i + 1).ToString());
            if (dialogManager) {
                // A wave's MessageSender is pointed at the dialog manager, when one is tagged in
                // the scene.
                MessageSender sender = waves[i].GetComponent<MessageSender>();
                if (sender) {
                    sender.objs = new GameObject[]{
                        dialogManager
                    };
                }
            }
        }
       
        try {
            progressBar = GameObject.Find("ProgressBar");
        } catch (System.Exception) {
        }
	}

    void Update() {
        if (paused) {
            return;
        }

        // _delay starts at 0, so the first frame only counts down; after each wave the next one
        // waits delay seconds.
        if (_delay >= 0) {
            _delay -= Time.deltaTime;
            return;
        }
   
        if (currentWaveIndex < 0 || currentWaveIndex > waves.Length - 1) {
            return;
        }

        // Activation and the end check happen on separate frames, so a wave with no children ends
        // on the frame after it is activated.
        if (!waves[currentWaveIndex].gameObject.activeInHierarchy) {
            waves[currentWaveIndex].gameObject.SetActive(true);
        } else if (WaveEnded(waves[currentWaveIndex])) {
            Button b = waves[currentWaveIndex].GetComponent<Button>();
            if (b) {
                b.Press();
            }
            currentWaveIndex++;
            if (currentWaveIndex < waves.Length) {
                if (progressBar) {
                    progressBar.SendMessage("OnReleaseEnemies", waves[currentWaveIndex].childCount, SendMessageOptions.DontRequireReceiver);
                }

                _delay = delay;
            } else {
                // A controller under an object named "Enemies" does not open the end window.
                if (!transform.parent || transform.parent.name != "Enemies") {
                    // end of level
                    GameObject endWindowBtn = GameObject.Find("EndWindowActivator");
                    if (endWindowBtn) {
                        endWindowBtn.GetComponent<Button>().Press();
                    }
                }
                
                wavesEnded = true;
                gameObject.SetActive(false);
            }
        }
    }

    void OnPause() {
        paused = true;

        foreach(Transform t in waves) {
            foreach(Transform t2 in t) {
                if (t2) {
                    t2.SendMessage("OnPause", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        
    }

    void OnResume() {
        paused = false;

        foreach (Transform t in waves) {
            foreach (Transform t2 in t) {
                if (t2) {
                    t2.SendMessage("OnResume", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    /// <summary>
    /// A wave ends when none of its direct children is active in the hierarchy.
    /// </summary>
    private bool WaveEnded(Transform wave) {
        foreach(Transform t in wave) {
            if (t.gameObject.activeInHierarchy) {
                return false;
            }
        }

        return true;
    }

    public bool WavesEnded() {
        return wavesEnded;
    }

    /// <summary>
    /// Deactivates every creature in every wave and opens the end window, leaving currentWaveIndex
    /// and wavesEnded unchanged.
    /// </summary>
    void OnLevelEnd()
    {
        foreach(Transform t in waves) {
            foreach(Transform t2 in t) {
                t2.gameObject.SetActive(false);
            }

        }

        GameObject endWindowBtn = GameObject.Find("EndWindowActivator");
        if (endWindowBtn) {
            endWindowBtn.GetComponent<Button>().Press();
        }
    }
}
