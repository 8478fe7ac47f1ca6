/*
 * Watches the main camera's x position each frame. When it moves more than 0.75 units between two
 * frames, the animator's "EndShake" trigger is set, unless that state is already playing.
 */
using UnityEngine;

public class ShakeHandler : MonoBehaviour {
	private Transform camera;
	private Vector3 currPos;
	private bool sliding;
	
	private Animator animator;

	private float _delay = 0;

	private float chillTime;
	private float shakeForce = 0;
	private float maxPoint = 0;
	private float delay = 1f;

	// Use this for initialization
	void Start () {
		camera = Camera.main.GetComponent<Transform>();
		currPos = camera.position;
		animator = this.GetComponent<Animator>();
		_delay = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		float dist = Mathf.Abs(camera.position.x - currPos.x);

		if (dist > 0.75f)
		{
			if (!animator.GetCurrentAnimatorStateInfo(0).IsName("EndShake"))
			{
				animator.SetTrigger("EndShake");
			}
		}

		// Stored after the check, so the next frame compares against this frame. For example, a
		// move from x 2.0 to 3.0 is a jump of 1.0, which fires the trigger.
		currPos = camera.position;
	}
}
