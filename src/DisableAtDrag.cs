/*
 * Hides the listed objects while the DragAndDrop on the same object is dragging, and shows them
 * again once it stops.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisableAtDrag : MonoBehaviour {
	public List<GameObject> objs;
	private DragAndDrop dragDrop;

	//to avoid unnecessary operation
	//set true if target obj is active
	private bool objsActive = true; 

	private void Start () {
		dragDrop = GetComponent<DragAndDrop>();
	}
	
	private void Update () {
		if (dragDrop == null) {
			dragDrop = GetComponent<DragAndDrop>();
		}
		// objsActive makes SetActive run only on the frame the drag state flips.
		if (dragDrop.isDragging && objsActive) {
			foreach (GameObject go in objs) {
				go.SetActive(false);
			}
			objsActive = false;
		}
		
		
		if (!dragDrop.isDragging && !objsActive) {
			foreach (GameObject go in objs) {
				go.SetActive(true);
			}
			objsActive = true;
		}


	}
}
