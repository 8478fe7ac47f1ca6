/*
 * Picks the end-of-level window to show: the consume window while the hero has no health,
 * otherwise the navigation window, and that one only once. Requests made while paused are held,
 * and Update replays them after resume.
 */
using UnityEngine;

public class EndWindow : MonoBehaviour {

	private Transform navigationWindow;
	private Transform consumeWindow;
	private bool paused;
	private bool inQueue;
	private bool navigationWindowOpened;

	void Start () {
		transform.position = new Vector3(transform.position.x, transform.position.y, -9);
		navigationWindow = transform.FindChild("NavigationWindow");
		consumeWindow = transform.FindChild("ConsumeWindow");
	}

	void Update () {
		if ( paused ) return;
		// An activation requested while paused runs once after resume.
		if ( inQueue ) Activate();
	}

	/// <summary>
	/// Shows the window and lets any Activate handler on it run.
	/// </summary>
	public void ActivateWindow(Transform window) {
		window.gameObject.SetActive(true);
		window.gameObject.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
	}

	private void Activate() {
		if ( paused ) {
			inQueue = true;
			return;
		}
		inQueue = false;
		GameObject hero = GameObject.Find("Hero");
		if ( hero ) {
			// The consume window can open again on each activation; the navigation flag blocks
			// only the second branch.
			if ( hero.GetComponent<Hero>().hp <= 0 ) {
				ActivateWindow(consumeWindow);
			} else if ( !navigationWindowOpened ) {
				ActivateWindow(navigationWindow);
				navigationWindowOpened = true;
			}
		}
	}

	private void OnPause() {
		paused = true;
	}

	private void OnResume() {
		paused = false;
	}

}
