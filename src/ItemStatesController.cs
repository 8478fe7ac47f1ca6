using UnityEngine;

/// <summary>
/// Shows one of its ordered states at a time, starting with the first.
/// </summary>
public class ItemStatesController : MonoBehaviour {

	public ItemState[] states;

	private int current;

	void Start () {
		for (int i = 0; i < states.Length; i++) {
			states[i].gameObject.SetActive(i == current);
		}
	}

	public ItemState GetCurrentState () {
		return states[current];
	}

	/// <summary>
	/// Moves on to the next state; the last one stays.
	/// </summary>
	public void NextState () {
		if (current < states.Length - 1) {
			states[current].gameObject.SetActive(false);
			current++;
			states[current].gameObject.SetActive(true);
		}
	}
}
