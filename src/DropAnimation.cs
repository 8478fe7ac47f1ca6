/*
 * Animates a pooled pop-up sprite or text. With a target it glides and scales toward it and is
 * destroyed on arrival. Without one it rises moveSpeed and loses fadeSpeed alpha each frame, then
 * restores full alpha, returns to PoolControl under its type and deactivates.
 */
using UnityEngine;

public class DropAnimation : MonoBehaviour {
	public float moveSpeed = 0.05f;
	public float fadeSpeed = 0.01f;
	
	private SpriteRenderer sprite;
	private SpriteRenderer[] sprites;
	private TextMesh text;
	private TextMesh[] texts;
	
	private Color color;
	
	private Transform target;
	private Vector3 startPos;
	private Vector3 localScale;

	public ObjType type;

	private bool started;


	// Use this for initialization
	void Start () {
		this.sprite = transform.GetComponent<SpriteRenderer>();
		this.text = transform.GetComponent<TextMesh>();
		this.sprites = transform.GetComponentsInChildren<SpriteRenderer>();
		this.texts = transform.GetComponentsInChildren<TextMesh>();
		if (text){
			this.color = text.color;
		} else {
			color = Color.white;
		}
		this.startPos = transform.position;
		localScale = transform.localScale;
		started = true;
	}
	
	// Update is called once per frame
	void Update () {
		// Start runs only once per component, so clearing started on release makes a reused
		// instance re-read its renderers, color and position here.
		if (!started){
			Start();
		}

		if (target){
			if (Vector2.Distance(transform.position, target.position) > 0.01f){
				// Lerp clamps its factor to 1. At a game time of 10 s each frame closes 7% of the
				// gap, and after about 143 s the object jumps straight to the target.
				float lerp = Mathf.PingPong(Time.time * 0.007f, 20.0f);
				transform.position = Vector3.Lerp(transform.position, target.position, lerp);
				transform.localScale = Vector3.Lerp(transform.localScale, target.localScale, lerp);

			} else {
				Destroy(this.gameObject);
			}
		} else {
			
			transform.Translate(0, moveSpeed, 0);
			// With the default 0.01, fading out takes 100 frames.
			this.color.a -= fadeSpeed;
			
			if (sprite){
				sprite.color = color;
			}
			if (text){
				text.color = color;
			}
			
			foreach (SpriteRenderer rend in sprites){
				rend.color = color;
			}
			
			foreach (TextMesh txtMesh in texts){
				txtMesh.color = color;
			}
			
			if (color.a <= 0.0f){
				color.a = 1f;
				
				if (sprite){
					sprite.color = color;
				}
				if (text){
					text.color = color;
				}
				
				foreach (SpriteRenderer rend in sprites){
					rend.color = color;
				}
				
				foreach (TextMesh txtMesh in texts){
					txtMesh.color = color;
				}
				PoolControl.ReleaseObject(this.type, this.gameObject);
				if (text) {
					text.anchor = TextAnchor.MiddleCenter;
					text.color = Color.white;
				}
				started = false;
				gameObject.SetActive(false);
			}
		}
	}

	public void SetTarget(Transform target){
		this.target = target;
	}


}
