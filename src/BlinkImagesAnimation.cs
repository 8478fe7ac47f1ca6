using UnityEngine;

/// <summary>
/// Blinks the slot images under its object a few times, ending white.
/// </summary>
public class BlinkImagesAnimation : Activatable {

	public Color blinkColor = Color.red;
	public int blinks = 3;
	public float interval = 0.15f;

	private int steps;
	private float timer;

	public override void Activate () {
		steps = blinks * 2;
		timer = 0;
	}

	void Update () {
		if (steps <= 0) {
			return;
		}
		timer -= Time.deltaTime;
		if (timer <= 0) {
			timer = interval;
			steps--;
			foreach (SpriteRenderer rend in GetComponentsInChildren<SpriteRenderer>()) {
				rend.color = steps % 2 == 1 ? blinkColor : Color.white;
			}
		}
	}
}
