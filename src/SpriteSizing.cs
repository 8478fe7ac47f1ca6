/*
 * Scales a sprite so its size is a percentage of the orthographic camera's view, in edit mode as
 * well as at run time. Width is a percent of the view width, height a percent of the view height,
 * and length is divided by the sprite's depth; a square sprite uses the width factor on all three
 * axes. Update runs Check, which spots changed sizes or a swapped sprite, and then Resize. Resize
 * calls DoSize when needed and layers global.scale on top of the result. DoSize can also shrink
 * the usable height by a billet's height and rebuild the box collider.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class SpriteSizing : MonoBehaviour {
	public float length = 1f;
	public float colliderMultiplier = 1f;
	public bool allowBillets = false;
	public bool globalScaling = false;
	public bool isSquare = false;
	public float width;
	public float height;
	public bool syncColliderSize = false;
	public bool DestroyOnStart = true;

	private float _x;
	private float _y;
	private float _z;
	private float _width;
	private float _height;
	private float _length;
	private Bounds bounds;
	private Global global;

	private bool exists;
	private float _scale = 0f;

	private bool sizeChanged = false; 

	public bool Started {
		get {
			return started;
		}
	}

	Sprite sprite;

	public void Start() {
		// _width, _height and _length hold the last applied size, so any difference from the
		// public fields means a resize is due.
		sizeChanged = _width != width || _height != height || _length != length;

		if(GameObject.Find("global")){
			global = GameObject.Find("global").GetComponent<Global>();
		}

		if(GetComponent<SpriteRenderer>().sprite) {
			sprite = GetComponent<SpriteRenderer>().sprite;
			bounds = GetComponent<SpriteRenderer>().sprite.bounds;
			exists = true;
		}

		Resize();

		// In play mode the size is set once and only this component is removed, so the scale it
		// set stays in place.
		if(Application.isPlaying && DestroyOnStart){
			Destroy(this);
		}

		started = true;
	}

	private void Update() {
		Check();
		Resize();
	}

	bool started;



	public void Resize() {

		if(exists)
		{
			// A zero x and y scale is treated as never sized.
			if(sizeChanged || (transform.localScale.x == 0 && transform.localScale.y == 0)){
				DoSize();
			}

			// _scale records the global factor already applied; it is divided out first, so the
			// new factor replaces the old one.
			if(globalScaling && global && _scale != global.scale){
				if(_scale != 0f){
					transform.localScale = transform.localScale / _scale;
				}
				SetGlobalScale();
			}

		}

	}

	void SetGlobalScale(){
		transform.localScale = transform.localScale * global.scale;
		_scale = global.scale;
	}

	void Check(){
		
		sizeChanged = _width != width || _height != height || _length != length;
		if(sprite != GetComponent<SpriteRenderer>().sprite){
			// A swapped sprite reruns Start to reload its bounds, and a resize is forced.
			Start();
			sizeChanged = true;
		}
	}

	public void DoSize () 
	{
		transform.localScale = new Vector3(1f, 1f,1f);
		sizeChanged = false;

		float screenWidth = Screen.width;
		float screenHeight = Screen.height;

		if(this.allowBillets && name != "Background" && name != "Billet"){
			if(Application.isPlaying){
				GameObject background = GameObject.Find("Background");
				if(background){
					AdaptImage adaptImage = background.GetComponent<AdaptImage>();
					if(adaptImage){
					adaptImage.Start();
					}
				}
			}

			GameObject billet = GameObject.Find("Billet");
			if(billet){
				Rect billetRect = RelativePositioning.BoundsToScreenRect(billet.transform.GetComponent<SpriteRenderer>().bounds);
				// The billet's on-screen height is taken out of the height used for the aspect
				// ratio.
				screenHeight = screenHeight - billetRect.height;
			}
		}


		// orthographicSize is half the view height; with size 5 on a 1920x1080 screen, camSize is
		// 10 and camWidth about 17.78, so width 50 over a 2-unit sprite gives an x scale of about
		// 4.44.
		float camSize = float.Parse((Camera.main.orthographicSize*2d).ToString());
		float camWidth = camSize * screenWidth / screenHeight;





		try
		{
			transform.localScale = new Vector3(1f, 1f,1f);
			if(isSquare) {
		
				transform.localScale = new Vector3(
					camWidth * (width / 100.0f) / bounds.size.x,
					camWidth * (width / 100.0f) / bounds.size.x,
					camWidth * (width / 100.0f) / bounds.size.x);
			}
			else {
				transform.localScale = new Vector3(
					camWidth * (width / 100.0f) / bounds.size.x,
					camSize * (height / 100.0f) / bounds.size.y,
					length / bounds.size.z);
			}
		}
		catch(Exception){
		}

		_width = width;
		_height = height;
		_length = length;

		if(globalScaling && global){
			SetGlobalScale();
		}

		if(syncColliderSize && GetComponent<BoxCollider2D>() && GetComponent<SpriteRenderer>().sprite != null){
			// Old box colliders are removed, so the new one, which fits itself to the sprite, is
			// scaled only by colliderMultiplier.
			foreach(BoxCollider2D col in GetComponents<BoxCollider2D>()){
				DestroyImmediate(col);
			}

			BoxCollider2D collider2D = gameObject.AddComponent<BoxCollider2D>();
			collider2D.size = new Vector2(collider2D.size.x * colliderMultiplier, collider2D.size.y * colliderMultiplier);
		}


	}



}
