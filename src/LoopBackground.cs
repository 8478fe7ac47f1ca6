/*
 * Makes a scrolling background endless by cloning itself just under one width to the left and then
 * leapfrogging the two pieces: when the piece in front reaches the original start x, the other
 * jumps back to the clone's start position.
 */
using UnityEngine;

public class LoopBackground : MonoBehaviour 
{
	public Transform copy;

	private Vector3 copyStartPos;
	private Vector3 startPos;
	private bool copyMoved = true;

	void Start()
	{
		copy = Instantiate(transform);
		
		SpriteRenderer sprRen = copy.GetComponent<SpriteRenderer>();
		sprRen.sortingOrder++;

		Destroy(copy.GetComponent<LoopBackground>());
		// Shifting the clone by 0.997 of the width makes the two pieces overlap slightly.
		copy.GetComponent<RelativePositioning>().x -= copy.GetComponent<SpriteSizing>().width * 0.997f;

		copy.parent = transform.parent;

		copy.GetComponent<RelativePositioning>().Start();
		if(GetComponent<RelativePositioning>())
			GetComponent<RelativePositioning>().Start();

		copyStartPos = copy.position;
		startPos = transform.position;
	}

	void Update()
	{
		if(copyMoved)
		{
			if(copy.position.x >= startPos.x)
			{
				transform.position = copyStartPos;	
				copyMoved = false;
			}
		}
		else
		{
			if(transform.position.x >= startPos.x)
			{
				copy.position = copyStartPos;
				copyMoved = true;
			}
		}
	}
}
