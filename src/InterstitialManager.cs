/*
 * Counts down a repeating delay each frame and calls ShowAd whenever the delay reaches zero while
 * showsCount is positive. The component destroys itself once the level has been loaded for
 * timeLimit seconds.
 */
using UnityEngine;
public class InterstitialManager : MonoBehaviour {

    private float _delay;
    public int showsCount = 1;

    public float delay = 5;
    public float timeLimit = 5;

    // Use this for initialization
    void Start () {
        _delay = delay;
	}
	
	// Update is called once per frame
	void Update () {

        // This check comes before the countdown. With the defaults of 5 and 5 and Start running at
        // level load, the time limit is reached before the countdown triggers ShowAd.
        if (Time.timeSinceLevelLoad >= timeLimit)
        {
            Destroy(this);
            return;
        }

        if (showsCount > 0)
        {
            if (_delay <= 0)
            {
                ShowAd();
                _delay = delay;
            }
            else
            {
                _delay -= Time.deltaTime;
            }
        }
        	
	}

    public void ShowAd()
    {
        if (showsCount == 0)
        {
            return;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
        }
    }


    
}
