/*
 * Watches the hero found by name at start and turns its hit points into pause and resume messages
 * sent to this game object, so other components on it can freeze while the hero is down.
 */
using UnityEngine;

public class CheckHP : MonoBehaviour {

    Hero hero;

    bool paused = false;


	// Use this for initialization
	void Start () {
        if (GameObject.Find("Hero"))
        {
            hero = GameObject.Find("Hero").GetComponent<Hero>();
        }
	}
	
	// Update is called once per frame
	void Update () {

        if (hero)
        {
            // The paused flag makes each change send one message: hp at or below zero sends
            // OnPause once, and hp rising above zero again sends OnResume once.
            if (hero.hp <= 0 && !paused)
            {
                this.gameObject.SendMessage("OnPause", SendMessageOptions.DontRequireReceiver);
                paused = true;
            }
            else if (hero.hp > 0 && paused)
            {
                this.gameObject.SendMessage("OnResume", SendMessageOptions.DontRequireReceiver);
                paused = false;
            }
        }
	}
}
