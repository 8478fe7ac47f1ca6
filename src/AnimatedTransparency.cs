using UnityEngine;

public class AnimatedTransparency : MonoBehaviour {

	public float valuePerFrame;		// задаётся в инспекторе
	public float maxValue;			// задаётся в инспекторе

	private SpriteRenderer sprite;

	// Use this for initialization
	void Start () {
		sprite = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	
		Color tmp = sprite.color;
		
		tmp.a += valuePerFrame;
		// The fade direction follows the sign of the step; on reaching maxValue it is clamped and
		// the component removes itself.
		if((valuePerFrame > 0 && tmp.a >= maxValue) || (valuePerFrame < 0 && tmp.a <= maxValue))
		{
			tmp.a = maxValue;
			Destroy (this);
		}
		
		sprite.color = tmp;
	
	}
}
