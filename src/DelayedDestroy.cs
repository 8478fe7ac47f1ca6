using UnityEngine;

public class DelayedDestroy : MonoBehaviour {
	
	public float delay;


	// Use this for initialization
	void Start () {
		// The object removes itself delay seconds after it starts.
		Destroy(gameObject, delay);
	}
}
