/*
 * Moves this object rightwards each physics step unless the global state is Menu or Ended, by
 * adding speed to its RelativePositioning x or, without one, by speed * 50 * deltaTime units.
 */
using UnityEngine;

public class LoopTranslate : MonoBehaviour 
{
	public float speed;

	private Vector3 startPos;
	private Global global;

	void Start()
	{
		startPos = transform.position;

		if(GameObject.Find("global"))
			global = GameObject.Find("global").GetComponent<Global>();
	}

	void FixedUpdate()
	{
		if(global)
		{
			if(global.state == GameState.Menu || global.state == GameState.Ended)
				return;
		}

		RelativePositioning rp = GetComponent<RelativePositioning>();
		if(rp)
			rp.x += speed;
		else
		{
			int t = 50;
			transform.position = Vector3.MoveTowards(transform.position, transform.position + new Vector3(10,0,0), Time.deltaTime * speed * t);
		}
	}
}
