/*
 * Turns a press and release into a Button press. The press records the Button under the pointer
 * and the world point where it was touched. On release, the button is pressed only if that same
 * button is under the last pointer position, and for buttons with checkDistance only if the
 * pointer moved at most 0.4 world units. Android and iPhone use the first touch; other platforms
 * use the mouse.
 */
using UnityEngine;

public class TouchHandler : MonoBehaviour {

	Vector3 pos;
	Vector3 firstTouch;
	bool pressed;
	Button touchedButton;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch(Application.platform)
		{
			case RuntimePlatform.Android:
			case RuntimePlatform.IPhonePlayer:
			{
				if(Input.touchCount > 0)
				{
					Touch touch = Input.GetTouch(0);
					switch(touch.phase){
					case TouchPhase.Began:
						if(!pressed){
							pos = touch.position;
							// A Began phase that arrives while a press is active is ignored.
							pressed = isTouched(pos);
						}
						break;
					case TouchPhase.Moved:
						pos = touch.position;
						break;
					case TouchPhase.Ended:
						if (pressed){
							CheckTouch (pos);
							pressed = false;
						}
						break;
					}
				}
				break;
			}
			default:
			{
				if(Input.GetMouseButtonDown(0))
				{
					pos = Input.mousePosition;
					pressed = isTouched(pos);
				}
				// This runs before the position update below, so the release uses the position
				// from the previous frame.
				if(Input.GetMouseButtonUp(0))
				{
					pressed = false;
					CheckTouch(pos);
				}
				if (pressed){
					pos = Input.mousePosition;
				}
				break;
			}
		}
	}
	
	private void CheckTouch(Vector3 pos)
	{
		Vector3 wp = Camera.main.ScreenToWorldPoint(pos);
		Vector2 touchPos = new Vector2(wp.x, wp.y);
		Collider2D col = Physics2D.OverlapPoint(touchPos);
		if (col)
		{
			Button button = col.GetComponent<Button>();
			// Requiring the recorded button stops a release over a different button from pressing
			// it.
			if (button && touchedButton && button == touchedButton) 
			{
				if (button.checkDistance){
					// Example: pressed at (0,0) and released at (0.3,0.3) gives a distance of
					// about 0.42, so the press is ignored.
					if(Vector2.Distance(firstTouch, touchPos) > 0.4f){
						return;
					}
				}
				button.Press();
			}
		}
	}
	
	private bool isTouched(Vector3 pos){
		Vector3 wp = Camera.main.ScreenToWorldPoint(pos);
		Vector2 touchPos = new Vector2(wp.x, wp.y);
		Collider2D col = Physics2D.OverlapPoint(touchPos);
		if (col)
		{
			Button button = col.GetComponent<Button>();
			if (button) 
			{
				touchedButton = button;
				firstTouch = touchPos;
				return true;
			}
		}
		return false;
	}
}
