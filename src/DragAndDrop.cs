/*
 * Lets an object be dragged with the mouse or the first touch. A press landing on its own collider
 * starts the drag and tells listeners through OnDrag, and the object then follows the pointer each
 * frame. On release it runs its DropScript components, sends OnDrop with dropObj to every drop
 * zone under the pointer, and may snap back to its start position. Dragging stops while paused by
 * OnPause or while the global state is Beginning or Ended.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragAndDrop : MonoBehaviour {
	public bool returnAtRelease = false;
	
	public bool isDragging{
		get {return pressed;}
	}
	
	private bool pressed;
	private Vector3 cursorWorldPos;
	private Vector3 startPosition;
	
	private bool released;
	
	public List<GameObject> dropZones;

	public Transform dropObj;
	public bool isLocal;

	private bool paused;

	public List<GameObject> listeners;
	public bool useReservedListeners;

	public bool returnAtStart;

	public bool prepositioning = true;

	private Global global;

	void Start () {
		// Layout is applied first so the recorded start position is the laid-out one.
		if (prepositioning && GetComponent<RelativePositioning>()){
			GetComponent<RelativePositioning>().Start();
		}
		if (isLocal){
			startPosition = transform.localPosition;
		} else {
			startPosition = transform.position;
		}
		if (useReservedListeners){
			if (listeners == null){
				listeners = new List<GameObject>();
			}
			listeners.Add(GameObject.Find("Hero"));
		}
		if (returnAtStart){
			Invoke("Return", 0.1f);
		}


		GameObject g = GameObject.Find("global");
		if (g){
			this.global = g.GetComponent<Global>();
		}
	}

	void Update () {
		if (paused){
			return;
		}
		if (global && (global.state == GameState.Ended || global.state == GameState.Beginning)) return;
		
		UpdatePress();
		if (pressed) {
			// The world position is set even when isLocal is on; only Return uses local
			// coordinates.
			transform.position = cursorWorldPos;
		}
	}

	private void UpdatePress(){
		switch(Application.platform){
		case RuntimePlatform.Android:
		case RuntimePlatform.IPhonePlayer:
			if(Input.touchCount > 0) {
				UpdateTouch(Input.GetTouch(0).position);
				
				// A held touch starts a drag as soon as it is over the collider, so sliding a
				// finger onto the object picks it up. The mouse instead needs the button to go
				// down over it.
				if (pressed == false && CheckTouch()) {
					pressed = true;
					released = false;
					if (listeners == null && useReservedListeners){
						listeners = new List<GameObject>();
						listeners.Add(GameObject.Find("Hero"));
					}

					foreach (GameObject g in listeners){
						if (g){
							g.SendMessage("OnDrag", SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			}
			else {
				// released makes Release run once per drag, on the frame the last touch lifts.
				if(released == false && pressed == true) {
					Release();
					released = true;
				}
				
				pressed = false;
			}
			break;
			
		default:
			UpdateTouch(Input.mousePosition);
			
			if(Input.GetMouseButtonDown(0) && CheckTouch()) {
				pressed = true;
				released = false;
				if (listeners == null && useReservedListeners){
					listeners = new List<GameObject>();
					listeners.Add(GameObject.Find("Hero"));
				}
				if (listeners != null){
					foreach (GameObject g in listeners){
						if (g){
							g.SendMessage("OnDrag", SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			}
			
			if(Input.GetMouseButtonUp(0)) {
				if (released == false && pressed == true) {
					Release();
					released = true;
				}
				
				pressed = false;
			}
			
			break;
		}
	}
	
	private void UpdateTouch(Vector3 pos) {
		Vector3 wp = Camera.main.ScreenToWorldPoint(pos);
		cursorWorldPos = new Vector3(wp.x, wp.y, 0);
	}
	
	private bool CheckTouch() {
		Vector2 touch = new Vector2(cursorWorldPos.x, cursorWorldPos.y);
		Collider2D cld = Physics2D.OverlapPoint(touch);
		// Only the collider Physics2D reports at the point counts, so where colliders overlap the
		// pick depends on which one it returns.
		if (cld == GetComponent<Collider2D>()) return true;
		return false;
	}
	
	private void Release() {
		DropScript[] comps = GetComponent<Transform>().GetComponents<DropScript>();
		foreach (DropScript comp in comps){
			comp.Drop();
		}

		Vector2 cursorScreenPos = Camera.main.WorldToScreenPoint(cursorWorldPos);
		// Y is counted from the top of the screen before the point is tested against each drop
		// zone's screen rect; several zones can receive OnDrop from one release.
		cursorScreenPos.y = Screen.height - cursorScreenPos.y;

		if (dropZones != null){
			foreach (GameObject g in dropZones){
				if (g){
					Rect r = RelativePositioning.BoundsToScreenRect(g.GetComponent<Renderer>().bounds);
					if (RelativePositioning.PointEnters(cursorScreenPos, r)){
						g.SendMessage("OnDrop", dropObj, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}

		if (returnAtRelease) {
			Return();
		}


	}

	public void InvokeReturn(float time) {
		Invoke("Return", time);
	}

	public void Return() {
		if (isLocal){
			this.transform.localPosition = startPosition;
		} else {
			this.transform.position = startPosition;
		}
	}

	private void OnPause() {
		paused = true;
	}

	private void OnResume() {
		paused = false;
	}

	public void RefreshPosition() {
		if (isLocal){
			startPosition = transform.localPosition;
		} else {
			startPosition = transform.position;
		}
	}
}
