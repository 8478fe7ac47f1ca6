using UnityEngine;

/// <summary>
/// The puddle's visuals: one object per PuddleState, in the enum's order; only the current one shows.
/// </summary>
public class PuddlesController : MonoBehaviour {

	public GameObject[] puddles;

	public void SetState (PuddleState state) {
		for (int i = 0; i < puddles.Length; i++) {
			puddles[i].SetActive(i == (int)state);
		}
	}
}
