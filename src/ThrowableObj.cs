/*
 * Moves the object along an arc from a start point to a target point once OnThrow supplies both,
 * with Update advancing a 0–1 progress value each frame until it reaches 1. The x position follows
 * a straight interpolation, while the height is a sine hump drawn above a baseline taken from the
 * camera.
 */
using UnityEngine;

public class ThrowableObj : MonoBehaviour {
	private bool casted = false;
	private float speed = 2;
	private Vector2 startPos;
	private Vector2 targetPos;
	private float lerpPos;
	private float trajectoryHeight = 3;
	private float maxY = 50;
	private float flyTime = 0.66f;
	private float timeSinceCasted = 0;
	private bool visible = false;
	
	// Update is called once per frame
	void Update () {
		if (casted)
			ProcessCast();
	}
	
	/// <summary>
	/// objs[0] and objs[1] must be boxed Vector2 values, or the casts throw.
	/// </summary>
	void OnThrow(object[] objs)
	{
		startPos = (Vector2)objs[0];
		targetPos = (Vector2)objs[1];
		casted = true;
	}

	private void ProcessCast()
	{
        timeSinceCasted += Time.deltaTime;

        if(!visible && timeSinceCasted > 0)
        {
            transform.GetComponent<SpriteRenderer>().color = Color.white;
            visible = true;
        }

		// At speed 2 the flight lasts about 0.5 s. The clamp makes lerpPos land on exactly 1,
		// which lets the equality test below end the cast.
		lerpPos = Mathf.Clamp(lerpPos + Time.deltaTime * speed, 0, 1);
		transform.position = Vector3.Lerp (startPos, targetPos, lerpPos);
		// Baseline is -|y| of the world point 22% up the screen; height = 3·sin(π·lerpPos) − y,
		// peaking 3 units above it at lerpPos 0.5.
		float y= Mathf.Abs(Camera.main.ScreenToWorldPoint(new Vector3 (0, Screen.height * 0.22f, 0)).y);
		transform.position = new Vector3(transform.position.x,
		                                 trajectoryHeight * Mathf.Sin(lerpPos * Mathf.PI) - y);
		
		if (lerpPos == 1) {
			casted = false;
		}
	}
}
