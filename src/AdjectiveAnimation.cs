/*
 * Keeps this object's Animator enabled while the "global" object's state is Running and disables
 * it on Paused or Ended. Other states leave it unchanged, and nothing happens if either the Global
 * or the Animator is missing.
 */
using UnityEngine;

public class AdjectiveAnimation : MonoBehaviour {
	private Global global;
	private Animator animator;

	void Start ()
	{
		if(GameObject.Find("global"))
		{
			global = GameObject.Find("global").GetComponent<Global>();
		}

		animator = GetComponent<Animator>();
	}
	
	void Update () {
		if(global && animator)
		{
			switch(global.state)
			{
				case GameState.Running:
					animator.enabled = true;
					break;
				case GameState.Paused:
				case GameState.Ended:
					animator.enabled = false;
					break;
			}
		}
	}
}
