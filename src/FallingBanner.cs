using UnityEngine;

/// <summary>
/// The knights' banner: drops from above the screen until its RelativePositioning y (percent from
/// the top) reaches maxY.
/// </summary>
public class FallingBanner : MonoBehaviour {

	public float maxY = 40f;
	// Screen percent per second.
	public float speed = 50f;

	private RelativePositioning relativePositioning;

	void Start () {
		relativePositioning = GetComponent<RelativePositioning>();
	}

	void Update () {
		if (relativePositioning && relativePositioning.y < maxY) {
			relativePositioning.y = Mathf.Min(relativePositioning.y + speed * Time.deltaTime, maxY);
		}
	}
}
