/*
 * Moves a vertical slider handle that follows a pressed touch or mouse between startPoint and
 * endPoint, and turns its height into currentValue. A press begins only on the handle's own 2D
 * collider. Until release, each frame moves the handle toward the cursor, clamps it between the
 * two points and recomputes the value.
 */
using UnityEngine;

public class Slider : MonoBehaviour {
	
	public Transform startPoint;
	public Transform endPoint;
	
	public float minValue;
	public float maxValue;
	public float currentValue;
	
	private bool pressed;
	
	private Vector3 cursorPos;
	
	public float speed;
    
	// Use this for initialization
	void Start () {
		currentValue = minValue;
	}
	
	// Update is called once per frame
	void Update () {
		
		switch (Application.platform)
		{ 
			case RuntimePlatform.Android:
			case RuntimePlatform.IPhonePlayer:
				if(Input.touchCount>0)
				{
					if(!pressed)
					{				
						if(CheckTouch(Input.GetTouch(0).position))
						{
							pressed = true;
						}
					}
					else
					{
						CheckTouch(Input.GetTouch(0).position);
					}
				}	
				else
				{
					pressed = false;
				}
				break;
			default:
				if(Input.GetMouseButtonDown(0))
				{				
					if(!pressed)
					{				
						if(CheckTouch(Input.mousePosition))
						{
							pressed = true;
						}
					}
				}
				
				if(Input.GetMouseButtonUp(0))
				{				
					pressed = false;
				}
				
				if(pressed)
				{
					CheckTouch(Input.mousePosition);
				}
				break;
		}
		
		if(pressed)
		{
			cursorPos.x = transform.position.x;
			// The cursor's x is set to the handle's, so t is only the vertical gap; the step
			// speed*t shrinks as the handle nears the cursor, and gaps of 0.05 units or less are
			// ignored.
			float t = Vector2.Distance(transform.position,cursorPos);
			if(t>0.05)
			{
				if(cursorPos.y<transform.position.y)
				{
					if(transform.position.y>endPoint.position.y)
					{
						transform.Translate(0, -speed*t, 0);
					}
				} 
				else if(cursorPos.y>transform.position.y)
				{
					if(transform.position.y<startPoint.position.y)
					{
						transform.Translate(0, speed*t, 0);
					}
				}
			}
			
			if(transform.position.y<endPoint.position.y)
			{
				transform.position = endPoint.position;
			}
			if(transform.position.y>startPoint.position.y)
			{
				transform.position = startPoint.position;
			}
			
			UpdateCurrentValue();
		}
	}
	
	public void UpdateCurrentValue()
	{
		if(transform.position == startPoint.position)
		{
			currentValue = minValue;
		} 
		else 
		{
			// The value rises from startPoint toward endPoint: with start at y 2, end at y -2 and
			// the handle at 0, it is (1 - 2/4) * maxValue, half of maxValue; minValue is used only
			// exactly at startPoint.
			currentValue = (1-(Vector2.Distance(transform.position, endPoint.position) / Vector2.Distance(startPoint.position, endPoint.position)))*maxValue;
			if(currentValue<0)
			{
				currentValue = 0;
			}
		}
	}
	
	private bool CheckTouch(Vector3 pos)
	{
		Vector3 wp = Camera.main.ScreenToWorldPoint(pos);
		cursorPos = wp;
        Vector2 touchPos = new Vector2(wp.x, wp.y);
		Collider2D hit = Physics2D.OverlapPoint(touchPos);
        // OverlapPoint returns a single collider at the point, so a press counts only when that
        // collider is this handle's.
        if (hit == GetComponent<Collider2D>())
		{
            return true;
        }
		return false;
	}
	
	public void ResetPosition()
	{
		currentValue = minValue;
		transform.position = startPoint.position;
		UpdateCurrentValue();
	}
}
