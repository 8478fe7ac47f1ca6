/*
 * Holds an object still until Activate stops its physics and looping motion. It then glides toward
 * target, optionally shrinking or matching the target's scale and fading, and is destroyed once
 * within 0.02 of it. With no target it drifts up and fades out.
 */
using UnityEngine;

public class DropAnimationActivatable : Activatable {
	public float speed = 0.4f;
	public float sizeSpeed = 0.4f;
	public bool targetFading;
	public bool targetSizing = true;
	public bool minimize;
	public bool sizeAfterMoment;
	public float sizeMoment;

	private bool pathComplete;
	
	private SpriteRenderer sprite;
	private Color color;
	
	public Transform target;
	private Vector3 startPos;
	private Vector3 localScale;

	private bool paused = true;
	private float timer;
	
	// Use this for initialization
	void Start () {
		this.sprite = transform.GetComponent<SpriteRenderer>();
		this.color = Color.white;
		this.startPos = transform.position;
		localScale = transform.localScale;
		timer = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (paused){
			return;
		}

		timer += Time.deltaTime;

		if (target) {
			if (!pathComplete){
				if (Vector2.Distance(transform.position, target.position) > 0.02f){
					// The timer counts active seconds and Lerp clamps at 1. With speed 0.4, after
					// 0.5 s each frame closes 20% of the gap, and from 2.5 s on the object jumps
					// to the target.
					float lerp = Mathf.PingPong (timer * speed, 2.0f);
					float sizeLerp = Mathf.PingPong (timer * sizeSpeed, 2.0f);
					transform.position = Vector3.Lerp(transform.position, target.position, lerp);
					// With sizeAfterMoment on, scaling waits until the distance drops below
					// sizeMoment.
					if (!sizeAfterMoment || Vector2.Distance(transform.position, target.position) < sizeMoment){
						if (targetSizing){
							if (minimize){
								transform.localScale = Vector3.Lerp(transform.localScale, new Vector2(0, 0), sizeLerp);
							} else {
								transform.localScale = Vector3.Lerp(transform.localScale, target.localScale, sizeLerp);
							}
						}
					}
					if (targetFading){
						this.color.a -= 0.025f;
						sprite.color = color;
						if (color.a <= 0.0f){
							Destroy (this.gameObject);
						}
					}
				}
				else {
					pathComplete = true;
					timer = 0;
				}
			} else{
				Destroy(this.gameObject);
			}
		} else {
			// Without a target, alpha falls 0.025 per frame, so the object is gone after 40
			// frames.
			transform.Translate(0, 0.15f, 0);
			this.color.a -= 0.025f;
			sprite.color = color;
			if (color.a <= 0.0f){
				Destroy (this.gameObject);
			}

		}
	}


	public void SetTarget(Transform target){
		this.target = target;
	}

	public override void Activate() {
		paused = false;
		GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
		GetComponent<Rigidbody2D>().gravityScale = 0f;
		LoopTranslate lt = GetComponent<LoopTranslate>();
		if (lt) {
			Destroy(lt);
		}
	}
}
