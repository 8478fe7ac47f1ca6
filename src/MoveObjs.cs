/*
 * Shifts every child present at Start by (x, y) in its local space each physics step, unless
 * enabled is false or paused is set; OnPause sets paused and OnResume clears it.
 */
using UnityEngine;

public class MoveObjs : MonoBehaviour 
{
	public float x;
	public float y;
	public bool enabled;
	public bool paused;
	private Transform[] movableObjs;

	void Start()
	{
		movableObjs = new Transform[transform.childCount];
		for(int i = 0; i < transform.childCount; i++)
			movableObjs[i] = transform.GetChild(i);
	}
	
	void FixedUpdate()
	{
		if(!enabled || paused)
			return;

		for(int i = 0; i < movableObjs.Length; i++)
			movableObjs[i].Translate(x, y, 0);
	}


	private void OnPause()
	{
		paused = true;
	}

	private void OnResume()
	{
		paused = false;
	}

}
